using UnityEngine;

/// <summary>
/// An enemy on a roof. It throws one barrel at the leader once the leader is within
/// enemyBarrelDistToPlayerBeforeShooting (an enemy dropped from the sky first waits
/// delayEnemySkyBeforeShoot). When hit it is knocked away, the kill is counted and, at the target,
/// a new hero joins. It goes back to the pool afterwards or once off screen.
/// </summary>
public class TG_EnemyController : MonoBehaviour
{
	public bool canHit = true;
	public GameObject barrelPrefab;
	public Vector3 throwOffset = new Vector3(-1.5f, 1f, 0f);
	public Vector3 throwVelocity = new Vector3(-10f, 4f, 0f);
	public float deadAfterXSec = 2f;

	private Rigidbody rigidBody;
	private bool fromSky;
	private bool thrown;
	private bool dead;
	private float skyCounter;
	private float deadCounter;

	void Awake()
	{
		rigidBody = GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Readies a new or pooled enemy; sky is true for one dropped at a waypoint.
	/// </summary>
	public void Reset(bool sky)
	{
		fromSky = sky;
		canHit = true;
		thrown = false;
		dead = false;
		skyCounter = 0;
		deadCounter = 0;
		transform.rotation = Quaternion.identity;
		rigidBody.constraints = RigidbodyConstraints.FreezeRotation;
		rigidBody.angularVelocity = Vector3.zero;
		rigidBody.velocity = Vector3.zero;
	}

	void Update()
	{
		if (dead)
		{
			deadCounter += Time.deltaTime;
			if (deadCounter >= deadAfterXSec)
			{
				dead = false;
				TG_ObjectPooler.instance.SaveGameObject(gameObject);
			}
			return;
		}

		Vector3 pt = Camera.main.WorldToViewportPoint(transform.position);
		if (pt.x < -0.2f || pt.y < -0.2f)
		{
			TG_ObjectPooler.instance.SaveGameObject(gameObject);
			return;
		}

		// Stands where it landed: only gravity moves it.
		Vector3 vel = rigidBody.velocity;
		vel.x = 0;
		vel.z = 0;
		rigidBody.velocity = vel;

		if (!thrown)
		{
			CheckThrow();
		}
	}

	void CheckThrow()
	{
		TG_StaticVars vars = TG_StaticVars.instance;
		TG_CharacterController leader = TG_PlayerManager.instance.mainCharControl;
		if (leader == null || leader.dead || vars.tutorialOn)
		{
			return;
		}

		if (fromSky)
		{
			skyCounter += Time.deltaTime;
			if (skyCounter < vars.delayEnemySkyBeforeShoot)
			{
				return;
			}
		}

		float dist = transform.position.x - leader.transform.position.x;
		if (dist < 0 || dist > vars.enemyBarrelDistToPlayerBeforeShooting)
		{
			return;
		}

		thrown = true;

		string name = barrelPrefab.name;
		GameObject barrel = TG_ObjectPooler.instance.GetGameObject(name);
		if (barrel == null)
		{
			barrel = Instantiate(barrelPrefab);
		}
		barrel.name = name;
		barrel.transform.rotation = Quaternion.identity;
		barrel.transform.SetParent(vars.ObjectParent.transform, false);
		barrel.transform.position = transform.position + throwOffset;
		barrel.GetComponent<TG_BarrelRigidBody>().Throw(throwVelocity);
	}

	/// <summary>
	/// Sends a hit body flying up and away, spinning, as TG_ObstacleController.GotHit does; barrels too.
	/// </summary>
	public static void KnockAway(Rigidbody rigidBody)
	{
		Vector3 vel = new Vector3(Random.Range(5, 10), Random.Range(20, 30), Random.Range(-10, 10));
		if (vel.z >= -1 && vel.z <= 1)
		{
			vel.z = Random.Range(0, 2) == 0 ? 8 : -8;
		}
		rigidBody.velocity = vel;
		rigidBody.AddTorque(new Vector3(Random.Range(-1000f, 1000f), Random.Range(-1000f, 1000f), Random.Range(-1000f, 1000f)), ForceMode.Impulse);
	}

	public void GotHit()
	{
		rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		KnockAway(rigidBody);
		dead = true;
		deadCounter = 0;

		TG_StaticVars.instance.PlayPunchParticleSystem(transform.position);

		TG_Statistic stat = TG_Statistic.instance;
		stat.enemyKilledCurrent++;
		stat.enemyKilledTotal++;
		stat.enemyKilledCountToGetNewHero++;

		// The line's cap is the smaller of maxHeroes and the unlocked costumes, as the HUD shows it.
		TG_PlayerManager players = TG_PlayerManager.instance;
		int cap = Mathf.Min(players.maxHeroes, TG_CostumeManager.instance.FindTotalUnlockedCostume());
		if (stat.enemyKilledCountToGetNewHero >= stat.enemyNeededToBeKilledToGetNewHero && players.allPlayers.Count < cap)
		{
			players.PickRandomCostume();
			TG_NewHeroJoins newHeroUI = TG_StaticVars.instance.newHeroJoinsUI;
			newHeroUI.ChangeHero();
			newHeroUI.uiAnimation.FadeIn();
			newHeroUI.uiAnimation.FadeOut(2f);
			TG_StaticVars.instance.CreateNewHero();
			players.CalculateEnemyNeededToBeKilledToGetNewHero();
		}
	}
}
