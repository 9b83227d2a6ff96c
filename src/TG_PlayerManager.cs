/*
 * Manages the line of heroes and the timed power-ups. CreatePlayer appends each new hero to
 * allPlayers, and ChangeRole rewires the line so index 0 leads and every other hero follows the
 * one before it. ShowPowerUpUI picks a power-up type and pauses the game for its panel.
 * GivePowerUp then applies the power-up to the leader, Update drains the fuel slider, and
 * PutPowerUpOff ends it. While the plane is on, Update also lays coin columns and occasional air
 * obstacles ahead of the leader.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class TG_PlayerManager : MonoBehaviour
{

    public static TG_PlayerManager instance;

    public GameObject mainPlayer;
    public TG_CharacterController mainCharControl;
    public List<GameObject> allPlayers;
    /// <summary>
    /// The leader's hSpeedMax, captured when the bike starts; PutPowerUpOff writes it back to every
    /// hero.
    /// </summary>
    public float saveMaxSpeed;
    public bool powerUpOn;
    /// <summary>
    /// 0 is bike, 1 drone and 2 plane, as chosen in ShowPowerUpUI and applied in GivePowerUp.
    /// </summary>
    public int powerUpType;
    public float powerUpTime = 10;
    public float powerUpTimeCounter = 0;
    public TG_Costume lastCostumePicked;
    /// <summary>
    /// Raised by one at each CalculateEnemyNeededToBeKilledToGetNewHero call and reset in Init; the
    /// kill target is five times this value.
    /// </summary>
    public int heroCounter = 0;
    public int maxHeroes = 5;

    /// <summary>
    /// Flips after every coin column, so alternate columns sit one spacing lower.
    /// </summary>
    private bool coinDownABit;
    /// <summary>
    /// X of the last coin column laid; CreateCoinWhileInPlane lays the next column only once the
    /// look-ahead edge is more than one spacing past it.
    /// </summary>
    private float coinXCounter;
    /// <summary>
    /// Columns laid since the last ShowPowerUpUI; air obstacles are only considered after ten of
    /// them.
    /// </summary>
    private float obsCounter;
    private GameObject newChar;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }

    void Update()
    {
        if (powerUpOn)
        {
            // Bike and drone drain one unit per game second, and the plane drains at half that
            // rate, so with the default powerUpTime of 10 the plane lasts 20 seconds.
            if (powerUpType == 0 || powerUpType == 1)
            {
                powerUpTimeCounter += Time.deltaTime;
            }
            else if (powerUpType == 2)
            {
                powerUpTimeCounter += Time.deltaTime * 0.5f;
            }
            // The slider shows the remaining fraction: a counter of 2.5 out of 10 gives 0.75, and
            // overshoot on the last frame is clamped to 0.
            float percent = 1f - powerUpTimeCounter / powerUpTime;
            if (percent < 0)
            {
                percent = 0;
            }
            TG_StaticVars.instance.inGameMenuBar.sliderFuel.value = percent;
            if (powerUpTimeCounter >= powerUpTime)
            {
                powerUpTimeCounter = 0;
                PutPowerUpOff();
            }
        }

        // Called every frame; it returns at once unless the leader's plane is on.
        CreateCoinWhileInPlane();
    }

    /// <summary>
    /// coinXCounter and obsCounter are reset so plane coins and obstacles start over.
    /// </summary>
    public void ShowPowerUpUI()
    {
        coinXCounter = 0;
        obsCounter = 0;

        // The int overload excludes 3, giving 0, 1 or 2; the tutorial always forces the drone.
        powerUpType = UnityEngine.Random.Range(0, 3);
        if (TG_StaticVars.instance.tutorialOn)
        {
            powerUpType = 1;
        }

        TG_PowerUpUI powerUpUI;
        if (powerUpType == 0)
        {
            powerUpUI = TG_StaticVars.instance.motorPowerUpUI;
        }
        else if (powerUpType == 1)
        {
            powerUpUI = TG_StaticVars.instance.dronePowerUpUI;
        }
        else
        {
            powerUpUI = TG_StaticVars.instance.planePowerUpUI;
            // The plane's opening coin field is laid now, while the panel is being shown.
            CreateCoinWhileStartingPlane();
        }

        powerUpUI.gameObject.SetActive(true);
        // The current time scale is stored before it is set to 0; while it is 0, Time.deltaTime is
        // 0 and Update's power-up timer does not advance.
        TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
        Time.timeScale = 0;
        powerUpUI.uiAnimation.FadeIn();
        TG_SoundManager.instance.playPowerUpSound();

    }

    public void GivePowerUp()
    {
        if (powerUpType == 0)
        {
            //bike
            saveMaxSpeed = mainCharControl.hSpeedMax;
            // The speed cap was saved just above, so PutPowerUpOff can restore it after
            // PowerupBikeOn changes it.
            mainCharControl.PowerupBikeOn();
        }
        else if (powerUpType == 1)
        {
            //drone
            mainCharControl.PowerupDroneOn();
        }
        else
        {
            //plane
            mainCharControl.PowerupPlaneOn();
        }

        // The fuel slider is shown full and the counter restarts, so Update begins draining from
        // 1.
        TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.SetActive(true);
        DOTweenAnimation dtween = TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.GetComponent<DOTweenAnimation>();
        dtween.DORestartById("fadeIn");
        powerUpOn = true;
        powerUpTimeCounter = 0;

        TG_StaticVars.instance.inGameMenuBar.sliderFuel.value = 1;
    }

    /// <summary>
    /// Fills the area ahead of the leader with coin columns every 2 units, from the leader's x + 2
    /// to the first x at or past 3.5 world widths ahead. Example: a leader at 0 and a world width
    /// of 10 give endX 35 and 18 columns at x 2, 4, ..., 36; coinXCounter ends at 36, and
    /// CreateCoinWhileInPlane continues from there.
    /// </summary>
    private void CreateCoinWhileStartingPlane()
    {
        if (mainCharControl == null)
        {
            return;
        }
        Vector3 charPos = mainCharControl.transform.position;
        float spacing = 2;
        float endX = charPos.x + TG_StaticVars.instance.worldWidthAccordingToPlayer * 3.5f;
        float posY = 10;
        float posX = charPos.x;
        float startY = posY;
        while (posX < endX)
        {
            posX += spacing;
            coinXCounter = posX;
            Vector3 pos;
            pos = new Vector3();

            // Each column gets its own parent with a TG_CoinsController under ObjectParent; its
            // world position is set after parenting.
            GameObject parentGO = new GameObject();
            parentGO.name = "coinParent";
            parentGO.AddComponent<TG_CoinsController>();
            parentGO.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);

            parentGO.transform.position = new Vector3(posX, posY, 0);

            int j = 0;
            int coinsPerColumn = 5;
            // Coins stack upward from y 10 in steps of 4, so a column spans y 14 to 30, or 12 to
            // 28 when coinDownABit lowers it by one spacing.
            startY = posY;
            for (j = 0; j < coinsPerColumn; j++)
            {
                string prefabName = TG_StaticVars.instance.coinPrefab.name;
                GameObject go = TG_ObjectPooler.instance.GetGameObject(prefabName);
                if (go == null)
                {
                    go = GameObject.Instantiate(TG_StaticVars.instance.coinPrefab);
                }
                go.name = prefabName;

                pos.x = posX;

                startY += spacing * 2f;
                pos.y = startY;
                if (coinDownABit)
                {
                    pos.y -= spacing;
                }

                go.transform.position = pos;
                go.transform.rotation = Quaternion.Euler(0, 0, 0);
                go.transform.SetParent(parentGO.transform, true);
                TG_Coin coin = go.GetComponent<TG_Coin>();
                coin.Reset();
            }

            coinDownABit = !coinDownABit;
        }
    }

    /// <summary>
    /// Lays one more column at the look-ahead edge (x + 3.5 world widths) each time that edge has
    /// moved more than 2 units past the last column. Example: with the last column at 100 and the
    /// edge at 102.5, the next column goes at exactly 102.5, so columns are at least 2 apart and
    /// follow the leader's movement.
    /// </summary>
    public void CreateCoinWhileInPlane()
    {
        if (mainCharControl == null)
        {
            return;
        }
        if (!mainCharControl.planeOn)
        {
            return;
        }
        Vector3 charPos = mainCharControl.transform.position;
        float spacing = 2;
        float charRightSidePos = charPos.x + TG_StaticVars.instance.worldWidthAccordingToPlayer * 3.5f;
        if (charRightSidePos - coinXCounter > spacing)
        {
            float posY = 10;
            float startY = posY;
            coinXCounter = charRightSidePos;
            Vector3 pos;
            pos = new Vector3();

            GameObject parentGO = new GameObject();
            parentGO.name = "coinParent";
            parentGO.AddComponent<TG_CoinsController>();
            parentGO.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);

            parentGO.transform.position = new Vector3(charRightSidePos, posY, 0);

            int j = 0;
            int coinsPerColumn = 5;
            startY = posY;
            for (j = 0; j < coinsPerColumn; j++)
            {
                string prefabName = TG_StaticVars.instance.coinPrefab.name;
                GameObject go = TG_ObjectPooler.instance.GetGameObject(prefabName);
                if (go == null)
                {
                    go = GameObject.Instantiate(TG_StaticVars.instance.coinPrefab);
                }
                go.name = prefabName;

                pos.x = charRightSidePos;

                startY += spacing * 2f;
                pos.y = startY;
                if (coinDownABit)
                {
                    pos.y -= spacing;
                }

                go.transform.position = pos;
                go.transform.rotation = Quaternion.Euler(0, 0, 0);
                go.transform.SetParent(parentGO.transform, true);
                TG_Coin coin = go.GetComponent<TG_Coin>();
                coin.Reset();

            }

            //put obstacles
            if (obsCounter > 10)
            {
                // From the twelfth column after ShowPowerUpUI onward, each column has about a 15%
                // chance (a roll below 1.5 out of 10) of getting an air obstacle between y 16 and
                // 30.
                float rand = UnityEngine.Random.Range(0f, 10f);
                if (rand < 1.5f)
                {
                    Vector3 obsPos;
                    obsPos = new Vector3();
                    obsPos.x = charRightSidePos;
                    obsPos.y = UnityEngine.Random.Range(posY + 3 * spacing, posY + 10 * spacing);
                    CreateAirObstacle(obsPos);
                }
            }
            coinDownABit = !coinDownABit;

            obsCounter++;
        }
    }

    /// <summary>
    /// Places a random air prefab from the obstacle manager under ObjectParent, taken from the pool
    /// when one is available; pos is a world position applied after parenting.
    /// </summary>
    public void CreateAirObstacle(Vector3 pos)
    {
        int randObs = UnityEngine.Random.Range(0, TG_ObstacleManager.instance.prefabsAir.Count);
        GameObject prefab = TG_ObstacleManager.instance.prefabsAir[randObs];

        string prefabName = prefab.name;
        GameObject go = TG_ObjectPooler.instance.GetGameObject(prefabName);
        if (go == null)
        {
            go = Instantiate(prefab);
        }
        go.name = prefabName;
        go.transform.rotation = Quaternion.identity;
        go.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
        go.transform.position = pos;
    }

    /// <summary>
    /// Adds a hero with lastCostumePicked at the end of the line, at least 15 units ahead of the
    /// leader. It steps forward 15 units at a time until a 200-unit downward line cast hits ground,
    /// taking at most 100 extra steps (1515 units ahead); with no hit, it stays at the last
    /// position tried.
    /// </summary>
    public void CreateHeroInFrontOfLeader()
    {
        GameObject go = CreatePlayer(lastCostumePicked);
        Transform charTransform = go.transform;
        Transform mainChar = allPlayers[0].transform;
        Vector3 pos = mainChar.position;
        pos.x += 15;
        Vector3 endPos = pos;
        endPos.y -= 200;
        bool groundFound = Physics.Linecast(pos, endPos, TG_StaticVars.instance.layerMaskGround);
        int counter = 0;
        while (counter < 100 && !groundFound)
        {
            counter++;
            pos.x += 15;
            endPos = pos;
            endPos.y -= 200;
            groundFound = Physics.Linecast(pos, endPos, TG_StaticVars.instance.layerMaskGround);
        }
        charTransform.position = pos;

        newChar = charTransform.gameObject;
        // The hero stays hidden while the puff plays and appears through ShowUpNewChar after 0.5
        // seconds of scaled time.
        newChar.SetActive(false);

        TG_StaticVars.instance.PlayPuffParticleSystem(pos);

        Invoke("ShowUpNewChar", 0.5f);
    }

    /// <summary>
    /// Adds a hero with lastCostumePicked behind the current last hero; at least one hero must
    /// already be in allPlayers.
    /// </summary>
    public void CreateHeroBehindOfLeader()
    {
        GameObject go = CreatePlayer(lastCostumePicked);
        Transform charTransform = go.transform;
        // Placed 1.5 units behind the last follower in the line.
        // CreatePlayer has already added the new hero at the end of the list.
        Transform lastInLine = allPlayers[allPlayers.Count - 2].transform;
        Vector3 pos = lastInLine.position;
        pos.x -= 1.5f;
        charTransform.position = pos;

        newChar = charTransform.gameObject;
        newChar.SetActive(false);

        TG_StaticVars.instance.PlayPuffParticleSystem(pos);

        Invoke("ShowUpNewChar", 0.5f);
    }

    private void ShowUpNewChar()
    {
        if (newChar != null)
        {
            newChar.SetActive(true);
        }
        int count = allPlayers.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject player = allPlayers[i];
            if (player != null)
            {
                player.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Ends the leader's power-up by checking bike, drone, plane and then fly, and turns off only
    /// the first one that is active. Bike, plane and fly also make every hero invincible; the drone
    /// does not. The flag reset, timer reset and fuel-slider fade-out run even when nothing was
    /// active.
    /// </summary>
    public void PutPowerUpOff()
    {
        bool explode = false;
        if (mainCharControl.bikeOn)
        {
            mainCharControl.PowerupBikeOff();
            mainCharControl.hSpeedMax = saveMaxSpeed;
            explode = true;
            TG_StaticVars.instance.PlayBoomParticleSystem(mainCharControl.transform.position);

            // Every hero gets the saved cap back and jumps straight to that speed.
            int countPlayer = allPlayers.Count;
            for (int i = 0; i < countPlayer; i++)
            {
                TG_CharacterController control = allPlayers[i].GetComponent<TG_CharacterController>();
                control.hSpeedMax = saveMaxSpeed;
                control.hSpeed = control.hSpeedMax;
            }
        }
        else if (mainCharControl.droneOn)
        {
            mainCharControl.PowerupDroneOff();
        }
        else if (mainCharControl.planeOn)
        {
            mainCharControl.PowerupPlaneOff();
            explode = true;
            TG_StaticVars.instance.PlayBoomParticleSystem(mainCharControl.transform.position);
        }
        else if (mainCharControl.flyOn)
        {
            mainCharControl.FlyOff();
            explode = true;
        }

        if (explode)
        {
            int countPlayer = allPlayers.Count;
            for (int i = 0; i < countPlayer; i++)
            {
                TG_CharacterController control = allPlayers[i].GetComponent<TG_CharacterController>();
                control.MakeInvincible();
            }
        }

        powerUpOn = false;
        powerUpTimeCounter = 0;
        DOTweenAnimation dtween = TG_StaticVars.instance.inGameMenuBar.sliderFuelObject.GetComponent<DOTweenAnimation>();
        dtween.DORestartById("fadeOut");
    }

    public void MakeAllPlayerInvincible()
    {
        int countPlayer = allPlayers.Count;
        for (int i = 0; i < countPlayer; i++)
        {
            TG_CharacterController control = allPlayers[i].GetComponent<TG_CharacterController>();
            control.MakeInvincible();
        }
    }

    /// <summary>
    /// Instantiates a new hero without using the pool, appends it and reruns ChangeRole, which
    /// re-initializes and rewires the whole line. With initial set, the blob projector is
    /// initialized after ChangeRole has run.
    /// </summary>
    private GameObject CreatePlayer(TG_Costume costume, bool initial = false)
    {
        GameObject go = GameObject.Instantiate(costume.costumePrefab);


        allPlayers.Add(go);

        go.GetComponent<TG_CharacterController>().costume = costume;
        ChangeRole();

        lastCostumePicked = costume;

        if (initial)
        {
            go.GetComponent<TG_CharacterController>().blobProjector.Init();
        }
        return go;
    }

    public bool IsCostumeBeingUsed(TG_Costume costume)
    {
        int count = allPlayers.Count;
        for (int i = 0; i < count; i++)
        {
            TG_CharacterController control = allPlayers[i].GetComponent<TG_CharacterController>();
            if (control.costume.id == costume.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates a hero with a random unlocked costume that no hero is wearing; the returned number
    /// is an index in that filtered list, not in unlockedCostumes.
    /// </summary>
    private int CreateRandomPlayer()
    {
        int countUnlocked = TG_CostumeManager.instance.unlockedCostumes.Count;
        List<TG_Costume> unlockedAndNotUsedCostumes = new List<TG_Costume>();
        for (int i = 0; i < countUnlocked; i++)
        {
            TG_Costume costume = TG_CostumeManager.instance.unlockedCostumes[i];
            if (!IsCostumeBeingUsed(costume))
            {
                unlockedAndNotUsedCostumes.Add(costume);
            }
        }

        countUnlocked = unlockedAndNotUsedCostumes.Count;
        int rand = UnityEngine.Random.Range(0, countUnlocked);

        CreatePlayer(unlockedAndNotUsedCostumes[rand]);
        return rand;
    }

    /// <summary>
    /// Chooses the costume the next CreateHero call will use, from costumes that are unlocked by
    /// their live flags and not worn. With none left, it falls back to the first entry in
    /// allCostumes, even if that costume is worn or locked.
    /// </summary>
    public void PickRandomCostume()
    {
        int countUnlocked = TG_CostumeManager.instance.allCostumes.Count;
        List<TG_Costume> unlockedAndNotUsedCostumes = new List<TG_Costume>();
        for (int i = 0; i < countUnlocked; i++)
        {
            TG_Costume costume = TG_CostumeManager.instance.allCostumes[i];
            if (!IsCostumeBeingUsed(costume) && !costume.isLocked)
            {
                unlockedAndNotUsedCostumes.Add(costume);
            }
        }

        countUnlocked = unlockedAndNotUsedCostumes.Count;
        if (countUnlocked <= 0)
        {
            lastCostumePicked = TG_CostumeManager.instance.allCostumes[0];
        }
        else
        {
            int rand = UnityEngine.Random.Range(0, countUnlocked);
            lastCostumePicked = unlockedAndNotUsedCostumes[rand];
        }
    }

    public void Init()
    {
        allPlayers = new List<GameObject>();
        CreatePlayer(TG_CostumeManager.instance.selectedCostume, true);
        heroCounter = 0;
        CalculateEnemyNeededToBeKilledToGetNewHero();
    }

    /// <summary>
    /// Each call raises heroCounter and clears the kill count, so the target grows by five per
    /// hero: 5 after Init, then 10, 15 and so on.
    /// </summary>
    public void CalculateEnemyNeededToBeKilledToGetNewHero(int offset = 0)
    {
        heroCounter ++;
        TG_Statistic.instance.enemyKilledCountToGetNewHero = 0;
        TG_Statistic.instance.enemyNeededToBeKilledToGetNewHero = 5 * heroCounter;
    }

    /// <summary>
    /// Index 0 becomes the leader and each later hero follows the one just before it, forming a
    /// chain. Every call reruns Init on every controller and renews every position limiter.
    /// </summary>
    public void ChangeRole()
    {

        int count = allPlayers.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject go = allPlayers[i];
            Rigidbody rb = go.GetComponent<Rigidbody>();
            TG_CharacterController control = go.GetComponent<TG_CharacterController>();
            TG_PosXLimiter limiter = go.GetComponent<TG_PosXLimiter>();
            limiter.Renew();
            if (i == 0)
            {
                //main player
                control.Init();
                control.leader = true;
                // A hero that takes over the lead from a different previous leader is made
                // invincible.
                if (mainPlayer != go && mainPlayer != null)
                {
                    control.MakeInvincible();
                }
                // Only the leader keeps its position limiter and trigger collider enabled;
                // followers have both turned off below.
                limiter.enabled = true;
                control.triggerCollider.SetActive(true);
                mainPlayer = go;
                Camera.main.GetComponent<TG_CameraFollowTarget>().target = go;
                TG_StaticVars.instance.player = mainPlayer;
                TG_StaticVars.instance.GroundParent.GetComponent<TG_CreateGrounds>().player = mainPlayer;
                if (!powerUpOn)
                {
                }

                mainCharControl = control;
            }
            else
            {
                //first one should be the leader
                control.Init();
                control.leader = false;
                control.whoToFollow = allPlayers[i - 1];
                control.whoToFollowController = control.whoToFollow.GetComponent<TG_CharacterController>();
                // Followers take the blob projector's initialY from the hero ahead of them, so the
                // whole line ends up with the leader's value.
                control.blobProjector.initialY = control.whoToFollowController.blobProjector.initialY;
                limiter.enabled = false;
                control.triggerCollider.SetActive(false);
            }
        }

    }

}
