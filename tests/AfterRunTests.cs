/*
 * Drives the loaded game through scripted Run commands (wait, click, tap, look, answer) and checks
 * what happens once a run is over: challenge bars and payouts, the skip timer, the result count-up
 * and hostage rescue, the gift, gatcha, ad and rating screens. EndRun turns the tutorial off
 * through the settings, lets a setup callback change singleton state before the tap, then polls
 * until the challenges screen is active; Results goes on from there to the finished result screen.
 * Watch collects numbers from a look taken every 0.1 s so counting-up values can be seen.
 * Assertions read the look text, the Stat and gameData fields, Host.Log and Host.Errors.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	// What follows the end of a run (challenges, results and rescue, gift, gatcha, ad, rate us).
	public class AfterRunTests : GameTest
	{
		/// <summary>
		/// The getters read the instance on each use rather than keeping a reference, so they
		/// always give the current singleton.
		/// </summary>
		static TG_StaticVars Vars { get { return TG_StaticVars.instance; } }
		static TG_Statistic Stat { get { return TG_Statistic.instance; } }
		static TG_ChallengeManager Challenges { get { return TG_ChallengeManager.instance; } }

		// A plain run (tutorial turned off as a player would), left alone until the last hero is lost.
		// setup runs on the loaded game just before the tap.
		void EndRun(Action setup = null)
		{
			Run("wait 2", "click settingButton", "click tutorialOn", "click back");
			if (setup != null) setup();
			Run("wait 1", "tap");
			// Polls one game second at a time, at most 60 times, so a run that never ends fails
			// the assert below after about a minute of game time instead of hanging.
			for (int i = 0; i < 60 && !Vars.challengesScreen.gameObject.activeInHierarchy; i++) Run("wait 1");
			Assert.True(Vars.challengesScreen.gameObject.activeInHierarchy);
		}

		// From the end of a run on to the result screen, its count-up done.
		string Results(Action setup = null)
		{
			EndRun(setup);
			// The 5 s wait after nextButton is what lets the count-up finish before the returned
			// look is taken.
			return Run("wait 3", "click nextButton", "wait 5", "look");
		}

		// The values a pattern's first group shows in the looks of the next seconds (a look every 0.1 s).
		List<int> Watch(string pattern, float seconds)
		{
			var shown = new List<int>();
			// For example, Watch(p, 2) takes 20 looks; every regex match in a look adds one value,
			// so a look without a match adds nothing and the list can come back empty.
			for (int i = 0; i < seconds * 10; i++)
				foreach (Match x in Regex.Matches(Run("wait 0.1", "look"), pattern)) shown.Add(int.Parse(x.Groups[1].Value));
			return shown;
		}

		/// <summary>
		/// If the name is not in the look, the group is empty and int.Parse throws, which fails the
		/// test.
		/// </summary>
		static int Shown(string look, string name) { return int.Parse(Regex.Match(look, name + @": (\d+)").Groups[1].Value); }

		[Fact]
		public void LastHeroLostOpensChallengesThatCountUpPayOnceAndAreReplacedAndSkipStartsTheTimer()
		{
			TG_Challenge run = null;
			int slot = 0, start = 0, wallet = 0;
			EndRun(() =>
			{
				run = Array.Find(Challenges.currentChallenges, c => c.statistic == TG_Challenge.Statistic.Distance);
				// slot records where the challenge sat so its replacement can be read from the
				// same index later; wallet is the balance before any payout.
				slot = Array.IndexOf(Challenges.currentChallenges, run); start = run.nextCounter - 30; wallet = Stat.coinWallet;
				run.currentCounter = start; // this run's distance completes it
			});
			// Fixing the denominator to this challenge's goal means only its bar matches; two
			// seconds of looks catch both the in-between values and the final one.
			List<int> bar = Watch(@"currentProgress: (\d+)/" + run.nextCounter, 2);
			Assert.Contains(bar, v => v > start && v < run.nextCounter); // counts up
			Assert.Contains(run.nextCounter, bar);
			Assert.True(run.completed);
			// The wallet must rise by exactly bonusCoin, so the completion pays once.
			Assert.Equal(wallet + run.bonusCoin, Stat.coinWallet);
			string look = Run("wait 3", "look");
			TG_Challenge next = Challenges.currentChallenges[slot];
			Assert.NotSame(run, next);
			Assert.Contains("title: " + next.description, look);
			// To the results (which saves it completed and in no slot) and back: the bars again, nothing more paid.
			Run("click nextButton", "wait 2", "click backButton", "wait 5");
			TG_GameData saved = TG_DataFunction.instance.gameData;
			Assert.True(saved.challenges.Find(c => c.id == run.id).completed);
			Assert.DoesNotContain(run.id, saved.currentChallengesID);
			Assert.True(Vars.challengesScreen.gameObject.activeInHierarchy);
			Assert.Equal(wallet + run.bonusCoin, Stat.coinWallet);

			// Skip (the last item's button): a new challenge there, and the 24 h timer.
			TG_Challenge skipped = Challenges.currentChallenges[2];
			// An empty reply means the click found an active button; when the button is missing,
			// Run answers "no active button" and the name.
			Assert.Equal("", Run("click skipButton"));
			Assert.NotSame(skipped, Challenges.currentChallenges[2]);
			// skipTime is in seconds: 86400 is 24 h, and the range allows up to one second to have
			// passed since the click.
			Assert.InRange(TG_DataFunction.instance.gameData.skipTime, 86399f, 86400f);
			// After the 3 s wait about 86397 s remain, so only 23:59:5 is checked and the last
			// seconds digit is left free.
			Assert.Contains("SkipAvailable: Skip available in 23:59:5", Run("wait 3", "look"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void SkipIsNotOfferedWhileTheSkipTimerRunsAndDropsTheSkippedProgress()
		{
			TG_GameData data = null;
			TG_Challenge skipped = null;
			EndRun(() =>
			{
				data = TG_DataFunction.instance.gameData;
				// Just over an hour, set before the run; the time the run and the waits take comes
				// off it, so the look below checks only 01:00 and any two seconds digits.
				data.skipTime = 3650;
				skipped = Challenges.currentChallenges[2];
				// A non-zero counter lets the test see that skipping resets the skipped
				// challenge's progress to 0.
				skipped.currentCounter = 1;
			});
			string look = Run("wait 4", "look");
			Assert.Matches(@"SkipAvailable: Skip available in 01:00:\d\d", look);
			Assert.Equal("no active button skipButton", Run("click skipButton"));

			// Half a second runs out within the following 1 s wait, which brings the skip button
			// back.
			data.skipTime = 0.5f; // timer over: offered again
			Assert.Equal("", Run("wait 1", "click skipButton"));
			Assert.Equal(0, skipped.currentCounter);
			Assert.NotSame(skipped, Challenges.currentChallenges[2]);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void NextButtonCountsUpTheResultsAndReachingTheDestinationRescuesAHostageWithItsBonusHero()
		{
			float destination = 0;
			EndRun(() => { destination = Stat.destinationCurrent; Stat.distanceLast = destination - 10; }); // this run reaches it
			// Set after the run ends but before nextButton, so the result screen must report
			// exactly these 12 coins.
			Stat.coinCurrent = 12; // the run's coins
			// The distance text shows whole metres, so the expected value is floored.
			int distance = Mathf.FloorToInt(Stat.distanceCurrent);
			Run("wait 3", "click nextButton");
			// A value strictly between 0 and the final distance shows that the figure counts up
			// rather than jumping to its end.
			Assert.Contains(Watch(@"distanceText: (\d+) m", 1.5f), v => v > 0 && v < distance); // counts up
			string look = Run("wait 3", "look");
			Assert.Contains("distanceText: " + distance + " m", look);
			Assert.Contains("bestDistanceText: " + distance + " m", look);
			Assert.Contains("newBest: NEW BEST!", look);
			Assert.Contains("coinsEarned: 12", look);
			Assert.Equal(Stat.distanceCurrent, Stat.distanceBest);
			// Reaching the destination moves it further, and the bar for the new destination
			// starts again at 0.
			Assert.True(Stat.destinationCurrent > destination);
			Assert.Contains("destinationValue: 0/" + Stat.destinationCurrent, look);

			// The rescue: the first locked hostage, then its bonus hero, now unlocked.
			TG_Hostage hostage = TG_HostageManager.instance.allHostages[0];
			Assert.True(Vars.princessScreen.gameObject.activeInHierarchy);
			Assert.Contains("heroName: " + hostage.name, Run("wait 5", "look"));
			Assert.False(hostage.isLocked);
			look = Run("click getReward", "wait 1", "look");
			Assert.Contains("heroName: " + hostage.bonusCostume.name, look);
			Assert.Contains("newText: NEW", look);
			Assert.False(hostage.bonusCostume.isLocked);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void ARescuedHostageWithoutABonusHeroGivesItsCoins()
		{
			TG_Hostage first = TG_HostageManager.instance.allHostages[0], coins = TG_HostageManager.instance.allHostages[1];
			// With allHostages[0] unlocked in setup, allHostages[1] is the one this rescue gives,
			// and the test expects it to pay its bonusCoin rather than a hero.
			EndRun(() => { first.isLocked = false; Stat.distanceLast = Stat.destinationCurrent - 10; }); // the first rescued before
			int wallet = Stat.coinWallet;
			Run("wait 3", "click nextButton", "wait 10");
			Assert.Contains("heroName: " + coins.name, Run("look"));
			string look = Run("click getReward", "click getReward", "wait 1", "look"); // a second tap during the flash pays nothing more
			Assert.Contains("bonusCoinText: " + coins.bonusCoin, look);
			Assert.Equal(wallet + coins.bonusCoin, Stat.coinWallet);
			Assert.False(coins.isLocked);
			Run("click next");
			Assert.False(Vars.princessScreen.gameObject.activeInHierarchy);
		}

		[Fact]
		public void GiftButtonAddsRandomCoinsStartsTheTimerAndYesSchedulesTheReminder()
		{
			Results();
			int wallet = Stat.coinWallet;
			string look = Run("click giftButton", "wait 3", "look");
			int coins = Shown(look, "bonusCoinText");
			Assert.Contains(coins, Vars.giftScreen.bonusCoins);
			Assert.Equal(wallet + coins, Stat.coinWallet);
			TG_GameData data = TG_DataFunction.instance.gameData;
			// giftTime is in seconds: from 5 s under 3 h up to 6 h 50 min, so the random length is
			// not pinned down.
			Assert.InRange(data.giftTime, 3 * 3600 - 5, 6 * 3600 + 3000);
			// The cast applies before the division, so this is whole hours: 10900 s shows as "3
			// hr".
			Assert.Contains("nextGiftText: Next gift in " + (int)data.giftTime / 3600 + " hr", look);
			Assert.Contains("dialog: Reminder", look);

			float giftTime = data.giftTime;
			look = Run("answer yes", "look");
			Assert.Contains("host: notification " + data.notificationID, look);
			UM_LocalNotification n = SA_Singleton<UM_NotificationController>.Instance.scheduled.Find(x => x.id == data.notificationID);
			// The reminder is scheduled for the gift time read before answering, truncated to
			// whole seconds.
			Assert.Equal((int)giftTime, n.seconds);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void GiftButtonShowsTheTimerWhileTheGiftTimeRunsAndNoSchedulesNothing()
		{
			Results();
			TG_GameData data = TG_DataFunction.instance.gameData;
			data.giftTime = 3725;
			string look = Run("wait 0.1", "look");
			Assert.Contains("timeText: 01:03", look);
			Assert.Contains("buttonGiftText: NEXT GIFT", look);
			Assert.Equal("no active button giftButton", Run("click giftButton"));

			data.giftTime = 0.5f;
			Assert.Contains("buttonGiftText: FREE GIFT", Run("wait 1", "look"));
			int scheduled = SA_Singleton<UM_NotificationController>.Instance.scheduled.Count, id = data.notificationID;
			Run("click giftButton", "wait 3", "answer no");
			// Answering no leaves both the scheduled list and notificationID as they were, while
			// the gift timer has still started.
			Assert.Equal(scheduled, SA_Singleton<UM_NotificationController>.Instance.scheduled.Count);
			Assert.Equal(id, data.notificationID);
			Assert.True(data.giftTime > 0);
		}

		[Fact]
		public void GatchaIsOfferedOnlyWhileTheWalletHoldsThePriceTakesItAndShowsAndUnlocksARandomCostume()
		{
			Results();
			int price = Vars.gatchaScreen.price;
			// One coin under the price hides the button; exactly the price shows it, and paying it
			// leaves the wallet at 0.
			Stat.coinWallet = price - 1;
			Assert.Equal("no active button gatchaButton", Run("wait 0.1", "click gatchaButton"));
			Stat.coinWallet = price;
			Run("wait 0.1", "click gatchaButton", "click more");
			Assert.Equal(0, Stat.coinWallet);
			string look = Run("wait 3", "look");
			// The drawn costume is identified by finding one of the gatcha pool's names in the
			// look.
			TG_Costume drawn = TG_CostumeManager.instance.gathacableCostumes.Find(c => look.Contains("heroName: " + c.name));
			Assert.NotNull(drawn);
			Assert.Contains("title: YOU GOT", look);
			Assert.False(drawn.isLocked);
			// With the wallet now 0, below the price, neither more nor the gatcha button is
			// offered again.
			Assert.Equal("no active button more", Run("click more"));
			Assert.Equal("no active button gatchaButton", Run("click back", "click gatchaButton"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AdButtonPlaysTheAdAndTheAdScreenAddsBonusCoinsThenThanks()
		{
			Results();
			int wallet = Stat.coinWallet;
			Run("click adButton");
			Assert.Contains("ad shown: incentivized", Host.Log);
			string look = Run("wait 1", "look");
			int coins = Shown(look, "bonusCoinText");
			Assert.Contains(coins, Vars.adScreen.bonusCoins);
			Assert.Equal(wallet + coins, Stat.coinWallet);
			look = Run("click next", "look");
			Assert.Contains("thankyouLocalizeText: THANK YOU!", look);
			Assert.DoesNotContain("buttonAdText", look);
			Assert.Equal("no active button adButton", Run("click adButton"));
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void OneAdRewardsOnceForItsHideAndCompleteEventsAndAnotherOnlyAfterTheCoinDelay()
		{
			Run("wait 3"); // the ads are fetched 2 s after start
			TG_AdsManager ads = TG_AdsManager.instance;
			int wallet = Stat.coinWallet;
			ads.ShowAds(); // the stand-in's ad sends "incentivized_result_complete" and "hide"
			int coins = Shown(Run("wait 1", "look"), "bonusCoinText");
			Assert.Equal(wallet + coins, Stat.coinWallet);

			ads.ShowAds(); // within the coin delay: played, not paid
			Run("wait 1");
			Assert.Equal(2, Host.Log.FindAll(e => e == "ad shown: incentivized").Count);
			Assert.Equal(wallet + coins, Stat.coinWallet);

			// Closing the ad screen and waiting 9 s gets past the coin delay, so the third ad pays
			// again.
			Run("click next", "wait 9");
			ads.ShowAds();
			int more = Shown(Run("wait 1", "look"), "bonusCoinText");
			Assert.Equal(wallet + coins + more, Stat.coinWallet);
		}

		[Fact]
		public void TheNthResultScreenAsksForARatingAndFourStarsOpenTheStorePage()
		{
			TG_MobileManager mobile = TG_MobileManager.instance;
			// Setting the counter one below the threshold makes this result screen the one that
			// asks.
			Assert.Contains("rateText: Enjoying the game? Rate us!", Results(() => mobile.rateCounter = mobile.rateCounterUntilShowsUp - 1));
			string look = Run("click star4", "wait 1", "look");
			Assert.Contains("host: store rating page: " + mobile.androidURL, look);
			Assert.DoesNotContain("rateText", look);
			Assert.True(mobile.rateDone);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void RateScreenComesAtTheSetCountAgainAfterLaterAndNotAfterNo()
		{
			TG_MobileManager mobile = TG_MobileManager.instance;
			int n = mobile.rateCounterUntilShowsUp;
			// Back to the challenges and on again: each result screen counts.
			Func<bool> again = () => Run("click backButton", "wait 1", "click nextButton", "wait 1", "look").Contains("rateText");
			var shown = new List<bool> { Results().Contains("rateText") };
			for (int i = 1; i < n; i++) shown.Add(again());
			Run("click later", "wait 1");
			for (int i = 0; i < n; i++) shown.Add(again());
			Run("click no", "wait 1");
			for (int i = 0; i < n + 1; i++) shown.Add(again());
			var expected = new List<bool>();
			// For n = 3 this gives false, false, true for the first screens, false, false, true
			// after later, then n + 1 falses after no.
			for (int i = 1; i <= 2 * n; i++) expected.Add(i % n == 0);
			for (int i = 0; i < n + 1; i++) expected.Add(false);
			Assert.Equal(expected, shown);
			Assert.False(mobile.rateDone);
			// Neither later nor no opens the store page.
			Assert.DoesNotContain(Host.Log, e => e.StartsWith("store rating page"));
		}
	}
}
