using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The rules the game rests on, run through the game's own classes (the kept managers of Boot, the
	// InGame scene, or the few objects a rule needs).
	public class RulesTests : GameTest
	{
		// A component whose Awake runs once setup has filled its inspector fields, as in a scene.
		static T Make<T>(Action<T> setup) where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			T c = go.AddComponent<T>();
			setup(c);
			go.SetActive(true);
			return c;
		}

		static TG_Challenge Challenge(string id, TG_Challenge.Statistic stat = TG_Challenge.Statistic.Coins, int next = 10)
		{
			TG_Challenge c = new GameObject(id).AddComponent<TG_Challenge>();
			c.id = id; c.statistic = stat; c.nextCounter = next;
			return c;
		}

		[Fact]
		public void GatchaDrawPicksByCumulativeWeightRangesAndFallsBackUniformlyPastThem()
		{
			var costumes = new List<TG_Costume>();
			foreach (int w in new[] { 2, 0, 1 })
			{
				TG_Costume c = new GameObject("w" + w).AddComponent<TG_Costume>();
				c.id = "w" + w; c.chance = w;
				costumes.Add(c);
			}
			TG_CostumeManager m = Make<TG_CostumeManager>(x => { x.allCostumes = costumes; x.gathacableCostumes = costumes; });
			// Ranges laid end to end: [0,2), [2,2) (empty: weight 0), [2,3).
			Assert.Equal(new[] { 0, 2, 2, 2, 2, 3 }, new[] { costumes[0].chanceMin, costumes[0].chanceMax, costumes[1].chanceMin, costumes[1].chanceMax, costumes[2].chanceMin, costumes[2].chanceMax });

			var rolls = new HashSet<int>();
			for (int seed = 0; seed < 60; seed++)
			{
				// The roll is drawn from 0 to the summed weights inclusive; the one past the last
				// range (3) picks any gatchable costume uniformly with the next draw.
				UnityEngine.Random.InitState(seed);
				int roll = UnityEngine.Random.Range(0, 4), uniform = UnityEngine.Random.Range(0, 3);
				rolls.Add(roll);
				UnityEngine.Random.InitState(seed);
				TG_Costume drawn = m.GetRandomGatchaCostume();
				Assert.Same(roll < 2 ? costumes[0] : roll < 3 ? costumes[2] : costumes[uniform], drawn);
			}
			Assert.Equal(4, rolls.Count);
		}

		[Fact]
		public void GiftAndSkipTimersLoseTheTimeAwayAndStopAtZero()
		{
			TG_GameData data = TG_DataFunction.instance.gameData;
			// Away 20 min 30 s (the fields' differences may be negative and still sum up).
			data.lastDate = DateTime.Now.AddSeconds(-1230);
			data.giftTime = 5000; data.skipTime = 600;
			TG_DataFunction.instance.CalculateGiftTime();
			Assert.InRange(data.giftTime, 3768f, 3770f);
			Assert.Equal(0f, data.skipTime);

			data.giftTime = 1000; data.skipTime = 2000;
			TG_DataFunction.instance.CalculateGiftTime();
			Assert.Equal(0f, data.giftTime);
			Assert.InRange(data.skipTime, 768f, 770f);
		}

		[Fact]
		public void DifficultyStepsOncePerFramePastEachMultipleAndClampsTheRanges()
		{
			Run("wait 1");
			TG_StaticVars v = TG_StaticVars.instance;
			TG_Statistic s = TG_Statistic.instance;
			s.enabled = false; // holds distanceCurrent as set here (before a run it would reset it to 0)
			v.difficulty = 1; v.increaseDifficultyEvery = 100;
			// Gap: max capped at 52, then min lowered to keep 20 wide.
			v.groundGapRangeMin = 40; v.groundGapRangeMax = 50; v.diffGroundGapIncreaseBy = 5; v.diffGroundGapMax = 52; v.diffGroundGapRangeMax = 20;
			// Height: max capped at 2.5, min lowered to keep 3 wide, floored at 0.
			v.groundHeightDiffMin = 0; v.groundHeightDiffMax = 2; v.diffHeightDiffIncreaseBy = 1; v.diffHeightDiffMax = 2.5f; v.diffHeightDiffRangeMax = 3;
			// Building length: min floored at 55, max pushed up to keep 10 wide.
			v.groundDistanceMin = 60; v.groundDistanceMax = 65; v.diffGroundDistDecreaseBy = 10; v.diffGroundDistMin = 55; v.diffGroundDistRangeMax = 10;
			// Inside building every: both move down, no clamp.
			v.insideBuildingAppearsEveryMin = 20; v.insideBuildingAppearsEveryMax = 30; v.diffInsideBuildingAppearsDecreaseBy = 1; v.diffInsideBuildingAppearsMin = 4; v.diffInsideBuildingAppearsRangeMax = 3;
			// Enemy and missile timings, each one step from its bound.
			v.delayEnemySkySpawn = 3.25f; v.delayEnemySkySpawnDecreaseBy = 0.5f; v.delayEnemySkySpawnMin = 3;
			v.delayEnemySkyBeforeShoot = 1.05f; v.delayEnemySkyBeforeShootDecreaseBy = 0.1f; v.delayEnemySkyBeforeShootMin = 1;
			v.totalSpawnEnemyBarrel = 4.95f; v.totalSpawnEnemyBarrelIncreaseBy = 0.1f; v.totalSpawnEnemyBarrelMax = 5;
			v.enemyBarrelDistToPlayerBeforeShooting = 49.5f; v.enemyBarrelDistToPlayerBeforeShootingIncreaseBy = 1; v.enemyBarrelDistToPlayerBeforeShootingMax = 50;
			v.delayMissileSpawn = 3.05f; v.delayMissileSpawnDecreaseBy = 0.1f; v.delayMissileSpawnMin = 3;
			v.delayMissileShow = 1.005f; v.delayMissileShowDecreaseBy = 0.01f; v.delayMissileShowMin = 1;

			s.distanceCurrent = 100; // not past 1 * 100
			Host.Step();
			Assert.Equal(1, v.difficulty);
			Assert.Equal(40f, v.groundGapRangeMin);

			s.distanceCurrent = 100.5f;
			Host.Step();
			Assert.Equal(2, v.difficulty);
			Assert.Equal(new[] { 32f, 52f, 0f, 2.5f, 55f, 65f, 19f, 29f }, new[] { v.groundGapRangeMin, v.groundGapRangeMax, v.groundHeightDiffMin, v.groundHeightDiffMax,
				v.groundDistanceMin, v.groundDistanceMax, v.insideBuildingAppearsEveryMin, v.insideBuildingAppearsEveryMax });
			Assert.Equal(new[] { 3f, 1f, 5f, 50f, 3f, 1f }, new[] { v.delayEnemySkySpawn, v.delayEnemySkyBeforeShoot, v.totalSpawnEnemyBarrel,
				v.enemyBarrelDistToPlayerBeforeShooting, v.delayMissileSpawn, v.delayMissileShow });

			Host.Step(); // 100.5 is not past 2 * 100
			Assert.Equal(2, v.difficulty);
			s.distanceCurrent = 1000; // far past: one level a frame
			Host.Step();
			Assert.Equal(3, v.difficulty);
			Host.Step();
			Assert.Equal(4, v.difficulty);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BuildingWidthIsRoundedUpToAnOddCountOfPieces()
		{
			Run("wait 1");
			TG_StaticVars v = TG_StaticVars.instance;
			GameObject ground = v.GroundParent;
			// In a started run the roof spans a random length within the ground distance range; the
			// scene's roof pieces are 1 wide.
			v.gameStarted = true; v.tutorialOn = false;
			foreach (var (length, pieces) in new[] { (3.2f, 5f), (7f, 7f) })
			{
				v.groundDistanceMin = v.groundDistanceMax = length;
				GameObject b = ground.GetComponent<TG_BuildingCreator>().CreateBuilding(0);
				Assert.Equal(pieces, b.GetComponent<TG_BuildingOrganizer>().roof.transform.localScale.x);
			}
			// The inside building's top takes the length it is given.
			GameObject bot = ground.GetComponent<TG_BuildingCreator>().CreateBuilding(0);
			foreach (var (length, pieces) in new[] { (6f, 7f), (2.5f, 3f) })
			{
				GameObject top = ground.GetComponent<TG_BuildingTopCreator>().CreateTopBuilding(TG_ThemeManager.instance.currentTheme, bot, 0, length, 20, Vector3.zero);
				Assert.Equal(pieces, top.transform.GetChild(0).localScale.x);
			}
		}

		[Fact]
		public void PoolerKeepsUpToMaxSizeAndHandsPooledObjectsBackActive()
		{
			Run("wait 1");
			TG_ObjectPooler pool = TG_ObjectPooler.instance;
			pool.maxSize = 2;
			GameObject[] probes = { new GameObject("Probe"), new GameObject("Probe"), new GameObject("Probe") };
			Assert.True(pool.SaveGameObject(probes[0]));
			Assert.True(pool.SaveGameObject(probes[1]));
			Assert.False(probes[1].activeSelf);
			Assert.Same(pool.poolerParent.transform, probes[1].transform.parent);
			Assert.False(pool.SaveGameObject(probes[2])); // beyond maxSize: destroyed
			Host.Step();
			Assert.True(probes[2] == null);

			Assert.Same(probes[0], pool.GetGameObject("Probe"));
			Assert.True(probes[0].activeSelf);
			Assert.Null(probes[0].transform.parent);
			Assert.Same(probes[1], pool.GetGameObject("Probe"));
			Assert.Null(pool.GetGameObject("Probe")); // emptied
			Assert.Null(pool.GetGameObject("Never saved"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ChallengeSlotsTakeFreeChallengesAndRestartCompletedOnesWhenNoneIsLeft()
		{
			var all = new List<TG_Challenge>();
			for (int i = 0; i < 5; i++) all.Add(Challenge("t" + i));
			TG_ChallengeManager m = Make<TG_ChallengeManager>(x => x.allChallenges = all);
			TG_Challenge[] slots = m.currentChallenges;
			Assert.Equal(3, new HashSet<TG_Challenge>(slots).Count);
			Assert.DoesNotContain(null, slots);

			// Of the two not current, one is completed: slot 0 can only take the other.
			var rest = all.FindAll(c => Array.IndexOf(slots, c) < 0);
			rest[0].completed = true;
			TG_Challenge old = slots[0];
			m.GetChallenge(0);
			Assert.Same(rest[1], slots[0]);
			// Now the one slot 0 left is the only free one.
			m.GetChallenge(1);
			Assert.Same(old, slots[1]);

			// None free: the completed ones not current start again from 0.
			TG_Challenge left = all.Find(c => Array.IndexOf(slots, c) < 0 && !c.completed);
			left.completed = true; left.currentCounter = 10;
			rest[0].currentCounter = 10;
			slots[2].completed = true; slots[2].currentCounter = 10;
			TG_Challenge current = slots[2];
			m.GetChallenge(0);
			Assert.True(slots[0] == left || slots[0] == rest[0]);
			Assert.False(left.completed || rest[0].completed);
			Assert.Equal(0, left.currentCounter + rest[0].currentCounter);
			Assert.True(current.completed); // a current one is not restarted
		}

		[Fact]
		public void ChallengeCountsThisRunsStatisticCompletesAtTargetAndKeepsCounterInRange()
		{
			TG_ChallengeManager m = TG_ChallengeManager.instance;
			TG_Statistic s = TG_Statistic.instance;
			s.distanceCurrent = 20.9f; s.coinCurrent = 3; s.enemyKilledCurrent = 4; s.jumpTimesCurrent = 5; s.getPowerUpCurrent = 6;
			var expected = new Dictionary<TG_Challenge.Statistic, int> { { TG_Challenge.Statistic.Distance, 20 }, { TG_Challenge.Statistic.Coins, 3 },
				{ TG_Challenge.Statistic.Enemies, 4 }, { TG_Challenge.Statistic.Jumps, 5 }, { TG_Challenge.Statistic.PowerUps, 6 } };
			foreach (var e in expected)
			{
				TG_Challenge c = m.currentChallenges[0] = Challenge("s", e.Key, 100);
				c.currentCounter = 1;
				Assert.Same(c, m.CheckChallengeCompleted(0));
				Assert.Equal(1 + e.Value, c.currentCounter);
				Assert.False(c.completed);
			}

			// Reaching nextCounter completes it, the counter held at the target.
			TG_Challenge t = m.currentChallenges[1] = Challenge("t", TG_Challenge.Statistic.Coins, 10);
			t.currentCounter = 4;
			m.CheckChallengeCompleted(1);
			Assert.Equal(7, t.currentCounter);
			Assert.False(t.completed);
			m.CheckChallengeCompleted(1);
			Assert.True(t.completed);
			Assert.Equal(10, t.currentCounter);

			// A loaded counter is kept within 0..nextCounter; a completed one sits at nextCounter.
			t.completed = false;
			t.currentCounter = -3; m.ReassignCounter(t); Assert.Equal(0, t.currentCounter);
			t.currentCounter = 42; m.ReassignCounter(t); Assert.Equal(10, t.currentCounter);
			Assert.False(t.completed);
			t.completed = true; t.currentCounter = 2; m.ReassignCounter(t); Assert.Equal(10, t.currentCounter);
		}
	}
}
