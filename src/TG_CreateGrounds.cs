using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level generator, on GroundParent beside the building and obstacle creators. Keeps buildings
/// made ahead of the leader up to groundCreateMinDistanceFromPlayer, fills their roofs once the
/// game has started, drops sky enemies at waypoints, and hands buildings that far behind back to
/// the pooler.
/// </summary>
public class TG_CreateGrounds : MonoBehaviour
{
	public GameObject player;

	public GameObject enemyPrefab;

	public int powerUpChance = 15;//percent of roofs
	public float coinHeight = 2f;//above the roof
	public float powerUpHeight = 2f;
	public float enemyHeight = 1f;
	public float enemySkyDropHeight = 15f;
	public float enemySkyOffsetX = 3f;//from the roof's start

	private TG_BuildingCreator buildingCreator;
	private TG_ObstacleCreator obstacleCreator;
	private TG_Building lastBuilding;
	private int buildingsUntilInside;
	private float enemySkyCounter;

	void Start()
	{
		buildingCreator = GetComponent<TG_BuildingCreator>();
		obstacleCreator = GetComponent<TG_ObstacleCreator>();
		PickNextInsideBuilding();
	}

	// Runs after every Start, so the creators already hold the theme.
	void Update()
	{
		if (player == null)
		{
			return;
		}

		float playerX = player.transform.position.x;
		float distance = TG_StaticVars.instance.groundCreateMinDistanceFromPlayer;

		while (lastBuilding == null || lastBuilding.posEnd.x < playerX + distance)
		{
			CreateNextBuilding();
		}

		RecycleBehind(playerX - distance);
		SpawnEnemySky();
	}

	void PickNextInsideBuilding()
	{
		buildingsUntilInside = Mathf.RoundToInt(Random.Range(TG_StaticVars.instance.insideBuildingAppearsEveryMin, TG_StaticVars.instance.insideBuildingAppearsEveryMax));
	}

	void CreateNextBuilding()
	{
		TG_StaticVars vars = TG_StaticVars.instance;
		// Before the first tap the roofs stay empty, so nothing meets the hero in the menu.
		bool fill = vars.gameStarted;

		GameObject building;
		if (fill && !vars.tutorialOn && --buildingsUntilInside <= 0)
		{
			building = buildingCreator.CreateInsideBuilding();
			PickNextInsideBuilding();
		}
		else
		{
			building = buildingCreator.CreateBuilding(lastBuilding == null ? 0 : -1);
		}
		lastBuilding = building.GetComponent<TG_Building>();

		GameObject wayPoint = Spawn(vars.wayPointGameObject, building.transform, new Vector3(lastBuilding.posStart.x, lastBuilding.posStart.y, 0));
		vars.wayPoints.Add(wayPoint);

		if (!fill)
		{
			return;
		}

		GameObject roof = building.GetComponent<TG_BuildingOrganizer>().roof;

		// The tutorial places, in step order, one enemy, one coin layout, then obstacles.
		if (vars.tutorialOn)
		{
			if (vars.tutorialStep == 0 && vars.enemyTutorial == null)
			{
				vars.enemyTutorial = CreateEnemy(RoofPoint(lastBuilding, enemyHeight), false).transform;
			}
			else if (vars.tutorialStep == 1 && vars.coinTutorial == null)
			{
				vars.coinTutorial = CreateCoinLayout(lastBuilding).transform;
			}
			else if (vars.tutorialStep >= 2)
			{
				obstacleCreator.CreateObstacles(roof, building);
			}
			return;
		}

		obstacleCreator.CreateObstacles(roof, building);
		CreateCoinLayout(lastBuilding);

		if (Random.Range(0, 100) < powerUpChance)
		{
			Spawn(vars.powerupPrefab, building.transform, RoofPoint(lastBuilding, powerUpHeight));
		}

		if (TG_Statistic.instance.distanceCurrent >= vars.startSpawningEnemyBarrelAfterDist)
		{
			// The count is a float rising with difficulty; its whole part is used.
			int total = (int)vars.totalSpawnEnemyBarrel;
			for (int i = 0; i < total; i++)
			{
				CreateEnemy(RoofPoint(lastBuilding, enemyHeight), false);
			}
		}
	}

