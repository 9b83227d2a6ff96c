/*
 * Plays runs of a freshly started game through console commands. Each situation is forced by
 * setting manager fields or by putting prefab copies in front of the leader, and the results are
 * read from the "look" text and the managers. StartRun gives every test the same start: tutorial
 * off, first tap, leader grounded. Random is seeded just before a spawn so the game's own draw
 * gives a known result, and Play taps like a player to keep a run going for a set time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	// A run: jump, coins, enemies and new heroes, hits, power-ups, costume effects.
	public class RunTests : GameTest
	{
		/// <summary>
		/// These are read on each access rather than stored, because after a knockout the next hero
		/// becomes mainCharControl.
		/// </summary>
		static TG_PlayerManager Players => TG_PlayerManager.instance;
		static TG_CharacterController Leader => Players.mainCharControl;

		// A plain run (tutorial off through the settings), from its first tap until the leader has landed.
		string StartRun()
		{
			// The first wait lets the menu appear, and the last lets the leader come down onto the
			// roof after the tap starts the run.
			Run("wait 3", "click settingButton", "click tutorialOn", "click back", "tap", "wait 1.6");
			Assert.True(Leader.grounded);
			return Run("look");
		}

		/// <summary>
		/// Clears the lock and also adds the costume to unlockedCostumes; the new-hero test shows
		/// this list caps how many heroes can join.
		/// </summary>
		static void Unlock(params string[] ids)
		{
			foreach (string id in ids)
			{
				TG_Costume c = TG_CostumeManager.instance.FindCostumeWithID(id);
				c.isLocked = false;
				TG_CostumeManager.instance.unlockedCostumes.Add(c);
			}
		}

		// A prefab's copy put where the leader will run into it.
		static GameObject PutAhead(GameObject prefab, float ahead, float up)
		{
			GameObject go = Object.Instantiate(prefab);
			// Instantiate gives the copy a (Clone) suffix, so the prefab's name is set back for
			// the look output to list it by that name.
			go.name = prefab.name;
			go.transform.position = Leader.transform.position + new Vector3(ahead, up, 0);
			return go;
		}

		static TG_EnemyController EnemyAhead()
		{
			TG_EnemyController e = PutAhead(TG_StaticVars.instance.GroundParent.GetComponent<TG_CreateGrounds>().enemyPrefab, 5, 0.5f).GetComponent<TG_EnemyController>();
			e.Reset(false);
			return e;
		}

		// The kill that reaches the target for the next hero.
		static void LastKillBeforeNewHero()
		{
			TG_Statistic s = TG_Statistic.instance;
			// One short of the target, so killing the enemy put ahead reaches it.
			s.enemyKilledCountToGetNewHero = s.enemyNeededToBeKilledToGetNewHero - 1;
			EnemyAhead();
		}

		// A power-up picked up ahead; the seed is chosen so the game's draw gives the wanted kind (0 bike, 1 drone, 2 plane).
		string PickUpPowerUp(int kind)
		{
			int seed = 0;
			// Tries seeds 1, 2, 3 and so on until Range(0, 3), which gives 0, 1 or 2, returns the
			// wanted kind. The seed is then set again so the game's draw on pickup repeats that
			// result.
			do Random.InitState(++seed); while (Random.Range(0, 3) != kind);
			Random.InitState(seed);
			PutAhead(TG_StaticVars.instance.powerupPrefab, 1.5f, 0.8f);
			return Run("wait 0.1", "look");
		}

		// Plays on as a player would: a tap when a gap or an obstacle is just ahead of the leader.
		void Play(float seconds)
		{
			// Each step either taps or waits 0.05 s, so Play(6) makes 120 steps.
			for (int i = 0; i < seconds * 20; i++)
			{
				TG_CharacterController c = Leader;
				// The probe is 2.5 ahead and 0.3 up; if a 200-unit linecast straight down hits no
				// ground, a gap is coming.
				Vector3 p = c.transform.position + new Vector3(2.5f, 0.3f, 0);
				bool gap = !Physics.Linecast(p, p + Vector3.down * 200, TG_StaticVars.instance.layerMaskGround);
				// An obstacle that can still hit, lying from 1.5 behind to 1 ahead of the probe
				// and within 2 in height, counts as a block.
				bool block = Object.FindObjectsOfType<TG_ObstacleController>().Any(o => o.canHit && o.transform.position.x - p.x > -1.5f
					&& o.transform.position.x - p.x < 1 && Mathf.Abs(o.transform.position.y - c.transform.position.y) < 2);
				// Taps only when the leader is alive and grounded, so Play never makes a double
				// jump.
				Run(!c.dead && c.grounded && (gap || block) ? "tap" : "wait 0.05");
			}
		}

		/// <summary>
		/// Returns the rest of the first trimmed line that starts with key, trimmed, or an empty
		/// string if there is none; "coinValue: 12" gives "12".
		/// </summary>
		static string Line(string look, string key) { return look.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(key))?.Substring(key.Length).Trim() ?? ""; }
		static string Sounds(string look) { return Line(look, "sounds since last look:"); }
		/// <summary>
		/// Keeps the first word of each comma-separated entry, so "Enemy +5.0/+1.3" becomes
		/// "Enemy".
		/// </summary>
		static List<string> InView(string look) { return Line(look, "in view:").Split(", ").Select(n => n.Split(" ")[0]).ToList(); }

		[Fact]
		public void Jump_TapJumpsASecondTapInTheAirDoubleJumpsAThirdDoesNothingAndLandingResets()
		{
			StartRun();
			TG_CharacterController hero = Leader;
			int jumps = TG_Statistic.instance.jumpTimesCurrent;
			string look = Run("tap", "wait 0.1", "look");
			Assert.Equal("jump", Sounds(look));
			Assert.Contains("heroes: Hero_c0 leads, in the air", look);
			Assert.Equal("jumpDouble", Sounds(Run("wait 0.3", "tap", "look")));
			Assert.True(hero.rigidBody.velocity.y > 7);
			Run("wait 0.3");
			float vy = hero.rigidBody.velocity.y;
			// A third tap in the air plays no sound and gives no lift: vertical speed keeps
			// dropping, and only two jumps are counted.
			Assert.Equal("", Sounds(Run("tap", "look")));
			Assert.True(hero.rigidBody.velocity.y < vy);
			Assert.Equal(jumps + 2, TG_Statistic.instance.jumpTimesCurrent);
			Run("wait 1.5");
			Assert.True(hero.grounded);
			// Landing resets the jumps, so the next tap is a plain jump again.
			Assert.Equal("jump", Sounds(Run("tap", "look")));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Jump_FollowersJumpWhereTheLeaderJumped()
		{
			Unlock("c1");
			StartRun();
			Players.PickRandomCostume();
			TG_StaticVars.instance.CreateNewHero();
			Run("wait 2");
			TG_CharacterController follower = Players.allPlayers[1].GetComponent<TG_CharacterController>();
			Assert.Contains("Hero_c1 follows", Run("look"));
			Run("tap");
			// jumpPosX holds the x of each leader jump; once the follower has passed the same
			// spots, its list must equal the leader's.
			List<float> leaderJumps = new List<float>(Leader.jumpPosX);
			Run("wait 0.3", "tap");
			leaderJumps.Add(Leader.jumpPosX.Last());
			Run("wait 1");
			Assert.Equal(leaderJumps, follower.jumpPosX);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Coins_RunningThroughALayoutAddsToTheHudAndTheWallet()
		{
			StartRun();
			int wallet = TG_Statistic.instance.coinWallet;
			Play(6);
			int coins = TG_Statistic.instance.coinCurrent;
			Assert.True(coins > 0);
			// Coins collected in the run go into the wallet at once and are shown on the HUD.
			Assert.Equal(wallet + coins, TG_Statistic.instance.coinWallet);
			Assert.Equal(coins.ToString(), Line(Run("look"), "coinValue:"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Enemy_InReachIsPunchedAwayAndCountedAndAtTheTargetANewHeroJoinsUpToTheCap()
		{
			Unlock("c1");
			string look = StartRun();
			Assert.Contains("enemyValue: 0/5", look);
			Assert.Matches(@"roof: ends \+\d+\.\d ahead", look);
			TG_EnemyController enemy = EnemyAhead();
			Assert.Contains("Enemy +5.0/+1.3", Run("look")); // ahead of the leader's feet, and up
			look = Run("wait 0.5", "look");
			Assert.Contains("punch", Sounds(look));
			Assert.Contains("enemyValue: 1/5", look);
			Assert.False(enemy.canHit);
			// A punched enemy stops hitting and is thrown upward, well above the leader.
			Assert.True(enemy.transform.position.y > Leader.transform.position.y + 2);
			LastKillBeforeNewHero();
			Assert.Contains("newHeroText: A NEW HERO JOINS!", Run("wait 0.5", "look"));
			look = Run("wait 1", "look");
			Assert.Equal(2, Players.allPlayers.Count);
			Assert.Contains("Hero_c1 follows", look);
			// With only c1 unlocked, the second hero fills the line, so the kill counter is hidden
			// and the maxed text is shown.
			Assert.Contains("heroesMaxedText: HEROES MAXED", look);
			Assert.DoesNotContain("enemyValue", look);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NewHero_TheLineIsCappedByTheUnlockedCostumesAndByMaxHeroes()
		{
			StartRun();
			LastKillBeforeNewHero();
			// With no other costume unlocked, the kill is counted but no hero joins.
			Run("wait 0.5");
			Assert.Equal(1, TG_Statistic.instance.enemyKilledCurrent);
			Assert.Single(Players.allPlayers);
			Unlock("c1", "c2");
			Players.maxHeroes = 2;
			LastKillBeforeNewHero();
			Run("wait 0.5");
			Assert.Equal(2, Players.allPlayers.Count);
			LastKillBeforeNewHero();
			Run("wait 0.5");
			// At maxHeroes the third kill is counted too, yet the line stays at two.
			Assert.Equal(3, TG_Statistic.instance.enemyKilledCurrent);
			Assert.Equal(2, Players.allPlayers.Count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Missile_IsAnnouncedByItsSignAndKnocksTheLeaderOutSoTheNextHeroLeads()
		{
			Unlock("c1");
			StartRun();
			TG_StaticVars v = TG_StaticVars.instance;
			// These settings start missiles at once, so after half a second the sign is in view
			// but not yet the missile.
			v.startSpawningMissileAfterDist = 0; v.delayMissileSpawn = 0.2f; v.delayMissileShow = 1;
			Players.PickRandomCostume();
			v.CreateNewHero();
			List<string> seen = InView(Run("wait 0.5", "look"));
			Assert.Contains("MissileSign", seen);
			Assert.DoesNotContain("Missile", seen);
			TG_CharacterController first = Leader;
			// Allows up to 40 steps of 0.05 s, two seconds, for the missile to arrive.
			for (int i = 0; i < 40 && !first.dead; i++) Run("wait 0.05");
			string look = Run("look");
			Assert.True(first.dead);
			Assert.Equal("missile, die, hitObstacle", Sounds(look));
			Assert.Contains("heroes: Hero_c1 leads", look);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void Obstacle_HittingAFollowerOnlyMakesItBlinkAndABarrelKnocksTheLeaderOut()
		{
			Unlock("c1");
			StartRun();
			Players.PickRandomCostume();
			TG_StaticVars.instance.CreateNewHero();
			Run("wait 2.2");
			TG_CharacterController leader = Leader, follower = Players.allPlayers[1].GetComponent<TG_CharacterController>();
			GameObject crate = Object.Instantiate(TG_ObstacleManager.instance.prefabs[0]);
			// A crate put just ahead of the follower hits it: the follower blinks and stays, and
			// the leader is neither replaced nor made invincible.
			crate.transform.position = follower.transform.position + new Vector3(0.4f, 0.3f, 0);
			string look = Run("wait 0.1", "look");
			Assert.Equal("hitObstacle", Sounds(look));
			Assert.Contains("Hero_c1 follows, blinks", look);
			Assert.False(follower.dead);
			Assert.Same(leader, Leader);
			Assert.False(leader.invincible);
			Assert.Equal(2, Players.allPlayers.Count);
			// The barrel an enemy ahead throws at once knocks the jumping leader out; the follower leads.
			Run("tap");
			EnemyAhead();
			look = Run("wait 1", "look");
			Assert.StartsWith("jump, die, hitObstacle", Sounds(look));
			Assert.True(leader.dead);
			Assert.False(Object.FindObjectsOfType<TG_BarrelRigidBody>().Single().canHit);
			Assert.Contains("heroes: Hero_c1 leads", look);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PowerUp_PausesOnItsPanelAndItsButtonGivesThePlaneWithTheFuelBarLaidCoinsAndHalfRateFuel()
		{
			Unlock("c1");
			StartRun();
			int coinsBefore = Object.FindObjectsOfType<TG_Coin>().Length;
			string look = PickUpPowerUp(2);
			// Picking up the power-up stops time on its panel until its button is pressed.
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("powerUpName: PLANE!", look);
			Assert.Equal("powerUp", Sounds(look));
			look = Run("click powerUpButton", "wait 1", "look");
			Assert.Equal(1, Time.timeScale);
			Assert.Contains("heroes: Hero_c0 leads, in the air, plane", look);
			Assert.Contains("fuel: 95%", look);
			// The plane lays more than fifty new coins.
			Assert.True(Object.FindObjectsOfType<TG_Coin>().Length > coinsBefore + 50);
			// The fuel drains at half rate and each flap uses half a second.
			Run("wait 1");
			// After another second the counter reads about 1 and the slider 0.9, and a tap then
			// adds half a second to the counter.
			Assert.InRange(Players.powerUpTimeCounter, 0.99f, 1.01f);
			Assert.InRange(TG_StaticVars.instance.inGameMenuBar.sliderFuel.value, 0.899f, 0.901f);
			float before = Players.powerUpTimeCounter;
			Run("tap");
			Assert.InRange(Players.powerUpTimeCounter - before, 0.5f, 0.52f);
			// A hero joining in flight comes in 1.5 units behind the last of the line.
			Players.PickRandomCostume();
			TG_StaticVars.instance.CreateNewHero();
			// In flight a joining hero is put exactly 1.5 units behind the leader, the last of a
			// one-hero line.
			Assert.Equal(Leader.transform.position - new Vector3(1.5f, 0, 0), Players.allPlayers[1].transform.position);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void PowerUp_EndMakesTheHeroesBlinkExceptAfterTheDrone()
		{
			Unlock("c1");
			StartRun();
			Players.PickRandomCostume();
			TG_StaticVars.instance.CreateNewHero();
			PickUpPowerUp(1);
			Assert.Contains("drone", Line(Run("click powerUpButton", "wait 0.1", "look"), "heroes:"));
			// Set just short of where the drone ends, so the next 0.1-second wait ends it.
			Players.powerUpTimeCounter = 19.95f;
			string look = Run("wait 0.1", "look");
			Assert.False(Players.powerUpOn);
			Assert.DoesNotContain("blinks", look);
			PickUpPowerUp(0);
			Assert.Contains("bike", Line(Run("click powerUpButton", "wait 0.1", "look"), "heroes:"));
			Players.powerUpTimeCounter = 9.95f;
			look = Run("wait 0.1", "look");
			Assert.False(Players.powerUpOn);
			Assert.Equal(2, Players.allPlayers.Count);
			// After the bike, every hero in the line blinks.
			Assert.All(Line(look, "heroes:").Split(" | "), h => Assert.EndsWith(", blinks", h));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void CostumeEffects_TrailsCracksThrownBitsAndShadowRunWithTheirHeroes()
		{
			foreach (var (id, effects) in new[] { ("c1", "FireTrail ShadowTrail"), ("c2", "Crack Rubble"), ("c3", "Bat") })
			{
				// Each costume starts the game again on its own data folder inside this test's
				// folder.
				GameConsole.Start(Path.Combine(dataPath, id));
				TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithID(id);
				Unlock(id);
				TG_CostumeManager.instance.selectedCostume = costume;
				StartRun();
				List<string> seen = InView(Run("wait 1", "look"));
				Assert.Contains("Hero_" + id, seen);
				foreach (string fx in effects.Split(' ')) Assert.Contains(fx, seen);
				// The shadow projector keeps the leader's x.
				Assert.Equal(Leader.transform.position.x, Leader.blobProjector.transform.position.x);
				Assert.Empty(Host.Errors);
			}
		}

		[Fact]
		public void CostumeEffects_TheDroneSlidesInAndThePlaneSmokesOnTheRoofs()
		{
			StartRun();
			PickUpPowerUp(1);
			Run("click powerUpButton");
			// Just over a second gives the drone time to slide into its place on the hero.
			Play(1.05f);
			Assert.Equal(Vector3.zero, Leader.drone.transform.localPosition);
			Assert.Contains("Drone", InView(Run("look")));
			Players.powerUpTimeCounter = 19.95f;
			Play(1.1f);
			Assert.False(Leader.drone.gameObject.activeSelf);
			// Keeps playing in short steps, at most 20, until the leader is on a roof again; that
			// height is kept for the plane.
			for (int i = 0; i < 20 && !Leader.grounded; i++) Play(0.05f);
			float roofY = Leader.transform.position.y;
			PickUpPowerUp(2);
			// No fire is in view just after the plane starts.
			Assert.DoesNotContain("Fire", InView(Run("click powerUpButton", "wait 0.1", "look")));
			Leader.transform.position = new Vector3(Leader.transform.position.x, roofY, 0);   // the plane back on the roof, as after its flight
			Leader.rigidBody.velocity = Vector3.zero;
			List<string> seen = InView(Run("wait 0.1", "look"));
			Assert.Contains("Plane", seen);
			Assert.Contains("Fire", seen);
			Assert.Contains("Smoke", seen);
			Assert.Empty(Host.Errors);
		}
	}
}
