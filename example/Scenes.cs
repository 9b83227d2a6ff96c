using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	// The game's scenes, as code: what Unity's scene files would hold.
	public static class Scenes
	{
		public static void Register()
		{
			Host.RegisterScene("Boot", Boot);
			Host.RegisterScene("InGame", InGame);
			Host.RegisterScene("SelectHeroScene", SelectHero);
			Host.RegisterScene("SelectHostageScene", SelectHostage);
		}

		// A manager kept across scenes.
		static T Kept<T>(string name) where T : Component
		{
			GameObject go = Go(name);
			go.AddComponent<TG_DontDestroy>();
			return go.AddComponent<T>();
		}

		static void Boot()
		{
			Transform prefabs = PrefabRoot("BootPrefabs");
			Object.DontDestroyOnLoad(prefabs.gameObject);
			Kept<TG_GameManager>("GameManager");

			TG_SoundManager snd = Kept<TG_SoundManager>("SoundManager");
			snd.musicSource = snd.gameObject.AddComponent<AudioSource>();
			snd.motorSource = snd.gameObject.AddComponent<AudioSource>();
			snd.effectSource = snd.gameObject.AddComponent<AudioSource>();
			snd.music = Clip("music"); snd.menuMusic = Clip("menuMusic"); snd.motorSound = Clip("motor");
			snd.clickSound = Clip("click"); snd.dieSound = Clip("die"); snd.hitObstacleSound = Clip("hitObstacle");
			snd.jumpSound = Clip("jump"); snd.jumpDoubleSound = Clip("jumpDouble"); snd.missileSound = Clip("missile");
			snd.powerUpSound = Clip("powerUp"); snd.punchSound = Clip("punch"); snd.scoreCalcSound = Clip("scoreCalc");
			snd.textSound = Clip("text");

			Kept<TG_DataFunction>("DataManager");
			Kept<TG_Statistic>("Statistic");

			TG_CostumeManager cm = Kept<TG_CostumeManager>("CostumeManager");
			cm.allCostumes = Costumes(cm.transform, prefabs);
			cm.gathacableCostumes = cm.allCostumes.GetRange(1, cm.allCostumes.Count - 1);
			cm.selectedCostume = cm.allCostumes[0];
			TG_HostageManager hm = Kept<TG_HostageManager>("HostageManager");
			hm.allHostages = Hostages(hm.transform, prefabs, cm.allCostumes);
			TG_ChallengeManager chm = Kept<TG_ChallengeManager>("ChallengeManager");
			chm.allChallenges = Challenges(chm.transform);
			Kept<TG_LanguageManager>("LanguageManager").languageID = Languages[0];
			FillLanguages();

			TG_MobileManager mm = Kept<TG_MobileManager>("MobileManager");
			mm.androidURL = "market://details?id=example.runner";
			mm.rateCounterUntilShowsUp = 3;
			mm.leaderboardID = "leaderboard_distance";
			Kept<TG_InAppManager>("InAppManager");
			Kept<TG_AdsManager>("AdsManager");
			Kept<TG_GoogleAnalyticManager>("AnalyticsManager");
			Kept<TG_Appflyer>("AppsFlyer");
			TG_FacebookController fb = Kept<TG_FacebookController>("FacebookController");
			fb.shareURL = "https://example.invalid/runner";
			fb.shareTitle = "Runner game";

			// The fade over every scene change; its Start loads InGame.
			Image fade = Image("Transition", null);
			fade.color = Color.black;
			fade.enabled = false;
			TG_Transition tr = fade.gameObject.AddComponent<TG_Transition>();
			tr.fadeDuration = 0.3f;
			tr.sceneName = "InGame";
			fade.gameObject.AddComponent<TG_DontDestroy>();

			Go("StartUp").AddComponent<StartUp>();
			GameObject rep = Go("Reporter");
			rep.AddComponent<Reporter>();
			rep.AddComponent<ReporterGUI>();
		}

		static void InGame()
		{
			TG_StaticVars vars = InGameWorld.Build();
			InGameUI.Build(vars);
			Go("Initializer").AddComponent<TG_Initializer>();
		}

		static Transform Camera2D()
		{
			Camera cam = Add<Camera>("Main Camera");
			cam.tag = "MainCamera";
			cam.orthographic = true;
			cam.orthographicSize = 5;
			cam.transform.position = new Vector3(0, 0, -10);
			return Go("Canvas", null, true).transform;
		}

		static void SelectHero()
		{
			Transform canvas = Camera2D();
			TG_HeroSelectionScreen screen = Go("HeroSelectionScreen", canvas, true).AddComponent<TG_HeroSelectionScreen>();
			ScrollRect scroll = Go("ScrollView", screen.transform, true).AddComponent<ScrollRect>();
			TG_ContentScroll cs = Go("Content", scroll.transform, true).AddComponent<TG_ContentScroll>();
			screen.contentScroll = cs;
			cs.scrollRect = scroll;
			cs.minScale = 1; cs.maxScale = 1.3f;
			cs.unlockedMaterial = Mat("unlocked"); cs.lockedMaterial = Mat("locked");
			cs.heroNameText = Text("heroName", screen.transform);
			cs.heroDescText = Text("heroDesc", screen.transform, "", "hero_c0");
			cs.pageNumberText = Text("pageNumber", screen.transform);
			cs.unlockButton = Button("unlockButton", screen.transform);
			cs.unlockText = Text("unlockText", cs.unlockButton.transform, "UNLOCK");
			cs.unlockPriceText = Text("unlockPrice", cs.unlockButton.transform);
			cs.restoreButton = Button("restoreButton", screen.transform);
			cs.restoreText = Text("restoreText", cs.restoreButton.transform, "RESTORE");
			cs.playButton = Button("playButton", screen.transform);
			Text("playText", cs.playButton.transform, "PLAY");
			cs.backButton = Button("backButton", screen.transform);
		}

		// The carousel is the one InGame shows as an overlay, here as a scene of its own.
		static void SelectHostage()
		{
			InGameUI.HostageScreen(Camera2D(), true).startFadeIn = true;
		}
	}
}