	/// <summary>
	/// A random point over the roof, keeping the obstacles' margins (10 left, 5 right); a roof too
	/// short for them gives its middle.
	/// </summary>
	Vector3 RoofPoint(TG_Building building, float height)
	{
		float left = building.posStart.x + 10;
		float right = building.posEnd.x - 5;
		float x = left < right ? Random.Range(left, right) : building.posMid.x;
		return new Vector3(x, building.posStart.y + height, 0);
	}

	GameObject Spawn(GameObject prefab, Transform parent, Vector3 pos)
	{
		string name = prefab.name;
		GameObject go = TG_ObjectPooler.instance.GetGameObject(name);
		if (go == null)
		{
			go = Instantiate(prefab);
		}
		go.name = name;
		go.transform.rotation = Quaternion.identity;
		go.transform.SetParent(parent, false);
		go.transform.position = pos;
		return go;
	}

	GameObject CreateEnemy(Vector3 pos, bool sky)
	{
		GameObject enemy = Spawn(enemyPrefab, TG_StaticVars.instance.ObjectParent.transform, pos);
		enemy.GetComponent<TG_EnemyController>().Reset(sky);
		return enemy;
	}

	/// <summary>
	/// The children of a coin layout prefab mark where pooled coins go, relative to a point
	/// coinHeight over the roof's middle.
	/// </summary>
	GameObject CreateCoinLayout(TG_Building building)
	{
		List<GameObject> layouts = TG_StaticVars.instance.coinLayoutPrefabs;
		Transform layout = layouts[Random.Range(0, layouts.Count)].transform;

		GameObject parentGO = new GameObject();
		parentGO.name = "coinParent";
		parentGO.AddComponent<TG_CoinsController>();
		parentGO.transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, false);
		Vector3 origin = new Vector3(building.posMid.x, building.posMid.y + coinHeight, 0);
		parentGO.transform.position = origin;

		for (int i = 0; i < layout.childCount; i++)
		{
			GameObject coin = Spawn(TG_StaticVars.instance.coinPrefab, parentGO.transform, origin + layout.GetChild(i).localPosition);
			coin.GetComponent<TG_Coin>().Reset();
		}
		return parentGO;
	}

	/// <summary>
	/// Every delayEnemySkySpawn seconds past startSpawningEnemySkyAfterDist, an enemy drops onto
	/// the nearest roof start ahead of the leader.
	/// </summary>
	void SpawnEnemySky()
	{
		TG_StaticVars vars = TG_StaticVars.instance;
		if (!vars.gameStarted || vars.tutorialOn || TG_PlayerManager.instance.mainCharControl == null || TG_Statistic.instance.distanceCurrent < vars.startSpawningEnemySkyAfterDist)
		{
			return;
		}

		enemySkyCounter += Time.deltaTime;
		if (enemySkyCounter >= vars.delayEnemySkySpawn)
		{
			enemySkyCounter = 0;
			Transform wayPoint = vars.FindNearestWayPoint();
			if (wayPoint != null)
			{
				CreateEnemy(wayPoint.position + new Vector3(enemySkyOffsetX, enemySkyDropHeight, 0), true);
			}
		}
	}

	void RecycleBehind(float limitX)
	{
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			Transform building = transform.GetChild(i);
			// The first mesh is the roof (or, for the top of an inside building, its own roof).
			MeshRenderer roof = building.GetComponentInChildren<MeshRenderer>();
			if (roof != null && roof.transform.position.x + roof.bounds.size.x * 0.5f < limitX)
			{
				Recycle(building, limitX);
			}
		}
	}

	/// <summary>
	/// Hands a building, its parts and waypoint, and its obstacles still out here back to the
	/// pooler. Obstacles already off screen have pooled themselves; hit ones do so when done.
	/// </summary>
	void Recycle(Transform building, float limitX)
	{
		TG_Building data = building.GetComponent<TG_Building>();
		if (data != null)
		{
			for (int i = 0; i < data.obstacles.Count; i++)
			{
				GameObject obs = data.obstacles[i];
				if (obs != null && obs.activeSelf && obs.transform.position.x < limitX && !obs.GetComponent<TG_ObstacleController>().dead)
				{
					TG_ObjectPooler.instance.SaveGameObject(obs);
				}
			}
			data.obstacles.Clear();
		}

		for (int i = building.childCount - 1; i >= 0; i--)
		{
			GameObject part = building.GetChild(i).gameObject;
			TG_StaticVars.instance.wayPoints.Remove(part);
			TG_ObjectPooler.instance.SaveGameObject(part);
		}
		TG_ObjectPooler.instance.SaveGameObject(building.gameObject);
	}
}
