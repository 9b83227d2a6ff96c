/*
 * Holds the tunable run parameters and shared scene references, and other components read them
 * through the static instance. Init measures the camera's visible world extent at the player's
 * depth and resets counters for the run, and Start works out how far ahead ground is spawned and
 * shows the main menu. Each frame, Update compares TG_Statistic's run distance with difficulty
 * times increaseDifficultyEvery; once that is passed it raises difficulty and moves the spawn
 * ranges and delays toward their caps. LateUpdate records the player position that TG_Statistic
 * subtracts on the next frame. Particle helpers reuse pooled effects, and a coroutine captures the
 * screen into a texture that LoadSnapShot later turns into a sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using System.IO;

public class TG_StaticVars : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently awakened component; any component registered before it is
	/// destroyed first.
	/// </summary>
	public static TG_StaticVars instance;

	public GameObject allBackgrounds;
	public GameObject wayPointGameObject;
	public List<GameObject> wayPoints;

	/// <summary>
	/// Distance step for difficulty: level n rises once distanceCurrent exceeds n times this value.
	/// With 100, level 1 becomes 2 past 100 units and level 2 becomes 3 past 200.
	/// </summary>
	public float increaseDifficultyEvery = 100;//pixel unit

	/// <summary>
	/// At each difficulty step both bounds rise by diffGroundGapIncreaseBy, and groundGapRangeMax
	/// is capped at diffGroundGapMax.
	/// </summary>
	public float groundGapRangeMin = 10;
	public float groundGapRangeMax = 50;

	public float diffGroundGapIncreaseBy = 0.2f;
	/// <summary>
	/// Width the gap range is held to. When max minus min drops below it, min is set to max minus
	/// this value, floored at 0. If diffGroundGapMax were 40, max would stop at 40 while min kept
	/// rising by 0.2 until it hit 20, and min would then stay at 20.
	/// </summary>
	public float diffGroundGapRangeMax = 20;
	/// <summary>
	/// Has no initializer in code, so its value comes from the Inspector.
	/// </summary>
	public float diffGroundGapMax;//max range = perfect range

	/// <summary>
	/// Moves like the gap range: both bounds rise by diffHeightDiffIncreaseBy per step, the max is
	/// capped at diffHeightDiffMax, and the range is kept at least diffHeightDiffRangeMax wide with
	/// the min floored at 0.
	/// </summary>
	public float groundHeightDiffMin = 0;
	public float groundHeightDiffMax = 10;

	public float diffHeightDiffIncreaseBy = 0.2f;
	public float diffHeightDiffRangeMax = 3;
	public float diffHeightDiffMax;

	/// <summary>
	/// Both bounds shrink by diffGroundDistDecreaseBy per step. The min is floored at
	/// diffGroundDistMin, and the max is kept at least diffGroundDistRangeMax above the min. With
	/// the defaults and step 1, 50 steps give 50 and 150.
	/// </summary>
	public float groundDistanceMin = 100;
	public float groundDistanceMax = 200;

	public float diffGroundDistDecreaseBy = 1;
	public float diffGroundDistRangeMax = 10;
	public float diffGroundDistMin;

	/// <summary>
	/// Shrinks like the ground distance range, floored by diffInsideBuildingAppearsMin and kept at
	/// least diffInsideBuildingAppearsRangeMax wide.
	/// </summary>
	public float insideBuildingAppearsEveryMin = 20;
	public float insideBuildingAppearsEveryMax = 30;

	public float diffInsideBuildingAppearsDecreaseBy = 1;
	public float diffInsideBuildingAppearsRangeMax;
	public float diffInsideBuildingAppearsMin;

	/// <summary>
	/// The spawn delay and the pre-shot delay each fall by their DecreaseBy amount per step, down
	/// to their Min values. With the defaults the spawn delay goes from 10 to 3 in 14 steps.
	/// </summary>
	public float startSpawningEnemySkyAfterDist = 100f;
	public float delayEnemySkySpawn = 10;
	public float delayEnemySkySpawnDecreaseBy = 0.5f;
	public float delayEnemySkySpawnMin = 3;
	public float delayEnemySkyBeforeShoot = 2;
	public float delayEnemySkyBeforeShootDecreaseBy = 0.1f;
	public float delayEnemySkyBeforeShootMin = 1;

	/// <summary>
	/// Stored as a float that grows by 0.1 per step up to 5, so it reaches 2 after 10 steps. The
	/// shooting distance grows by 1 per step up to 50.
	/// </summary>
	public float startSpawningEnemyBarrelAfterDist = 10f;
	public float totalSpawnEnemyBarrel = 1;
	public float totalSpawnEnemyBarrelIncreaseBy = 0.1f;
	public float totalSpawnEnemyBarrelMax = 5;
	public float enemyBarrelDistToPlayerBeforeShooting = 15;
	public float enemyBarrelDistToPlayerBeforeShootingIncreaseBy = 1;
	public float enemyBarrelDistToPlayerBeforeShootingMax = 50;

	/// <summary>
	/// The missile spawn delay and show delay each fall per step, down to their Min values.
	/// </summary>
	public float startSpawningMissileAfterDist = 10f;
	public float delayMissileSpawn = 5;
	public float delayMissileSpawnDecreaseBy = 0.1f;
	public float delayMissileSpawnMin = 3;
	public float delayMissileShow = 4;
	public float delayMissileShowDecreaseBy = 0.01f;
	public float delayMissileShowMin = 1;

	/// <summary>
	/// Overwritten in Start with the world x of a point 20% beyond the right edge of the view.
	/// </summary>
	[HideInInspector]
	public float groundCreateMinDistanceFromPlayer = 100;


	/// <summary>
	/// Raised by at most one level per frame, because Update tests the threshold once rather than
	/// looping.
	/// </summary>
	[HideInInspector]
	public int difficulty = 1;

	/// <summary>
	/// A viewport fraction, 0 at the bottom and 1 at the top, that Init converts into the world y
	/// groundInitY.
	/// </summary>
	public float groundInitYViewPort;
	[HideInInspector]
	public float groundInitY;


	public float cloudSpeedMin;
	public float cloudSpeedMax;

	public float cloudYMin = 39;
	public float cloudYMax = 245;


	[HideInInspector]
	public GameObject layerInGame;
	[HideInInspector]
	public GameObject layerInGameTemp;

	public GameObject CanvasBackgroundParent;

	public GameObject CloudParent;
	public GameObject Background0Parent;
	public GameObject Background1Parent;
	public GameObject Background2Parent;
	public GameObject ObjectParent;
	public GameObject GroundParent;
	public GameObject ForegroundParent;

	[HideInInspector]
	public Vector3 prevPlayerPos;

	public GameObject player;

	/// <summary>
	/// Holds the world x of the view's right edge at the player's depth, not the difference between
	/// the two edges.
	/// </summary>
	[HideInInspector]
	public float worldWidthAccordingToPlayer;//player z is considered to be 0, and camera z to be like -10
	[HideInInspector]
	public float worldHeightAccordingToPlayer;
	[HideInInspector]
	public float worldMinXAccordingToPlayer;//player z is considered to be 0, and camera z to be like -10
	[HideInInspector]
	public float worldMinYAccordingToPlayer;

	[HideInInspector]
	public bool isPlayerMoving = true;

	[HideInInspector]
	public bool gameStarted;

	//values set that refers to stats data
	public List<GameObject> markerPrefabs;
	public GameObject coinPrefab;
	public GameObject powerupPrefab;
	public float coinSize;
	//values set that refers to stats data

	public List<GameObject> coinLayoutPrefabs;

	public GameObject lampPlayerPrefab;
	public GameObject lampWallPrefab;

	public GameObject glassPrefab;

	public LayerMask layerMaskUI;
	public LayerMask layerMaskGround;

	//Menu bars
	public TG_InGameMenuBar inGameMenuBar;

	public TG_MainMenuBar mainMenuBar;
	public TG_ChallengesScreen challengesScreen;
	public TG_ResultScreen resultScreen;
	public TG_PrincessScreen princessScreen;
	public TG_GiftScreen giftScreen;
	public TG_CreditScreen creditScreen;
	public TG_SettingsScreen settingScreen;
	public TG_GatchaScreen gatchaScreen;
	//Menu bars

	//PowerUp HUD
	public TG_PowerUpUI motorPowerUpUI;
	public TG_PowerUpUI dronePowerUpUI;
	public TG_PowerUpUI planePowerUpUI;
	//PowerUp HUD

	//New hero joins UI
	public TG_NewHeroJoins newHeroJoinsUI;
	//New hero joins UI

	public TG_HostageSelectionScreen hostageSelectionScreen;

	public TG_AdScreen adScreen;

	public TG_AdScreen shareBonusScreen;

	public TG_TutorialScreen tutorialScreen;
	public TG_LanguageScreen languageScreen;

	public TG_RateUsScreen rateUsScreen;

	public GameObject particlePuff;
	public GameObject particleBoom;
	public List<GameObject> particlePow;
	public GameObject particleCrash;


	/// <summary>
	/// These fields throttle the crash effect: after one plays, later requests are ignored until
	/// particleCrashDelay seconds of scaled time have passed, so a timeScale of 0 stalls the
	/// counter.
	/// </summary>
	private bool isParticleCrashOn;
	private float particleCrashDelay = 1;
	private float particleCrashDelayCounter;


	public bool tutorialOn = true;

	//Tutorial
	public int tutorialStep;
	public bool tutorialPaused;
	public bool tutorialAbleToContinue;
	public Transform enemyTutorial;
	public Transform obsTutorial;
	public Transform coinTutorial;
	//Tutorial

	[HideInInspector]
	public Sprite screenShotSprite;
	public Texture2D snapShot;
	private bool loadSnapShotDone;


	public Image tutorialBlind;
	public Transform fingerTap;
	public Transform goTap;
	public bool zoomIn;

	[HideInInspector]
	public  Texture2D tex2d;

	[HideInInspector]
	public bool screenCaptured;

	public bool sharedPicture;

	public bool shareScreenOpened;

	public float shareScreenStartTime;

	/// <summary>
	/// The time scale that GivePlayerPowerUp restores.
	/// </summary>
	public float savedTimeBeforePowerUp = 1;
	void Awake()
	{
		Application.targetFrameRate = 60;
		if (instance != null)
		{
			Destroy(instance);
		}

		instance = this;

		// TG_SoundManager.instance must already be assigned when this component awakes.
		TG_SoundManager.instance.playMusic();
	}

	/// <summary>
	/// Needs player, Camera.main and coinPrefab assigned. Each call replaces wayPoints with a new
	/// empty list.
	/// </summary>
	public void Init()
	{
		TG_Statistic.instance.enemyKilledCurrent = 0;
		TG_Statistic.instance.enemyKilledCountToGetNewHero = 0;
		TG_CameraFollowTarget.instance.posForegroundZ = ForegroundParent.transform.position.z;
		TG_CameraFollowTarget.instance.posForegroundY = ForegroundParent.transform.position.y;

		CalculateWidthHeight();
		CalculateGroundInitY();

		// Coin width in world units, taken from the prefab's sprite bounds.
		coinSize = coinPrefab.GetComponent<SpriteRenderer> ().bounds.size.x;

		SetTutorial();

		// The Appflyer event is sent only inside this check, and TG_Appflyer.instance is used
		// without its own null check.
		if (TG_GoogleAnalyticManager.instance != null)
		{
			TG_GoogleAnalyticManager.instance.TrackScreen ("In-Game Screen");

			Dictionary<string, string> dict = new Dictionary<string, string>();  
			dict.Add("Screen", "In-Game" );

			TG_Appflyer.instance.TrackRichEvent ("Game Screen", dict);
		}


		TG_MissileManager.instance.startMissileCountDown = false;

		screenCaptured = false;

		sharedPicture = true;

		wayPoints = new List<GameObject>();
	}

	public void SetTutorial()
	{
		// Copies the flag from TG_GameManager. UpdateDistanceCurrent keeps distanceCurrent at 0
		// while this flag is true.
		tutorialOn = TG_GameManager.instance.tutorialOn;

		tutorialStep = 0;
		if (tutorialOn)
		{
			tutorialScreen.gameObject.SetActive(true);
			tutorialScreen.HideAll();
			tutorialAbleToContinue = false;
		}


	}

	private void CalculateGroundInitY()
	{
		// The z argument is the depth from camera to player, so the point lands on the player's
		// plane. For a player at z 0 and a camera at z -10, it is 10.
		Vector3 worldPos = Camera.main.ViewportToWorldPoint (new Vector3 (0, groundInitYViewPort, player.transform.position.z - Camera.main.transform.position.z));
		groundInitY = worldPos.y;

	}

	private void CalculateWidthHeight()
	{
		// Viewport (1,1) is the top-right corner and (0,0) the bottom-left, both projected onto
		// the player's plane.
		Vector3 max = Camera.main.ViewportToWorldPoint (new Vector3 (1, 1, player.transform.position.z - Camera.main.transform.position.z));
		worldWidthAccordingToPlayer = max.x;
		worldHeightAccordingToPlayer = max.y;

		Vector3 min = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, player.transform.position.z - Camera.main.transform.position.z));
		worldMinXAccordingToPlayer = min.x;
		worldMinYAccordingToPlayer = min.y;
	}

	// Use this for initialization
	void Start()
	{
		prevPlayerPos = player.transform.position;

		CalculateHowFarShouldWeCreateTheGrounds ();

		//No antialiasing
		QualitySettings.antiAliasing = 0;

		InitMenuBars();

		TG_ThemeManager.instance.RefreshCurrentTheme (player.GetComponent<TG_CharacterController> ().theme);
	}

	private void CalculateHowFarShouldWeCreateTheGrounds()
	{
		//works only for camera with orthogonal type
		Vector3 worldPos = Camera.main.ViewportToWorldPoint(new Vector3(1.2f, 1, player.transform.position.z - Camera.main.transform.position.z));
		groundCreateMinDistanceFromPlayer = worldPos.x;
	}

	// Update is called once per frame
	void Update()
	{
		if (TG_Statistic.instance == null)
			return;

		// Counts down the crash effect throttle started by PlayCrashParticleSystem.
		if (isParticleCrashOn)
		{
			particleCrashDelayCounter += Time.deltaTime;
			if (particleCrashDelayCounter >= particleCrashDelay)
			{
				isParticleCrashOn = false;
				particleCrashDelayCounter = 0;
			}
		}

		// With the default step of 100 at level 3, this fires once distanceCurrent exceeds 300.
		if (TG_Statistic.instance.distanceCurrent > difficulty * increaseDifficultyEvery)
		{
			difficulty++;

			//Increase ground gap range

			groundGapRangeMin += diffGroundGapIncreaseBy;
			groundGapRangeMax += diffGroundGapIncreaseBy;

			if (groundGapRangeMax > diffGroundGapMax)
			{
				groundGapRangeMax = diffGroundGapMax;
			}

			// Runs after the cap, so a capped max pulls the min up behind it.
			if (groundGapRangeMax - groundGapRangeMin < diffGroundGapRangeMax)
			{
				groundGapRangeMin = groundGapRangeMax - diffGroundGapRangeMax;

				if (groundGapRangeMin < 0)
				{
					groundGapRangeMin = 0;
				}
			}

			//Increase ground gap range

			//Increase ground height difference

			groundHeightDiffMin += diffHeightDiffIncreaseBy;
			groundHeightDiffMax += diffHeightDiffIncreaseBy;

			if (groundHeightDiffMax > diffHeightDiffMax)
			{
				groundHeightDiffMax = diffHeightDiffMax;
			}

			if (groundHeightDiffMax - groundHeightDiffMin < diffHeightDiffRangeMax)
			{
				groundHeightDiffMin = groundHeightDiffMax - diffHeightDiffRangeMax;

				if (groundHeightDiffMin < 0)
				{
					groundHeightDiffMin = 0;
				}
			}

			//Increase ground height difference

			//Increase ground distance

			groundDistanceMax -= diffGroundDistDecreaseBy;
			groundDistanceMin -= diffGroundDistDecreaseBy;

			if (groundDistanceMin < diffGroundDistMin)
			{
				groundDistanceMin = diffGroundDistMin;
			}

			// Runs after the floor, so the max never ends up less than diffGroundDistRangeMax
			// above the floored min.
			if (groundDistanceMax - groundDistanceMin < diffGroundDistRangeMax)
			{
				groundDistanceMax = groundDistanceMin + diffGroundDistRangeMax;
			}

			//Increase ground distance

			//Should inside building increase

			insideBuildingAppearsEveryMax -= diffInsideBuildingAppearsDecreaseBy;
			insideBuildingAppearsEveryMin -= diffInsideBuildingAppearsDecreaseBy;

			if (insideBuildingAppearsEveryMin < diffInsideBuildingAppearsMin)
			{
				insideBuildingAppearsEveryMin = diffInsideBuildingAppearsMin;
			}

			if (insideBuildingAppearsEveryMax - insideBuildingAppearsEveryMin < diffInsideBuildingAppearsRangeMax)
			{
				insideBuildingAppearsEveryMax = insideBuildingAppearsEveryMin + diffInsideBuildingAppearsRangeMax;
			}



			//Should inside building increase

			//Spawn enemy skyward

			delayEnemySkySpawn -= delayEnemySkySpawnDecreaseBy;

			if (delayEnemySkySpawn < delayEnemySkySpawnMin)
			{
				delayEnemySkySpawn = delayEnemySkySpawnMin;
			}

			delayEnemySkyBeforeShoot -= delayEnemySkyBeforeShootDecreaseBy;

			if (delayEnemySkyBeforeShoot <= delayEnemySkyBeforeShootMin)
			{
				delayEnemySkyBeforeShoot = delayEnemySkyBeforeShootMin;
			}


			//Spawn enemy forward
			totalSpawnEnemyBarrel += totalSpawnEnemyBarrelIncreaseBy;

			if (totalSpawnEnemyBarrel > totalSpawnEnemyBarrelMax)
			{
				totalSpawnEnemyBarrel = totalSpawnEnemyBarrelMax;
			}

			enemyBarrelDistToPlayerBeforeShooting += enemyBarrelDistToPlayerBeforeShootingIncreaseBy;

			if (enemyBarrelDistToPlayerBeforeShooting > enemyBarrelDistToPlayerBeforeShootingMax)
			{
				enemyBarrelDistToPlayerBeforeShooting = enemyBarrelDistToPlayerBeforeShootingMax;
			}

			//Spawn enemy forward

			//Spawn enemy skyward

			//Spawn Missile

			delayMissileSpawn -= delayMissileSpawnDecreaseBy;

			if (delayMissileSpawn < delayMissileSpawnMin)
			{
				delayMissileSpawn = delayMissileSpawnMin;
			}

			delayMissileShow -= delayMissileShowDecreaseBy;

			if (delayMissileShow < delayMissileShowMin)
			{
				delayMissileShow = delayMissileShowMin;
			}

			//Spawn Missile
		}

	}

	/// <summary>
	/// Runs after every Update, so TG_Statistic's Update on the next frame measures the movement
	/// since this point.
	/// </summary>
	void LateUpdate()
	{
		if (player != null)
		{
			prevPlayerPos = player.transform.position;
		}

	}

	private void UpdateWayPoints()
	{
		
	}

	/// <summary>
	/// Returns the waypoint with the smallest positive x distance ahead of the main character, or
	/// null if none is ahead. Because the scan runs from the end and uses a strict less-than, the
	/// higher index wins a tie. With the character at x 5 and waypoints at 3, 8 and 12, it returns
	/// the one at 8.
	/// </summary>
	public Transform FindNearestWayPoint()
	{
		int wayPointsCount = wayPoints.Count;
		Transform wayPointTarget = null;
		float smallestDist = float.PositiveInfinity;

		if (wayPointsCount > 0)
		{
			for (int x = wayPointsCount - 1; 
				x >= 0; x--)
			{
				if (wayPoints[x].transform.position.x > TG_PlayerManager.instance.mainCharControl.transform.position.x)
				{
					float dist = wayPoints[x].transform.position.x - TG_PlayerManager.instance.mainCharControl.transform.position.x;

					if (dist < smallestDist)
					{
						smallestDist = dist;
						wayPointTarget = wayPoints[x].transform;
					}
				}
			}

		}

		return wayPointTarget;

	}

	private void InitMenuBars()
	{
		mainMenuBar.Init();

		mainMenuBar.Show();

	}

	//Power Up///////////
	public void GivePlayerPowerUp()
	{
		// Restores the time scale saved before the power-up choice, then grants the power-up.
		Time.timeScale = savedTimeBeforePowerUp;
		TG_PlayerManager.instance.GivePowerUp();
	}
	//Power Up///////////

	//Hero Firework///////////
	public void CreateNewHero()
	{
		// While the leader's plane is on, a new hero is placed behind the leader rather than in
		// front.
		if(TG_PlayerManager.instance.mainCharControl.planeOn)
		{
			TG_PlayerManager.instance.CreateHeroBehindOfLeader();
		}
		else
		{
			TG_PlayerManager.instance.CreateHeroInFrontOfLeader ();
		}
	}
	//Hero Firework///////////

	public void ResumeGame()
	{
		Time.timeScale = 1;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the index stays in range;
	/// particlePow needs at least one entry.
	/// </summary>
	public GameObject PickRandomPunchParticleSystem()
	{
		int particlesCount = particlePow.Count;
		int randomINdex = Random.Range(0, particlesCount);

		return particlePow[randomINdex];
	}

	/// <summary>
	/// Pools are keyed by prefab name. The instance is renamed to that name because Instantiate
	/// appends "(Clone)", and the position is set again because a pooled object keeps its old one.
	/// </summary>
	public void PlayPunchParticleSystem(Vector3 pos)
	{
		GameObject prefab = PickRandomPunchParticleSystem();

		string poolName = prefab.name;

		GameObject go = TG_ObjectPooler.instance.GetGameObject(poolName);

		if (go == null)
		{
			go = Instantiate(prefab, pos, Quaternion.identity);
		}
		else
		{
		}

		go.name = poolName;

		go.transform.position = pos;
		// Passing true keeps the world position that was just set.
		go.transform.SetParent(ObjectParent.transform, true);
		go.GetComponent<ParticleSystem>().Play(true);
		go.GetComponent<TG_DestroyAfterSecond>().StartSaving();
	}

	public void PlayPuffParticleSystem(Vector3 pos)
	{
		string poolName = particlePuff.name;

		GameObject go = TG_ObjectPooler.instance.GetGameObject(poolName);

		if (go == null)
		{
			go = Instantiate(particlePuff );
		}


		go.transform.position = pos;
		go.name = poolName;
		go.transform.SetParent(ObjectParent.transform, true);
		go.GetComponent<ParticleSystem>().Play(true);
		go.GetComponent<TG_DestroyAfterSecond>().StartSaving();
	}

	public void PlayCrashParticleSystem(Vector3 pos)
	{
		// Effects requested during the throttle window are dropped, not queued.
		if (!isParticleCrashOn)
		{
			string poolName = particleCrash.name;

			GameObject go = TG_ObjectPooler.instance.GetGameObject(poolName);

			if (go == null)
			{
				go = Instantiate(particleCrash);
			}
			else
			{
			}

			go.name = poolName;
			go.transform.position = pos;
			go.transform.SetParent(ObjectParent.transform, true);
			go.GetComponent<ParticleSystem>().Play(true);
			go.GetComponent<TG_DestroyAfterSecond>().StartSaving();

			isParticleCrashOn = true;
		}
	}

	public void PlayBoomParticleSystem(Vector3 pos)
	{
		string poolName = particleBoom.name;

		GameObject go = TG_ObjectPooler.instance.GetGameObject(poolName);

		if (go == null)
		{
			go = Instantiate(particleBoom );
		}
		else
		{
		}

		go.name = poolName;

		go.transform.position = pos;
		go.transform.SetParent(ObjectParent.transform, true);
		go.GetComponent<ParticleSystem>().Play(true);
		go.GetComponent<TG_DestroyAfterSecond>().StartSaving();
	}

	/// <summary>
	/// Invoke looks up the method by its string name, so renaming CaptureScreenShot stops this
	/// without a compile error.
	/// </summary>
	public void TakeScreenCaptureAfter(float second)
	{
		if (TG_PlayerManager.instance.mainCharControl == null)
		{
			return;
		}

		Invoke("CaptureScreenShot", second);

	}

	public void ScreenCapture()
	{
		if (TG_PlayerManager.instance.mainCharControl == null)
		{
			return;
		}

	}

	public void CaptureScreenShot()
	{
		if (TG_PlayerManager.instance == null || TG_PlayerManager.instance.mainCharControl == null)
		{
			return;
		}

		// Captures the full screen at its current pixel size.
		StartCoroutine(TakeSnapShot(Screen.width, Screen.height));
	}

	public void StartLoadingScreenShot()
	{
		LoadSnapShot();
	}

	/// <summary>
	/// Looks first in persistentDataPath and then in the working directory. The 2x2 texture is only
	/// a starting size, because LoadImage resizes it to the PNG. The sprite uses 1 pixel per unit,
	/// while LoadSnapShot uses 100.
	/// </summary>
	public void LoadScreenShot()
	{
		bool fileFound = false;
		string fullName = Application.persistentDataPath + "/" + "capturedss" + ".png";

		FileInfo file = new FileInfo(fullName);
		if (file != null && file.Exists)
		{
			fileFound = true;
		}
		else
		{
			fullName = "capturedss" + ".png";

			file = new FileInfo(fullName);
			if (file != null && file.Exists)
			{
				fileFound = true;
			}
		}

		if (fileFound)
		{
			byte[] bytes = File.ReadAllBytes(fullName);
			Texture2D thumb = new Texture2D(2, 2, TextureFormat.RGB24, false);
			thumb.LoadImage(bytes);

			if(screenShotSprite != null)
			{
				// The snapshot texture is kept: LoadSnapShot destroys it when it is replaced.
				if (screenShotSprite.texture != snapShot)
				{
					Destroy(screenShotSprite.texture);
				}
				Destroy(screenShotSprite);
			}

			screenShotSprite = Sprite.Create(thumb, new Rect(0, 0, thumb.width, thumb.height), new Vector2(0.5f, 0.5f), 1);

		}

	}

	/// <summary>
	/// Both waits end after the frame is rendered, so ReadPixels copies a finished frame. The
	/// texture is allocated at the end of one frame and filled at the end of the next.
	/// </summary>
	IEnumerator TakeSnapShot (int width, int height)
	{
		yield return new WaitForEndOfFrame();

		// A capture that never became the snapshot is no longer needed.
		if (tex2d != null && tex2d != snapShot)
		{
			Destroy(tex2d);
		}
		tex2d = new Texture2D(width, height, TextureFormat.RGB24, false);

		yield return new WaitForEndOfFrame();

		// ReadPixels fills only the CPU-side copy; the Apply in LoadSnapShot uploads it.
		tex2d.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		// The new capture is turned into a sprite by the next LoadSnapShot.
		loadSnapShotDone = false;
	}

	/// <summary>
	/// The new capture becomes snapShot. The previous snapShot texture and sprite are destroyed
	/// first, and the sprite is built at 100 pixels per unit.
	/// </summary>
	public void LoadSnapShot()
	{
		// loadSnapShotDone is set here and reset by each new capture, so a capture becomes a
		// sprite once.
		if (tex2d != null && !loadSnapShotDone)
		{
			tex2d.Apply ();

			if (snapShot != null)
			{
				Destroy (snapShot);
				snapShot = null;
			}

			snapShot = tex2d;


			if (screenShotSprite != null)
			{
				Destroy (screenShotSprite);
			}

			screenShotSprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f), 100);

			loadSnapShotDone = true;
		}

	}

}
