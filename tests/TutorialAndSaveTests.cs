/*
 * Checks the tutorial's paused hints in order and a save that survives a restart through
 * TG_SaveLoad. Tests drive the game with Run commands, and Start() restarts it so the file written
 * before is loaded again. WriteSave builds that file directly with BinaryFormatter, which lets
 * tests plant a shifted date, null lists or an unknown challenge id. The tutorial test spots each
 * hint by a zero time scale; the save tests compare values read after the restart with those held
 * before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The tutorial and the save kept across starts, and the load rules they rest on.
	public class TutorialAndSaveTests : GameTest
	{
		/// <summary>
		/// Takes the rest of the balloonChatText line from look, trimmed; when no such line exists
		/// the failed match gives the empty group value.
		/// </summary>
		static string Balloon(string look) { return Regex.Match(look, "balloonChatText: (.*)").Groups[1].Value.Trim(); }

		// Writes the save file in TG_SaveLoad's format; the restart then reads it through TG_SaveLoad.Load.
		static void WriteSave(List<TG_GameData> games)
		{
#pragma warning disable SYSLIB0011
			// The path must be the one Load reads, and the whole list is serialized because the
			// save holds a list of game data.
			using (FileStream f = File.Create(Application.persistentDataPath + "/data.tg")) new BinaryFormatter().Serialize(f, games);
#pragma warning restore SYSLIB0011
		}

		[Fact]
		public void TutorialHintsShowAtTheirMarkersWithTimePausedUntilTappedThroughThenItTurnsOff()
		{
			Run("wait 4", "tap"); // 4 s on the menu: the obstacle hint opens 2.4 units before the crate, where a taller crate was hit
			TG_StaticVars v = TG_StaticVars.instance;
			var hints = new List<string>();
			var steps = new List<int>();
			// Polls in 0.1 s steps while the tutorial is on, capped at 400 polls (40 s of
			// waiting), so a stuck tutorial fails the checks below instead of looping forever.
			for (int n = 0; v.tutorialOn && n < 400; n++)
			{
				Run("wait 0.1");
				// A zero time scale is how an open hint is detected; frames that are still running
				// are skipped.
				if (Time.timeScale != 0) continue;
				// A hint is up: the leader is at the step's marker.
				TG_CharacterController leader = TG_PlayerManager.instance.mainCharControl;
				Vector3 p = leader.transform.position;
				int step = v.tutorialStep;
				steps.Add(step);
				if (step == 0) Assert.InRange(Vector3.Distance(p, v.enemyTutorial.position), 0, 5);
				if (step == 1) Assert.InRange(Vector3.Distance(p, v.coinTutorial.position), 0, 5);
				// The obstacle marker gets a tighter bound than the others, matching the 2.4 units
				// noted at the first line.
				if (step == 2) Assert.InRange(Vector3.Distance(p, v.obsTutorial.position), 0, 2.5f);
				// A linecast from one unit ahead straight down 200 units that hits no ground shows
				// the leader stands at the gap's edge.
				if (step == 3) Assert.False(Physics.Linecast(p + Vector3.right, p + Vector3.right + Vector3.down * 200, v.layerMaskGround)); // the gap ahead
				if (step == 4) Assert.False(leader.grounded); // in the air after the jump
				if (step == 5) Assert.True(leader.grounded); // landed
				// Time stays paused while the hints are read and tapped through.
				float time = Time.time;
				// Each pass reads and taps one balloon; the step is over once the time scale is no
				// longer zero.
				for (int taps = 0; Time.timeScale == 0; taps++)
				{
					Assert.InRange(taps, 0, 10); // no hint that taps can't close
					string look = Run("wait 0.7", "look"); // typed out
					// Only a changed text is recorded, so a balloon still up on the next read is
					// not counted twice.
					if (Balloon(look) != hints.LastOrDefault()) hints.Add(Balloon(look));
					Assert.Equal(time, Time.time);
					Assert.Equal(p, leader.transform.position);
					Run("tap");
				}
			}
			// Each step paused once, in order, with none skipped or repeated.
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, steps);
			// Seven texts across six pauses, so at least one pause shows two balloons in turn.
			Assert.Equal(new[] { "Welcome, hero! The city needs you.", "An enemy! Run into him to punch him.", "Grab the coins!",
				"Tap to jump over the obstacle.", "Tap to jump across the gap.", "Tap again in the air to jump higher!", "Well done! Now save the city!" }, hints);
			Assert.False(TG_GameManager.instance.tutorialOn);
			Assert.Equal(1, Time.timeScale);
			// Nonzero kills and coins show that the leader actually reached the enemy and the
			// coins during the tutorial run.
			Assert.True(TG_Statistic.instance.enemyKilledCurrent > 0 && TG_Statistic.instance.coinCurrent > 0);
			Assert.DoesNotContain("balloonChatText", Run("wait 1", "look"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ARunsProgressComesBackOnTheNextStartWithTimersShortenedByTheTimeAway()
		{
			// Each command leaves state the restart must bring back: the language, the tutorial
			// setting, a run's results, and visits to the gift and gacha screens.
			Run("wait 2", "click flagButton", "click Indonesian", "click languageBack", "click settingButton", "click tutorialOn", "click back",
				"tap", "wait 16", "click skipButton", "click nextButton", "wait 8", "click giftButton", "wait 2", "answer no", "click next",
				"click gatchaButton", "wait 1", "click more", "wait 6");
			TG_Statistic s = TG_Statistic.instance;
			int wallet = s.coinWallet;
			float best = s.distanceBest;
			string[] unlocked = TG_CostumeManager.instance.allCostumes.Where(c => !c.isLocked).Select(c => c.id).ToArray();
			string[] current = TG_ChallengeManager.instance.currentChallenges.Select(c => c.id + ":" + c.currentCounter).ToArray();
			Assert.True(wallet > 0 && best > 0 && unlocked.Length == 2);

			// An hour away: the save's date is set back before it is written again.
			TG_GameData data = TG_DataFunction.instance.gameData;
			float gift = data.giftTime, skip = data.skipTime;
			// Both timers must be well over an hour, so that after subtracting an hour they stay
			// positive and the range checks below stay meaningful.
			Assert.True(gift > 3 * 3600 && skip > 23 * 3600);
			DateTime saved = data.lastDate;
			data.lastDate = saved.AddHours(-1);
			WriteSave(TG_SaveLoad.savedGames);

			// Restarting reloads the file just written, with its date an hour earlier.
			Start();
			string look = Run("wait 2", "look");
			Assert.Contains("KETUK UNTUK MULAI", look); // Indonesian
			Assert.Equal("no active button tutorialOn", Run("click settingButton", "click tutorialOn")); // off
			Run("click back");
			Assert.Equal(wallet, TG_Statistic.instance.coinWallet);
			Assert.Equal(best, TG_Statistic.instance.distanceBest);
			Assert.Equal(unlocked, TG_CostumeManager.instance.allCostumes.Where(c => !c.isLocked).Select(c => c.id));
			Assert.Equal(current, TG_ChallengeManager.instance.currentChallenges.Select(c => c.id + ":" + c.currentCounter));
			// The hour away, the real seconds since that save, and the 2 s played since the load.
			float late = (float)(DateTime.Now - saved).TotalSeconds;
			data = TG_DataFunction.instance.gameData;
			// Example: gift at 14400 and late at 5 give a range of 10792 to 10799; 3601 covers the
			// hour plus at least a second, and 3603 + late covers the real time away and the 2 s
			// played.
			Assert.InRange(data.giftTime, gift - 3603 - late, gift - 3601);
			Assert.InRange(data.skipTime, skip - 3603 - late, skip - 3601);
			// Counting down in play, they stop at zero.
			data.giftTime = data.skipTime = 0.5f;
			Run("wait 1");
			Assert.Equal(new[] { 0f, 0f }, new[] { data.giftTime, data.skipTime });
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SaveCarriesEveryKeptValueThroughTheFile()
		{
			Run("wait 1");
			TG_SaveLoad.Save();
			TG_DataFunction.instance.gameData = new TG_GameData(); // replaced after a save: the file keeps the newest only
			TG_CostumeManager cm = TG_CostumeManager.instance;
			// Costume 2 is unlocked and selected, and hostage 1 is unlocked; the reload expects
			// c0, c2 and h1 only, so hostage 0 must stay locked.
			cm.allCostumes[2].isLocked = false;
			cm.selectedCostume = cm.allCostumes[2];
			TG_HostageManager.instance.allHostages[1].isLocked = false;
			TG_ChallengeManager chm = TG_ChallengeManager.instance;
			// A challenge outside every current slot, so its completed flag has to travel in the
			// challenge list rather than with the slot ids.
			TG_Challenge done = chm.allChallenges.First(c => Array.IndexOf(chm.currentChallenges, c) < 0);
			done.completed = true; done.currentCounter = done.nextCounter;
			chm.currentChallenges[1].currentCounter = 3;
			string[] slots = chm.currentChallenges.Select(c => c.id).ToArray();
			TG_Statistic s = TG_Statistic.instance;
			// Every statistic gets a distinct value, so two fields swapped in the save would break
			// the ordered comparison below.
			s.jumpTimes = 1; s.distanceLast = 2; s.distanceTotal = 3; s.distanceBest = 4; s.destinationCurrent = 200; s.destinationCounter = 2;
			s.coinTotal = 7; s.coinWallet = 8; s.enemyKilledTotal = 9; s.getPowerUpTotal = 10;
			TG_LanguageManager.instance.languageID = "Indonesian";
			TG_MobileManager.instance.rateDone = true; TG_MobileManager.instance.rateCounter = 11;
			TG_SaveLoad.Save();

			Start();
			Run("wait 1");
			cm = TG_CostumeManager.instance; chm = TG_ChallengeManager.instance; s = TG_Statistic.instance;
			Assert.Equal(new[] { "c0", "c2" }, cm.unlockedCostumes.Select(c => c.id));
			Assert.Equal("c2", cm.selectedCostume.id);
			Assert.Equal(new[] { "h1" }, TG_HostageManager.instance.unlockedHostages.Select(h => h.id));
			Assert.True(TG_HostageManager.instance.allHostages[0].isLocked);
			Assert.Equal(slots, chm.currentChallenges.Select(c => c.id));
			Assert.Equal(3, chm.currentChallenges[1].currentCounter);
			Assert.True(chm.FindChallengeByID(done.id).completed);
			// The 1f makes this a float array, so int and float statistics are compared together
			// as floats.
			Assert.Equal(new[] { 1f, 2, 3, 4, 200, 2, 7, 8, 9, 10 }, new[] { s.jumpTimes, s.distanceLast, s.distanceTotal, s.distanceBest, s.destinationCurrent, s.destinationCounter,
				s.coinTotal, s.coinWallet, s.enemyKilledTotal, s.getPowerUpTotal });
			Assert.Equal("Indonesian", I2.Loc.LocalizationManager.CurrentLanguage);
			Assert.True(TG_GameManager.instance.tutorialOn);
			Assert.True(TG_MobileManager.instance.rateDone);
			Assert.Equal(11, TG_MobileManager.instance.rateCounter);
			// After the reload, oldDeviceID holds this device's identifier.
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, TG_MobileManager.instance.oldDeviceID);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SaveWithoutListsLoadsEmptyOnesAndTheNextSaveFillsThem()
		{
			// Null lists and isTutorialOn 0 check that Load turns missing lists into empty ones
			// and reads the tutorial flag as off.
			WriteSave(new List<TG_GameData> { new TG_GameData { unlockedCustomIds = null, unlockedHostageIds = null, challenges = null, currentChallengesID = null,
				coinWallet = 70, isTutorialOn = 0 } });
			Start();
			Run("wait 1");
			TG_GameData d = TG_DataFunction.instance.gameData;
			Assert.Empty(d.unlockedCustomIds); Assert.Empty(d.unlockedHostageIds); Assert.Empty(d.challenges); Assert.Empty(d.currentChallengesID);
			Assert.Equal(70, TG_Statistic.instance.coinWallet);
			Assert.False(TG_GameManager.instance.tutorialOn);
			// Saving fills the lists from the managers: one unlocked costume, c0, and three
			// challenge slots.
			TG_SaveLoad.Save();
			Assert.Equal(new[] { "c0" }, d.unlockedCustomIds);
			Assert.Equal(3, d.currentChallengesID.Count);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SavedChallengeIdThatNoLongerExistsGetsAFreshChallengeInItsSlot()
		{
			// The third slot names an id no challenge has; the first two slots keep their ids, and
			// the third is refilled with ch0 or ch3, the ids not already in a slot.
			WriteSave(new List<TG_GameData> { new TG_GameData { currentChallengesID = new List<string> { "ch1", "ch2", "gone" } } });
			Start();
			Run("wait 1");
			TG_Challenge[] slots = TG_ChallengeManager.instance.currentChallenges;
			Assert.Equal(new[] { "ch1", "ch2" }, new[] { slots[0].id, slots[1].id });
			Assert.Contains(slots[2].id, new[] { "ch0", "ch3" });
			Assert.Empty(Host.Errors);
		}
	}
}
