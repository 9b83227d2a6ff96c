using System.Collections.Generic;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	// The world half of the InGame scene, as Unity's scene holds it: camera, managers, the level
	// generator, the parallax layers, a hero prefab per costume and the prefabs the scripts spawn.
	// Art is blank; renderers get sizes because the generator measures pieces by their bounds.
	public static class InGameWorld
	{
		const int GroundLayer = 8;
		static Transform prefabs;

		public static TG_StaticVars Build()
		{
			LayerMask ground = 1 << GroundLayer;
			prefabs = PrefabRoot("WorldPrefabs");

			// Orthographic view 24 units high; the leader runs at 30% of the width from the left.
			Camera cam = Add<Camera>("Main Camera", null, typeof(TG_CameraFollowTarget));
			cam.tag = "MainCamera";
			cam.orthographic = true;
			cam.orthographicSize = 12;
			float halfW = cam.orthographicSize * cam.aspect;
			cam.transform.position = new Vector3(halfW * 0.4f, 8, -20);

			TG_ObjectPooler pool = Add<TG_ObjectPooler>("ObjectPooler");
			pool.poolerParent = Go("Pool", pool.transform);

			TG_ThemeManager themes = Add<TG_ThemeManager>("ThemeManager");
			TG_Theme theme = Add<TG_Theme>("Theme_city", themes.transform);
			themes.currentTheme = theme;
			theme.id = "city";
			theme.groundPrefabs = new List<TG_BuildingParts> { Parts(0), Parts(1) };
			theme.fencePrefabs = L(Spr("Fence", 2, 1));
			theme.bgObjectPrefabs = L(Spr("AirCon", 1.5f, 1, 0.5f), Spr("Antenna", 0.5f, 3, 1.5f));
			// The tutorial's crate is low enough for the jump that closes its hint, 2.5 units before it.
			theme.obstaclePrefabs = L(Obstacle("Crate", 1.2f, 1, true), Obstacle("Vent", 2, 1, true));
			theme.cloudPrefabs = L(Cloud("Cloud0", 6, 2), Cloud("Cloud1", 4, 1.5f));
			theme.foregroundPrefabs = L(Spr("Crane", 8, 6), Spr("Pole", 4, 8, 1));
			theme.building0ParallaxPrefab = L(Spr("Near0", 10, 8, -1), Spr("Near1", 8, 10));
			theme.building1ParallaxPrefab = L(Spr("Mid0", 12, 12, 1), Spr("Mid1", 10, 14, 2));
			theme.building2ParallaxPrefab = L(Spr("Far0", 16, 16, 3), Spr("Far1", 14, 20, 5));

			TG_StaticVars v = Add<TG_StaticVars>("StaticVars", null, typeof(TG_Tags));
			// Difficulty: every 100 units of distance gaps widen, heights vary more, roofs get shorter.
			v.increaseDifficultyEvery = 100;
			v.groundGapRangeMin = 3; v.groundGapRangeMax = 6; v.diffGroundGapIncreaseBy = 0.5f; v.diffGroundGapRangeMax = 3; v.diffGroundGapMax = 11;
			v.groundHeightDiffMin = 0; v.groundHeightDiffMax = 2; v.diffHeightDiffIncreaseBy = 0.2f; v.diffHeightDiffRangeMax = 2; v.diffHeightDiffMax = 4;
			v.groundDistanceMin = 24; v.groundDistanceMax = 40; v.diffGroundDistDecreaseBy = 1; v.diffGroundDistRangeMax = 8; v.diffGroundDistMin = 18;
			v.insideBuildingAppearsEveryMin = 8; v.insideBuildingAppearsEveryMax = 12; v.diffInsideBuildingAppearsDecreaseBy = 0.5f;
			v.diffInsideBuildingAppearsRangeMax = 3; v.diffInsideBuildingAppearsMin = 4;
			v.startSpawningEnemySkyAfterDist = 150; v.delayEnemySkySpawn = 10; v.delayEnemySkySpawnDecreaseBy = 0.5f; v.delayEnemySkySpawnMin = 4;
			v.delayEnemySkyBeforeShoot = 2; v.delayEnemySkyBeforeShootDecreaseBy = 0.1f; v.delayEnemySkyBeforeShootMin = 1;
			v.startSpawningEnemyBarrelAfterDist = 50; v.totalSpawnEnemyBarrel = 1; v.totalSpawnEnemyBarrelIncreaseBy = 0.1f; v.totalSpawnEnemyBarrelMax = 3;
			v.enemyBarrelDistToPlayerBeforeShooting = 15; v.enemyBarrelDistToPlayerBeforeShootingIncreaseBy = 1; v.enemyBarrelDistToPlayerBeforeShootingMax = 25;
			v.startSpawningMissileAfterDist = 200; v.delayMissileSpawn = 12; v.delayMissileSpawnDecreaseBy = 0.2f; v.delayMissileSpawnMin = 5;
			v.delayMissileShow = 3; v.delayMissileShowDecreaseBy = 0.05f; v.delayMissileShowMin = 1.5f;
			// First roofs a quarter up the view; clouds high in the sky.
			v.groundInitYViewPort = 0.25f;
			v.cloudSpeedMin = 0.5f; v.cloudSpeedMax = 1.5f; v.cloudYMin = 13; v.cloudYMax = 19;
			v.layerMaskGround = ground;
			v.wayPointGameObject = P("WayPoint");
			v.wayPointGameObject.AddComponent<TG_WayPoint>();

			// Coins, coin layouts (child positions are where coins go), power-up, building inside bits.
			v.coinPrefab = Spr("Coin", 0.8f, 0.8f);
			Box(v.coinPrefab, Vector3.one, Vector3.zero, true, "Coin");
			v.coinPrefab.AddComponent<TG_Coin>();
			v.coinPrefab.AddComponent<Rotate>();
			v.coinLayoutPrefabs = new List<GameObject>();
			for (int i = 0; i < 3; i++)
			{
				GameObject layout = P("CoinLayout" + i);
				for (int k = -3; k <= 3; k++)
					Go("Coin", layout.transform).transform.localPosition = new Vector3(k * 1.2f, i == 0 ? 0 : i == 1 ? 2 - Mathf.Abs(k) * 0.6f : (k & 1) * 1.2f, 0);
				v.coinLayoutPrefabs.Add(layout);
			}
			v.powerupPrefab = Spr("PowerUp", 1.2f, 1.2f);
			Box(v.powerupPrefab, Vector3.one * 1.5f, Vector3.zero, true, "PowerUp");
			v.lampPlayerPrefab = Spr("LampPlayer", 1, 0.5f);
			v.lampWallPrefab = Spr("LampWall", 0.5f, 0.5f);
			v.glassPrefab = P("Glass");
			v.glassPrefab.AddComponent<MeshRenderer>();

			// Effects: pooled by name, played where something happens.
			v.particlePuff = Fx("PuffFx", 1, prefabs);
			v.particleBoom = Fx("BoomFx", 1, prefabs);
			v.particleCrash = Fx("CrashFx", 1, prefabs);
			v.particlePow = L(Fx("PowFx0", 0.5f, prefabs), Fx("PowFx1", 0.5f, prefabs));

			// Parallax layers ride with the camera and scroll against the leader's speed.
			v.allBackgrounds = Go("AllBackgrounds", cam.transform);
			GameObject sky = Spr("Sky", 10, 10);
			sky.transform.SetParent(v.allBackgrounds.transform, false);
			sky.transform.localPosition = new Vector3(0, 0, 100);
			sky.AddComponent<TG_BackgroundResizer>();
			GameObject haze = Go("Haze", v.allBackgrounds.transform);
			haze.AddComponent<MeshRenderer>().meshSize = new Vector3(10, 0, 10);
			haze.AddComponent<TG_FillScreen>();
			v.CloudParent = Layer<TG_CreateClouds>("CloudParent", v.allBackgrounds, new Vector3(0, 0, 90), 4, 0.02f);
			v.Background2Parent = Layer<TG_CreateBackground2>("Background2Parent", v.allBackgrounds, new Vector3(-halfW, -4, 80), 5, 0.1f);
			v.Background1Parent = Layer<TG_CreateBackground1>("Background1Parent", v.allBackgrounds, new Vector3(-halfW, -6, 70), 6, 0.2f);
			v.Background0Parent = Layer<TG_CreateBackground0>("Background0Parent", v.allBackgrounds, new Vector3(-halfW, -7, 60), 8, 0.35f);
			// The foreground stands in the world in front of the heroes and scrolls faster than it.
			v.ForegroundParent = Layer<TG_CreateForeground>("ForegroundParent", null, new Vector3(-halfW, -5, -6), 10, 0.5f);

			v.ObjectParent = Go("ObjectParent");
			v.GroundParent = Go("GroundParent");
			TG_CreateGrounds grounds = v.GroundParent.AddComponent<TG_CreateGrounds>();
			v.GroundParent.AddComponent<TG_BuildingCreator>();
			v.GroundParent.AddComponent<TG_BuildingTopCreator>();
			v.GroundParent.AddComponent<TG_ObstacleCreator>();
			v.GroundParent.AddComponent<TG_Updater>();
			grounds.enemyPrefab = Enemy();

			TG_MissileManager missiles = Add<TG_MissileManager>("MissileManager");
			missiles.prefabMissile = Body(Spr("Missile", 2, 0.6f), false);
			Box(missiles.prefabMissile, new Vector3(2, 0.6f, 1), Vector3.zero, false, "Missile");
			missiles.prefabMissile.AddComponent<TG_Missile>();
			missiles.prefabSign = Spr("MissileSign", 1, 1);
			missiles.prefabSign.AddComponent<Animator>();
			missiles.prefabSign.AddComponent<TG_MissileSign>();

			TG_ObstacleManager obstacles = Add<TG_ObstacleManager>("ObstacleManager");
			obstacles.maxTotal = 3;
			obstacles.prefabs = theme.obstaclePrefabs;
			obstacles.prefabsAir = L(Obstacle("Balloon", 1.5f, 1.5f, false));

			Add<TG_PlayerManager>("PlayerManager");
			foreach (TG_Costume c in TG_CostumeManager.instance.allCostumes)
				c.costumePrefab = Hero(c.id, theme, ground);
			return v;
		}

		static List<GameObject> L(params GameObject[] items) { return new List<GameObject>(items); }

		// A prefab (under the inactive root).
		static GameObject P(string name) { return Go(name, prefabs); }

		// A sprite prefab w x h world units, standing at local height y.
		static GameObject Spr(string name, float w, float h, float y = 0)
		{
			GameObject go = P(name);
			go.AddComponent<SpriteRenderer>().sprite = Sprite(name, w, h);
			go.transform.localPosition = new Vector3(0, y, 0);
			return go;
		}

		static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false, string tag = null)
		{
			BoxCollider b = go.AddComponent<BoxCollider>();
			b.size = size; b.center = center; b.isTrigger = trigger;
			if (tag != null) go.tag = tag;
			return b;
		}

		static GameObject Body(GameObject go, bool gravity = true)
		{
			Rigidbody rb = go.AddComponent<Rigidbody>();
			rb.useGravity = gravity;
			rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
			return go;
		}

		// A particle effect that hands itself back to the pool after its lifetime.
		static GameObject Fx(string name, float life, Transform parent, bool active = true)
		{
			GameObject go = Go(name, parent, false, active);
			go.AddComponent<ParticleSystem>();
			if (life > 0) go.AddComponent<TG_DestroyAfterSecond>().lifetime = life;
			return go;
		}

		static GameObject Layer<T>(string name, GameObject parent, Vector3 local, int count, float speed) where T : TG_CreateAnotherOnTheEnd
		{
			GameObject go = Go(name, parent != null ? parent.transform : null);
			go.transform.localPosition = local;
			T layer = go.AddComponent<T>();
			layer.minCount = count;
			layer.speed = speed;
			return go;
		}

		static GameObject Cloud(string name, float w, float h)
		{
			GameObject go = Spr(name, w, h);
			go.AddComponent<TG_Cloud>();
			return go;
		}

		// One building part set: flat 1x1 tiles (a quad mesh) the creators scale and place. Roof and
		// floor carry the ground collider: 0.2 thick under the top, 2 deep, once scaled (x, 2, 1); thin, as
		// the same roof tile is the inside building's ceiling (colliders ignore rotation).
		static TG_BuildingParts Parts(int i)
		{
			TG_BuildingParts p = P("BuildingParts" + i).AddComponent<TG_BuildingParts>();
			p.floor = Tile("Floor" + i, true);
			p.roof = Tile("Roof" + i, true);
			p.frontMid = Tile("FrontMid" + i); p.frontLeft = Tile("FrontLeft" + i); p.frontTop = Tile("FrontTop" + i);
			p.sideLeft = Tile("SideLeft" + i); p.sideRight = Tile("SideRight" + i);
			p.sideTopLeft = Tile("SideTopLeft" + i); p.sideTopRight = Tile("SideTopRight" + i);
			p.insideWalls = L(Tile("InsideWallA" + i, false, 4), Tile("InsideWallB" + i, false, 4));
			return p;
		}

		static GameObject Tile(string name, bool solid = false, float size = 1)
		{
			GameObject go = P(name);
			go.AddComponent<MeshRenderer>().meshSize = new Vector3(size, size, 0);
			AutoTileTexture tile = go.AddComponent<AutoTileTexture>();
			tile.scaleX = tile.scaleY = 1;
			if (solid)
			{
				go.layer = GroundLayer;
				Box(go, new Vector3(1, 0.1f, 2), new Vector3(0, -0.05f, 0), false, "Ground");
			}
			return go;
		}

		// An obstacle: a body that settles on the roof, knocked away when a hero runs into it.
		static GameObject Obstacle(string name, float w, float h, bool gravity)
		{
			GameObject go = Body(P(name), gravity);
			Box(go, new Vector3(w, h, 1), Vector3.zero, false, "Obstacle");
			Go("Sprite", go.transform).AddComponent<SpriteRenderer>().sprite = Sprite(name, w, h);
			TG_ObstacleController oc = go.AddComponent<TG_ObstacleController>();
			oc.fxHitPrefab = Fx(name + "HitFx", 0, prefabs);
			oc.fxHitPos = Go("FxHitPos", go.transform).transform;
			oc.blobProjector = Go("Shadow", go.transform);
			return go;
		}

		// An enemy that stands on a roof and throws barrels at the leader.
		static GameObject Enemy()
		{
			GameObject barrel = Body(Spr("Barrel", 1, 1));
			Box(barrel, Vector3.one, Vector3.zero, false, "Barrel");
			barrel.AddComponent<TG_BarrelRigidBody>();
			GameObject go = Body(Spr("Enemy", 1, 2));
			Box(go, new Vector3(1, 2, 1), Vector3.zero, false, "Enemy");
			go.AddComponent<TG_EnemyController>().barrelPrefab = barrel;
			return go;
		}

		// A hero for costume id: body, attack animation event, leader trigger, front check, ground
		// detector, shadow, trails and vehicles; the costume's own effects by id.
		static GameObject Hero(string id, TG_Theme theme, LayerMask ground)
		{
			GameObject h = Body(P("Hero_" + id));
			h.tag = "Player";
			h.transform.localPosition = new Vector3(0, 5, 0);
			Box(h, new Vector3(0.7f, 1.6f, 1), Vector3.zero);
			h.AddComponent<AudioSource>();
			h.AddComponent<TG_PosXLimiter>();
			h.AddComponent<TG_SpriteFlickers>();
			TG_CharacterController cc = h.AddComponent<TG_CharacterController>();
			cc.theme = theme;
			cc.hSpeed = 8; cc.hSpeedMax = 14; cc.hAccelerateSpeed = 0.15f;
			cc.vSpeed = 7.5f; cc.planeVSpeed = 8;
			cc.groundDetectRadius = 0.15f; cc.groundMask = ground;

			GameObject model = Go("Model", h.transform);
			SpriteRenderer body = model.AddComponent<SpriteRenderer>();
			body.sprite = Sprite("hero_" + id, 1, 1.6f);
			cc.animator = model.AddComponent<Animator>();
			cc.animator.AddEvent("attack", "Punch", 0.1f);
			model.AddComponent<TG_AnimationEvent>();
			cc.triggerCollider = Box(Go("TriggerCollider", model.transform), new Vector3(4, 2.4f, 2), new Vector3(1.5f, 0.5f, 0), true).gameObject;
			cc.triggerCollider.AddComponent<TG_TriggerCollider>();
			Box(Go("FrontCheck", model.transform), new Vector3(0.2f, 0.8f, 1), new Vector3(0.45f, 0.3f, 0), true).gameObject.AddComponent<TG_CheckFrontBlocked>();
			cc.groundDetector = Go("GroundDetector", h.transform);
			cc.groundDetector.tag = "GroundDetector";
			cc.groundDetector.transform.localPosition = new Vector3(0, -0.8f, 0);

			cc.balloonChatGameObject = Go("BalloonChat", h.transform, true, false);
			cc.balloonChatGameObject.transform.localPosition = new Vector3(0, 2.2f, 0);
			cc.balloonChatText = Text("balloonChatText", cc.balloonChatGameObject.transform);

			TG_BlobProjector blob = Go("Blob", h.transform).AddComponent<TG_BlobProjector>();
			blob.character = h.transform;
			blob.groundLayer = ground;
			cc.blobProjector = blob;

			cc.particleTrailIndividual = Fx("TrailRun", 0, h.transform);
			cc.particleTrailBike = Fx("TrailBike", 0, h.transform, false);
			cc.particleTrailPlane = Go("TrailPlane", h.transform, false, false);
			TG_ParticlePlane pp = cc.particleTrailPlane.AddComponent<TG_ParticlePlane>();
			pp.fire = Fx("Fire", 0, pp.transform).GetComponent<ParticleSystem>();
			pp.smoke = Fx("Smoke", 0, pp.transform).GetComponent<ParticleSystem>();
			cc.bike = Vehicle("Bike", h.transform, 2, 1).AddComponent<Animator>();
			cc.plane = Vehicle("Plane", h.transform, 3, 1.5f).AddComponent<Animator>();
			// The drone slides down from the top of the view to its holder above the hero.
			GameObject holder = Go("DroneHolder", h.transform);
			holder.transform.localPosition = new Vector3(0, 2.2f, 0);
			cc.drone = Vehicle("Drone", holder.transform, 1.5f, 0.5f).AddComponent<TG_Drone>();

			if (id == "c1")
			{
				TG_FireTrail fire = Go("FireTrail", h.transform).AddComponent<TG_FireTrail>();
				fire.charControl = cc;
				fire.particleFireTrail = fire.gameObject.AddComponent<ParticleSystem>();
				TG_GhostTrail ghost = Go("GhostTrail", h.transform).AddComponent<TG_GhostTrail>();
				ghost.spriteRenderer = body;
				ghost.rootTransform = h.transform;
			}
			else if (id == "c2")
			{
				TG_HulkCrack crack = Go("HulkCrack", h.transform).AddComponent<TG_HulkCrack>();
				crack.charControl = cc;
				crack.legPosition = cc.groundDetector.transform;
				crack.interval = 0.5f;
				crack.prefabs = L(Spr("Crack", 1.5f, 0.3f));
				TG_FXThingThrowed bits = Go("ThingThrowed", cc.groundDetector.transform).AddComponent<TG_FXThingThrowed>();
				GameObject rubble = Spr("Rubble", 0.3f, 0.3f);
				rubble.AddComponent<Rigidbody>();
				bits.prefabs = L(rubble);
				bits.velMin = new Vector3(-4, 3, 0); bits.velMax = new Vector3(-1, 6, 0);
				bits.angVelMin = new Vector3(0, 0, -5); bits.angVelMax = new Vector3(0, 0, 5);
				bits.minDelay = 0.5f; bits.maxDelay = 1; bits.burstNumber = 2;
			}
			else if (id == "c3")
			{
				TG_BugsTrail bugs = Go("BugsTrail", h.transform).AddComponent<TG_BugsTrail>();
				bugs.bat = Spr("Bat", 0.4f, 0.3f);
				bugs.bat.AddComponent<TG_Bat>();
			}
			return h;
		}

		static GameObject Vehicle(string name, Transform parent, float w, float h)
		{
			GameObject go = Go(name, parent, false, false);
			go.AddComponent<SpriteRenderer>().sprite = Sprite(name, w, h);
			return go;
		}
	}
}
