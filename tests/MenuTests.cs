/*
 * Drives the menus of a freshly started game through console commands, then checks both the text
 * printed by "look" and the game's objects. Each test is an ordered script: a screen is opened
 * before its buttons are clicked, and waits give scene loads and transitions time to finish. Run
 * returns the output of its last command only, so "look" always ends the call whose text is
 * checked. The store and sign-in switches are static, so the tests that change them put them back
 * in a finally block.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	// Settings and pause, the back key, language, hero selection and hostages.
	public class MenuTests : GameTest
	{
		// Tutorial off through the settings, then a tap starts a plain run.
		string PlainRun(string wait = "wait 2") { return Run("wait 2", "click settingButton", "click tutorialOn", "click back", "tap", wait); }

		/// <summary>
		/// Turning sound off leaves the "playing:" line empty, and turning it back on plays music.
		/// With the credits open over the settings, the time scale stays 0 until two backs close
		/// both. In the run, x is read right after the pause, so an unchanged x after a one-second
		/// wait shows the hero is frozen; resume then lets it move on.
		/// </summary>
		[Fact]
		public void SettingsToggleSoundAndTutorialShowCreditsAndThePauseResumesOrRetries()
		{
			string look = Run("wait 2", "click settingButton", "click soundOn", "click tutorialOn", "look");
			Assert.Contains("SOUND: OFF", look);
			Assert.Contains("playing: \n", look);
			Assert.Contains("TUTORIAL: OFF", look);
			Assert.False(TG_GameManager.instance.tutorialOn);
			look = Run("click soundOff", "click creditButton", "look");
			Assert.Contains("playing: music", look);
			Assert.Contains("creditsText:", look);
			Assert.Equal(0f, Time.timeScale);
			Assert.DoesNotContain("SETTINGS", Run("click back", "click back", "look"));
			Assert.Equal(1f, Time.timeScale);

			Run("tap", "wait 2", "click pauseButton");
			float x = TG_PlayerManager.instance.mainCharControl.transform.position.x;
			look = Run("wait 1", "look");
			Assert.Contains("RESUME", look);
			Assert.Equal(x, TG_PlayerManager.instance.mainCharControl.transform.position.x);
			Run("click resumeButton", "wait 1");
			Assert.True(TG_PlayerManager.instance.mainCharControl.transform.position.x > x);
			// Retry from the pause returns to the tap-to-start screen and does not leave time
			// stopped.
			Assert.Contains("TAP TO START", Run("click pauseButton", "click retryButton", "wait 2", "look"));
			Assert.Equal(1f, Time.timeScale);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BackKeyClosesTheOpenScreenAndInARunPausesAndAsksToQuit()
		{
			Assert.Contains("SETTINGS", Run("wait 2", "click settingButton", "look"));
			// Outside a run the back key closes the settings, and on the hero selection scene it
			// returns to InGame.
			Assert.DoesNotContain("SETTINGS", Run("key Escape", "look"));
			Run("click heroButton", "wait 2", "key Escape", "wait 1");
			Assert.Equal("InGame", Host.CurrentScene);

			PlainRun();
			// In a run the key both pauses, showing RESUME with time stopped, and opens the native
			// quit dialog.
			string look = Run("key Escape", "look");
			Assert.Contains("dialog: Quit", look);
			Assert.Contains("RESUME", look);
			Assert.Equal(0f, Time.timeScale);
			// Declining keeps the pause's settings open and requests no quit.
			Run("answer no");
			Assert.True(TG_StaticVars.instance.settingScreen.gameObject.activeSelf);
			Assert.False(Host.QuitRequested);
			// The first key closes the open settings, the second asks again, and yes requests the
			// quit.
			Run("key Escape", "key Escape", "answer yes");
			Assert.True(Host.QuitRequested);
		}

		[Fact]
		public void ChosenLanguageShowsItsTextsAndTheFlagFollows()
		{
			// Choosing Indonesian and leaving the language screen switches the start text and the
			// flag sprite, without stopping time.
			string look = Run("wait 2", "click flagButton", "click Indonesian", "click languageBack", "wait 1", "look");
			TG_MainMenuBar menu = TG_StaticVars.instance.mainMenuBar;
			Assert.Contains("KETUK UNTUK MULAI", look);
			Assert.DoesNotContain("BAHASA", look);
			Assert.Equal("Indonesian", menu.flagImage.sprite.name);
			Assert.Equal(1f, Time.timeScale);

			// The same screen can be reached from the settings, and choosing a language there
			// returns to the settings, now in the new language.
			look = Run("click settingButton", "click languageButton", "click English", "look");
			Assert.Contains("SETTINGS", look);
			Assert.Contains("TAP TO START", look);
			Assert.Equal("English", menu.flagImage.sprite.name);
		}

		[Fact]
		public void HeroSelectionOffersUnlockOnALockedCostumeAndPlaysTheChosenHero()
		{
			string look = Run("wait 2", "click heroButton", "wait 2", "look");
			Assert.Contains("scene: SelectHeroScene", look);
			Assert.Contains("heroName: Runner", look);
			Assert.Contains("PLAY", look);

			// Child 1 is the second card, and a card centred on screen sits at world x 0, as the
			// checks after each swipe expect.
			Transform content = TG_HeroSelectionScreen.instance.contentScroll.transform;
			look = Run("swipe 0.8", "wait 1", "look");
			Assert.Contains("heroName: Blaze", look);
			Assert.Contains("heroDesc: ???", look);
			Assert.Contains("pageNumber: 2/4", look);
			Assert.Contains("UNLOCK", look);
			Assert.DoesNotContain("PLAY", look);
			Assert.Equal(0f, content.GetChild(1).position.x, 3);
			Assert.Contains("heroName: Blaze", Run("swipe 0.3", "wait 1", "look")); // a short drag: the same card snaps back
			Assert.Equal(0f, content.GetChild(1).position.x, 3);
			// Nothing is marked owned in the store, so neither unlock nor restore opens costume 1,
			// and the failed purchase is logged.
			Run("click unlockButton", "click restoreButton");
			Assert.True(TG_CostumeManager.instance.allCostumes[1].isLocked);
			Assert.Contains("billing: purchase costume_c1 failed", Host.Log);

			Assert.Contains("heroName: Runner", Run("swipe -1.2", "wait 1", "look"));
			Assert.Contains("scene: InGame", Run("click playButton", "wait 2", "look"));
			Assert.StartsWith("Hero_c0", TG_PlayerManager.instance.allPlayers[0].name);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void HostageCarouselAsASceneAndAsAnOverlayMarksTheRescuedAndGoesBack()
		{
			string look = Run("wait 2", "click hostageButton", "wait 2", "look");
			Assert.Contains("scene: SelectHostageScene", look);
			Assert.Contains("heroNameText: Mayor", look);
			Assert.Contains("heroDescText: ???", look);
			Assert.DoesNotContain("RESCUED", look);
			Assert.Contains("scene: InGame", Run("click backButton", "wait 2", "look"));

			TG_HostageManager.instance.allHostages[0].isLocked = false; // rescued
			// The run gets no taps for eight seconds; after that the next button is offered, and
			// past it the hero button opens the hostage carousel as an overlay.
			PlainRun("wait 8");
			look = Run("click nextButton", "wait 1", "click heroButton", "wait 1", "look");
			Assert.Contains("heroNameText: Mayor", look);
			Assert.Contains("rescuedText: RESCUED!", look);
			Assert.Contains("pageNumberText: 1/2", look);
			// A long drag moves to the second hostage, and the short drag back is not enough to
			// return to the first.
			look = Run("swipe 0.8", "wait 1", "swipe -0.3", "wait 1", "look");
			Assert.Contains("heroNameText: Doctor", look);
			Assert.DoesNotContain("RESCUED", look);
			Transform doctor = Object.FindObjectsOfType<TG_ContentScrollHostage>()[0].transform.GetChild(1);
			Assert.Equal(Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f)).x, doctor.position.x, 3); // snapped back to the centre
			// Back closes the overlay only: the carousel's texts go, and the screen underneath
			// stays.
			look = Run("click backButton", "wait 1", "look");
			Assert.DoesNotContain("heroNameText", look);
			Assert.Contains("titleText", look);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void BackKeyIsIgnoredWhileAScreenAboveIsOpen()
		{
			// Escape closes only the topmost screen: the credits go while the settings under them
			// stay, and the language screen is closed the same way.
			Run("wait 2", "click settingButton", "click creditButton", "key Escape");
			TG_StaticVars v = TG_StaticVars.instance;
			Assert.False(v.creditScreen.gameObject.activeSelf);
			Assert.True(v.settingScreen.gameObject.activeSelf);
			Run("click languageButton", "key Escape", "wait 1");
			Assert.False(v.languageScreen.gameObject.activeSelf);
			Assert.True(v.settingScreen.gameObject.activeSelf);
			Run("click back");

			// In a run the pause's settings take the key: it closes them, asks nothing.
			PlainRun();
			Run("click pauseButton", "key Escape");
			Assert.False(v.settingScreen.gameObject.activeSelf);
			Assert.Null(MobileNativeDialog.current);
			Assert.Equal(1f, Time.timeScale);

			// Over the result screen too: the key closes the settings, the result screen stays.
			Run("wait 8", "click nextButton", "wait 1", "click settingButton", "key Escape", "wait 1");
			Assert.Same(v, TG_StaticVars.instance);
			Assert.False(v.settingScreen.gameObject.activeSelf);
			Assert.True(v.resultScreen.gameObject.activeSelf);
		}

		[Fact]
		public void ClosingSettingsKeepsThePauseTheTutorialHolds()
		{
			// The tutorial is left on, so eight seconds into the run the tutorial holds its own
			// pause.
			Run("wait 2", "tap", "wait 8");
			Assert.True(TG_StaticVars.instance.tutorialPaused);
			// Resume closes the settings, but the time scale stays 0 because the tutorial pause is
			// still held.
			Run("click pauseButton", "click resumeButton");
			Assert.False(TG_StaticVars.instance.settingScreen.gameObject.activeSelf);
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void LoginRefusedBySignInLeavesThePlayerDisconnected()
		{
			// Sign-in is refused unless AllowSignIn is set, so login leaves the player
			// disconnected and the button still reads LOGIN.
			Run("wait 2", "click settingButton", "click loginButton");
			Assert.False(TG_MobileManager.instance.connected);
			Assert.Contains("game services: sign-in refused", Host.Log);
			Assert.Contains("LOGIN", Run("click back", "click settingButton", "look"));
			try
			{
				// The finally block resets this, so later tests again see sign-in refused.
				UM_GameServiceManager.AllowSignIn = true;
				Run("click loginButton");
				Assert.True(TG_MobileManager.instance.connected);
				Assert.Contains("LOGOUT", Run("click back", "click settingButton", "look"));
				Run("click logoutButton");
				Assert.False(TG_MobileManager.instance.connected);
			}
			finally { UM_GameServiceManager.AllowSignIn = false; }
		}

		[Fact]
		public void LockedCostumeIsUnlockedOnlyWhenTheStoreSaysOwned()
		{
			// Swipe 2 lands on the third card, costume 2. Restore and unlock leave it locked while
			// nothing is owned.
			Run("wait 2", "click heroButton", "wait 2", "swipe 2", "wait 1", "click restoreButton", "click unlockButton");
			TG_Costume c2 = TG_CostumeManager.instance.allCostumes[2];
			Assert.True(c2.isLocked);
			try
			{
				// Once the store reports both costumes as owned, unlock opens only the costume on
				// screen, and restore opens the other.
				UM_InAppPurchaseManager.MarkOwned("costume_c2");
				UM_InAppPurchaseManager.MarkOwned("costume_c3");
				string look = Run("click unlockButton", "look");
				Assert.False(c2.isLocked);
				Assert.Contains("PLAY", look);
				Assert.Contains("heroDesc: Cracks the roofs he lands on.", look);
				Assert.True(TG_CostumeManager.instance.allCostumes[3].isLocked);
				Run("click restoreButton");
				Assert.False(TG_CostumeManager.instance.allCostumes[3].isLocked);
				Run("click playButton", "wait 2");
				Assert.StartsWith("Hero_c2", TG_PlayerManager.instance.allPlayers[0].name);
			}
			finally { UM_InAppPurchaseManager.MarkOwned("costume_c2", false); UM_InAppPurchaseManager.MarkOwned("costume_c3", false); }
		}

		[Fact]
		public void CarouselsOpenOnTheSelectedCostumeAndTheLastRescuedHostage()
		{
			// The selection is set before the first command, so the hero carousel opens on the
			// fourth card.
			TG_CostumeManager.instance.allCostumes[3].isLocked = false;
			TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes[3];
			Assert.Contains("pageNumber: 4/4", Run("wait 2", "click heroButton", "wait 2", "look"));
			Assert.Contains("heroName: Shade", Run("look"));

			// With both hostages rescued, the hostage carousel opens on the last of them, the
			// second of two.
			TG_HostageManager.instance.allHostages[0].isLocked = false;
			TG_HostageManager.instance.allHostages[1].isLocked = false;
			string look = Run("click backButton", "wait 2", "click hostageButton", "wait 2", "look");
			Assert.Contains("heroNameText: Doctor", look);
			Assert.Contains("pageNumberText: 2/2", look);
			Assert.Contains("rescuedText: RESCUED!", look);
		}
	}
}
