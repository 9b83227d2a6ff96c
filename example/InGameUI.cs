/*
 * Builds the InGame scene's canvas at run time, creating each screen and storing it in the
 * matching TG_StaticVars field. Build first registers localisation terms, then creates the screens
 * in an order where the language screen exists before the main menu bar and settings screen that
 * reference it and copy its flag sprites. Fill uses reflection to create one child per named
 * field, choosing the kind of child from the field's type, and assigns it, so code reading those
 * fields must run after Fill. Tw and Fades attach DOTweenAnimation components whose ids and
 * onComplete callbacks the screens' scripts depend on. L and Tpl attach I2 Localize terms, and Tpl
 * also hides the Text.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using static Example.SceneKit;

namespace Example
{
	// The InGame scene's UI half: every screen TG_StaticVars and the screens name, wired as the
	// inspector wires them (button onClick, DOTweenAnimation ids and onComplete).
	// Children are named after the fields that hold them (the console's click / look use names).
	public static class InGameUI
	{
		public static void Build(TG_StaticVars vars)
		{
			// Flat triples: a term key followed by its two translations; the loop steps by 3, so
			// the array length must stay a multiple of 3 or terms[i + 2] throws.
			string[] terms = {
				"maxed", "HEROES MAXED", "PAHLAWAN PENUH", "go", "GO!", "AYO!",
				"tut_hello", "Welcome, hero! The city needs you.", "Selamat datang, pahlawan! Kota membutuhkanmu.",
				"tut_enemy", "An enemy! Run into him to punch him.", "Musuh! Tabrak dia untuk memukulnya.",
				"tut_coin", "Grab the coins!", "Ambil koinnya!",
				"tut_obstacle", "Tap to jump over the obstacle.", "Ketuk untuk melompati rintangan.",
				"tut_jump", "Tap to jump across the gap.", "Ketuk untuk melompati celah.",
				"tut_jump2", "Tap again in the air to jump higher!", "Ketuk lagi di udara untuk lompat lebih tinggi!",
				"tut_finished", "Well done! Now save the city!", "Bagus! Sekarang selamatkan kota!",
				"powerup_motor", "BIKE!", "MOTOR!", "powerup_drone", "DRONE!", "DRONE!", "powerup_plane", "PLANE!", "PESAWAT!",
				"new_hero", "A NEW HERO JOINS!", "PAHLAWAN BARU BERGABUNG!", "skip_in", "Skip available in", "Lewati tersedia dalam",
				"phrase0", "AWESOME!", "LUAR BIASA!", "phrase1", "GREAT RUN!", "LARI HEBAT!", "phrase2", "NICE TRY!", "COBA LAGI!",
				"new_best", "NEW BEST!", "REKOR BARU!", "thanks", "THANK YOU!", "TERIMA KASIH!",
				"free_gift", "FREE GIFT", "HADIAH GRATIS", "more_gift", "NEXT GIFT", "HADIAH BERIKUTNYA",
				"watch_ad", "WATCH AD", "TONTON IKLAN", "gatcha", "GATCHA", "GATCHA",
				"share", "SHARE", "BAGIKAN", "share_thanks", "THANKS FOR SHARING!", "TERIMA KASIH SUDAH BERBAGI!",
				"rescued", "RESCUED!", "DISELAMATKAN!", "congrats", "CONGRATULATIONS!", "SELAMAT!",
				"you_got", "YOU GOT", "KAMU DAPAT", "new", "NEW", "BARU", "hero", "HERO", "PAHLAWAN",
				"gift_next", "Next gift in", "Hadiah berikutnya dalam", "hr", "hr", "jam", "min", "min", "mnt",
				"bonus", "BONUS COINS!", "KOIN BONUS!", "rate_us", "Enjoying the game? Rate us!", "Suka permainannya? Beri nilai!",
				"credits_text", "Made by the team, with thanks to every player.", "Dibuat oleh tim, terima kasih untuk semua pemain." };
			for (int i = 0; i < terms.Length; i += 3) Term(terms[i], terms[i + 1], terms[i + 2]);

			Transform canvas = Go("Canvas", null, true).transform;

			// Language screen (flag button and settings open it; each item's button picks its language).
			TG_LanguageScreen lang = Scr<TG_LanguageScreen>("languageScreen", canvas);
			Fades(lang.gameObject);
			Text("languageTitle", lang.transform, "", "language");
			lang.languages = new List<TG_LanguageItem>();
			// In C# each foreach pass has its own id, so each item's lambda selects its own
			// language, not the last one.
			foreach (string id in Languages)
			{
				TG_LanguageItem item = Button(id, lang.transform, () => lang.LocalizeLanguage(id)).gameObject.On<TG_LanguageItem>();
				item.id = id;
				item.checkMark = Image("checkMark", item.transform).gameObject;
				Text("languageName", item.transform, id);
				lang.languages.Add(item);
			}
			Button("languageBack", lang.transform, lang.Hide);
			vars.languageScreen = lang;

			// Main menu bar: every element has "show"/"hide" tweens; the title's end them.
			TG_MainMenuBar mm = Go("mainMenuBar", canvas, true).On<TG_MainMenuBar>();
			Fill(mm, mm.transform, "title title2 heroButton settingButton moreGamesButton flagButton hostageButton fbHolderObject");
			mm.touchToStartText = Text("touchToStartText", mm.transform, "", "tap_to_start").gameObject;
			TG_ChangeColorInstant blink = mm.touchToStartText.On<TG_ChangeColorInstant>();
			blink.colorStart = Color.white; blink.colorEnd = new Color(1, 1, 1, 0); blink.delay = 0.5f; blink.startDelay = 0.5f;
			mm.flagImage = Image("flagImage", mm.flagButton.transform);
			mm.fbButtonObject = Image("fbButtonObject", mm.fbHolderObject.transform).gameObject;
			mm.languageScreen = lang;
			// Flag sprite i is taken from language item i's Image, so the flags follow the order
			// of the language list.
			mm.flagSprites = new Sprite[lang.languages.Count];
			for (int i = 0; i < mm.flagSprites.Length; i++) mm.flagSprites[i] = lang.languages[i].GetComponent<Image>().sprite;
			foreach (GameObject g in new[] { mm.title, mm.title2, mm.heroButton, mm.settingButton, mm.touchToStartText, mm.moreGamesButton, mm.flagButton, mm.hostageButton, mm.fbButtonObject })
			{
				// Each element starts at scale zero, so nothing shows until its "show" tween
				// scales it to one.
				g.transform.localScale = Vector3.zero;
				// Only the title's tweens get callbacks, so show and hide complete once for the
				// whole bar; the cast lets the conditional expression have a type when one branch
				// is null.
				Tw(g, "show", g == mm.title ? mm.MakeShowComplete : (UnityAction)null, 0, DOTweenAnimationType.Scale, Vector3.one);
				Tw(g, "hide", g == mm.title ? mm.MakeHideComplete : (UnityAction)null, 0, DOTweenAnimationType.Scale, Vector3.zero);
			}
			vars.mainMenuBar = mm;

			// HUD: distance, coins, kills to the next hero, fuel bar, pause.
			TG_InGameMenuBar hud = Go("inGameMenuBar", canvas, true).On<TG_InGameMenuBar>();
			Fill(hud, hud.transform, "imageParent");
			// The HUD panel starts transparent, and its fadeIn tween (default alpha 1) makes it
			// opaque.
			hud.imageParent.GetComponent<Image>().color = new Color(1, 1, 1, 0);
			Tw(hud.imageParent, "fadeIn");
			Fill(hud, hud.imageParent.transform, "distanceValue coinIcon coinValue skullIcon enemyValue heroesMaxedText pauseButton sliderFuelObject");
			L(hud.heroesMaxedText, "maxed");
			Tw(hud.sliderFuelObject, "fadeIn");
			Tw(hud.sliderFuelObject, "fadeOut", null, 0);
			hud.sliderFuel = Add<Slider>("sliderFuel", hud.sliderFuelObject.transform);
			// The fuel bar starts inactive; the console's look reports fuel only once the game
			// activates it.
			hud.sliderFuelObject.SetActive(false);
			vars.inGameMenuBar = hud;

			// Tutorial: the hints of its six steps (their text goes to the hero's balloon), blind and tap signs.
			TG_TutorialScreen tut = Scr<TG_TutorialScreen>("tutorialScreen", canvas);
			var sets = new List<GameObject[]>();
			// Each string is one tutorial step, and its space-separated hints are created
			// together, so step 0 gets two hint objects; the list order must match the field
			// assignments below.
			foreach (string step in new[] { "tut_hello tut_enemy", "tut_coin", "tut_obstacle", "tut_jump", "tut_jump2", "tut_finished" })
			{
				string[] hints = step.Split(' ');
				var objs = new GameObject[hints.Length];
				for (int i = 0; i < hints.Length; i++) objs[i] = Text(hints[i], tut.transform, "", hints[i]).gameObject;
				sets.Add(objs);
			}
			tut.tapEnemy = sets[0]; tut.tapCoin = sets[1]; tut.tapObstacle = sets[2]; tut.tapJump = sets[3]; tut.tapJump2 = sets[4]; tut.tapFinished = sets[5];
			vars.tutorialScreen = tut;
			vars.tutorialBlind = Image("tutorialBlind", canvas);
			// The blind starts fully transparent, and its fadeIn goes only to alpha 0.5, half
			// dark.
			vars.tutorialBlind.color = new Color(0, 0, 0, 0);
			Tw(vars.tutorialBlind.gameObject, "fadeIn", null, 0.5f);
			Tw(vars.tutorialBlind.gameObject, "fadeOut", null, 0);
			Transform tapSigns = Go("tapSigns", canvas, true, false).transform;
			vars.fingerTap = Image("fingerTap", tapSigns).transform;
			vars.goTap = Text("goTap", tapSigns, "", "go").transform;

			// Power-up panels: the button gives the power-up and fades the panel out.
			var panels = new TG_PowerUpUI[3];
			string[] kinds = { "motor", "drone", "plane" };
			// Panels are created in the order motor, drone, plane, which must match the three
			// fields assigned after the loop.
			for (int i = 0; i < 3; i++)
			{
				TG_PowerUpUI p = panels[i] = Scr<TG_PowerUpUI>(kinds[i] + "PowerUpUI", canvas);
				p.uiAnimation = Fades(p.gameObject);
				Text("powerUpName", p.transform, "", "powerup_" + kinds[i]);
				// The fade listener is added after the button's action and captures the loop-local
				// p, so each button fades its own panel.
				Button("powerUpButton", p.transform, vars.GivePlayerPowerUp).onClick.AddListener(() => p.uiAnimation.FadeOut(0));
			}
			vars.motorPowerUpUI = panels[0]; vars.dronePowerUpUI = panels[1]; vars.planePowerUpUI = panels[2];

			TG_NewHeroJoins join = Scr<TG_NewHeroJoins>("newHeroJoinsUI", canvas);
			join.uiAnimation = Fades(join.gameObject);
			Text("newHeroText", join.transform, "", "new_hero");
			Fill(join, join.transform, "heroPlaceHolder");
			Go("hero", join.heroPlaceHolder.transform, true);
			vars.newHeroJoinsUI = join;

			vars.challengesScreen = Challenges(canvas);
			vars.resultScreen = Result(canvas);

			// Rescue, gift, gatcha: flash sequences coded in the screens; heroes shown at sorting order 5.
			TG_PrincessScreen pr = Scr<TG_PrincessScreen>("princessScreen", canvas);
			Fill(pr, pr.transform, "checkerBG cage hero hostageParent bonusHero bonusCoin congratulation particle newText heroText coinText play back next getReward white");
			pr.title = Text("title", pr.transform, "", "rescued").gameObject;
			Desc(pr, pr.desc = Go("desc", pr.transform, true));
			pr.bonusCoinText = Text("bonusCoinText", pr.bonusCoin);
			Text("congratulationText", pr.congratulation, "", "congrats");
			L(pr.newText, "new"); L(pr.heroText, "hero");
			// The bonus pieces and labels start hidden until the screen's own code shows them.
			foreach (Component c in new Component[] { pr.bonusHero, pr.bonusCoin, pr.congratulation, pr.newText, pr.heroText }) c.gameObject.SetActive(false);
			pr.heroLayerOrder = 5;
			vars.princessScreen = pr;

			TG_GiftScreen gift = Scr<TG_GiftScreen>("giftScreen", canvas);
			Fill(gift, gift.transform, "checkerBG gift coinObject particle coinText nextGiftText nextGiftInText HRText MINText play next white");
			gift.bonusCoinText = Text("bonusCoinText", gift.coinObject);
			gift.bonusCoins = new List<int> { 100, 150, 200 };
			// These texts are localised but disabled, so look skips them until the screen enables
			// them.
			L(gift.nextGiftInText, "gift_next").enabled = false; L(gift.HRText, "hr").enabled = false; L(gift.MINText, "min").enabled = false;
			gift.heroLayerOrder = 5;
			vars.giftScreen = gift;

			TG_GatchaScreen ga = Scr<TG_GatchaScreen>("gatchaScreen", canvas);
			Fill(ga, ga.transform, "checkerBG phoneBooth hero particle newText heroText coinText priceText play back more white");
			ga.title = Text("title", ga.transform, "", "you_got").gameObject;
			Desc(ga, ga.desc = Go("desc", ga.transform, true));
			// The title and description start inactive.
			ga.title.SetActive(false); ga.desc.SetActive(false);
			ga.phoneBoothAnimator = ga.phoneBooth.gameObject.On<Animator>();
			L(ga.newText, "new"); L(ga.heroText, "hero");
			ga.price = 100; ga.heroLayerOrder = 5;
			vars.gatchaScreen = ga;

			// The same builder makes both screens, so the ad screen and the share-bonus screen
			// have identical children and bonus amounts.
			vars.adScreen = Ad("adScreen", canvas);
			vars.shareBonusScreen = Ad("shareBonusScreen", canvas);

			// Rate us: star n's button rates n; no / later.
			TG_RateUsScreen rate = Scr<TG_RateUsScreen>("rateUsScreen", canvas);
			Fades(rate.gameObject);
			Text("rateText", rate.transform, "", "rate_us");
			rate.starsEmpty = new GameObject[5]; rate.starsFull = new GameObject[5];
			// n copies i + 1 on each pass, so star 3's lambda rates 3 rather than the loop's final
			// value; each filled star is a child of its empty star.
			for (int i = 0; i < 5; i++)
			{
				int n = i + 1;
				rate.starsEmpty[i] = Button("star" + n, rate.transform, () => rate.StarSelected(n)).gameObject;
				rate.starsFull[i] = Image("starFull" + n, rate.starsEmpty[i].transform).gameObject;
			}
			Fill(rate, rate.transform, "no later");
			vars.rateUsScreen = rate;

			TG_HostageSelectionScreen hostages = HostageScreen(canvas, false);
			// HostageScreen returns an active screen, so this overlay copy is switched off here.
			hostages.gameObject.SetActive(false);
			vars.hostageSelectionScreen = hostages;

			// Settings (menu and pause), with the version text; credits. Above the screens it opens over (HUD,
			// result, rescue, hostages): their back key checks run first and leave the key to it.
			TG_SettingsScreen set = Scr<TG_SettingsScreen>("settingScreen", canvas);
			Fill(set, set.transform, "whiteBG purpleBGTop purpleBGBot checkerBG title soundOn soundOff tutorialOn tutorialOff languageButton creditButton loginButton logoutButton resumeButton retryButton back");
			L(set.title, "settings");
			set.languageScreen = lang;
			Text version = Text("versionText", set.transform);
			// Set uses reflection on instance fields, public or not, to link the version text to
			// TG_VersionNumber.
			Set(version.gameObject.On<TG_VersionNumber>(), "versionText", version);
			vars.settingScreen = set;
			// The buttons' labels (in Unity their icons), so `look` shows which of each pair is up.
			string[] labels = { "soundOn", "SOUND: ON", "SUARA: NYALA", "soundOff", "SOUND: OFF", "SUARA: MATI",
				"tutorialOn", "TUTORIAL: ON", "TUTORIAL: NYALA", "tutorialOff", "TUTORIAL: OFF", "TUTORIAL: MATI",
				"loginButton", "LOGIN", "MASUK", "logoutButton", "LOGOUT", "KELUAR", "resumeButton", "RESUME", "LANJUTKAN",
				"retryButton", "RETRY", "ULANGI", "creditButton", "CREDITS", "KREDIT", "languageButton", "LANGUAGE", "BAHASA" };
			// Triples of a field name and two translations: each registers a term named after the
			// field and puts a Text named field + "Label" under that field's Button, which Fill
			// created above; a field that is not a Button fails the cast.
			for (int i = 0; i < labels.Length; i += 3)
			{
				Term(labels[i], labels[i + 1], labels[i + 2]);
				Text(labels[i] + "Label", ((Button)Get(set, labels[i])).transform, "", labels[i]);
			}
			TG_CreditScreen credit = Scr<TG_CreditScreen>("creditScreen", canvas);
			Text("creditsTitle", credit.transform, "", "credits");
			Fill(credit, credit.transform, "objectScroll back");
			Text("creditsText", credit.objectScroll.transform, "", "credits_text");
			credit.speed = 50; credit.endY = 600;
			vars.creditScreen = credit;

			// The restart bar hides itself in Awake; nothing in the code shows it, so it holds no button.
			Go("resetMenuBar", canvas, true).On<TG_ResetMenuBar>();
		}

		// Challenges: the screen's fadeIn starts the bars; item i's headOut / next item i's headIn put them back.
		static TG_ChallengesScreen Challenges(Transform canvas)
		{
			TG_ChallengesScreen ch = Scr<TG_ChallengesScreen>("challengesScreen", canvas);
			// Completing the screen's fadeIn calls CheckChallengeCurrent(0).
			Fades(ch.gameObject, () => ch.CheckChallengeCurrent(0));
			Text("challengesTitle", ch.transform, "", "challenges");
			Fill(ch, ch.transform, "coinText SkipAvailable skipText nextButton achievementButton leaderboardButton");
			// The skip text is localised but starts disabled.
			L(ch.skipText, "skip_in").enabled = false;
			foreach (Button b in new[] { ch.nextButton, ch.achievementButton, ch.leaderboardButton })
			{
				Tw(b.gameObject, "fadeIn");
				Tw(b.gameObject, "fadeOut", null, 0);
			}
			ch.challengeObjectsCurrent = new List<GameObject>();
			ch.challengeObjectsNext = new List<GameObject>();
			for (int i = 0; i < 3; i++)
			{
				// k keeps its own copy of i for the callbacks; rows sit at y 0, -150 and -300.
				int k = i; float y = -150 * i;
				// Current items start at x 0, and headOut moves them to x -500; next items start
				// at x 500, and headIn moves them to 0; the leading space in " skipButton" appends
				// it to Fill's field list for current items only.
				ch.challengeObjectsCurrent.Add(Item("challenge" + i, ch.transform, i, 0, y, "headOut", new Vector3(-500, y, 0), () => ch.PositionBack1(k), " skipButton"));
				ch.challengeObjectsNext.Add(Item("nextChallenge" + i, ch.transform, i, 500, y, "headIn", new Vector3(0, y, 0), () => ch.PositionBack2(k), ""));
			}
			ch.coinChallengeBonus = Go("coinChallengeBonus", ch.transform, true, false).On<TG_CoinChallengeBonus>();
			ch.coinChallengeBonus.coinText = Text("bonusText", ch.coinChallengeBonus.transform);
			return ch;
		}

		static GameObject Item(string name, Transform parent, int index, float x, float y, string id, Vector3 to, UnityAction done, string more)
		{
			TG_ChallengeItem it = Go(name, parent, true).On<TG_ChallengeItem>();
			it.transform.localPosition = new Vector3(x, y, 0);
			it.index = index;
			Fill(it, it.transform, "uncheckedBox checkedBox title currentProgress slider whiteImage ps" + more);
			// The white flash image has a "start" tween that fades it to alpha 0.
			Tw(it.whiteImage.gameObject, "start", null, 0);
			Tw(it.gameObject, id, done, 0, DOTweenAnimationType.LocalMove, to);
			return it.gameObject;
		}

		// Results: fadeIn completing starts the count-up; the buttons' group is the second tween list.
		static TG_ResultScreen Result(Transform canvas)
		{
			TG_ResultScreen r = Scr<TG_ResultScreen>("resultScreen", canvas);
			// Completing fadeIn calls StartAnimating; the returned animations object receives the
			// buttons' group below.
			TG_UIAnimations ui = Fades(r.gameObject, r.StartAnimating);
			Fill(r, r.transform, "titleText distanceText bestDistanceText newBest coinsEarned coinText iconCage slider destinationValue particle destParticle heroPlaceHolder screenShotCanvas");
			Text("bestLabel", r.transform, "", "best");
			L(r.newBest, "new_best");
			Go("hero", r.heroPlaceHolder.transform, true);
			Fill(r, r.screenShotCanvas.transform, "screenShotImage screenShotShareButton screenShotBackButton screenShotBlinds");
			r.screenShotBlinds.On<TG_Blinds>().fadeDuration = 0.3f;
			// The screenshot canvas starts inactive.
			r.screenShotCanvas.SetActive(false);
			r.phrases = new List<Text>();
			// phrase0 to phrase2 become hidden templates whose terms equal their names.
			for (int i = 0; i < 3; i++) r.phrases.Add(Tpl("phrase" + i, r.transform));
			r.heroLayerOrder = 5;

			GameObject buttons = Image("resultButtons", r.transform).gameObject;
			// The button group's own fadeIn and fadeOut form the second tween list, apart from the
			// screen's fades.
			ui.tweens2 = new List<DOTweenAnimation> { Tw(buttons, "fadeIn"), Tw(buttons, "fadeOut", null, 0) };
			// GameObject fields whose names end in "Button" get a Button; the others get an Image.
			Fill(r, buttons.transform, "nextButton backButton heroButton settingButton giftObject adObject gatchaObject fbShareButtonObject");
			Fill(r, r.giftObject.transform, "giftButton buttonGiftText timeText freeGiftText moreGiftText");
			Tpl(r.freeGiftText, "free_gift"); Tpl(r.moreGiftText, "more_gift");
			Fill(r, r.adObject.transform, "adButton buttonAdText thankyouLocalizeText");
			L(r.buttonAdText, "watch_ad"); L(r.thankyouLocalizeText, "thanks");
			Fill(r, r.gatchaObject.transform, "gatchaButton buttonGatchaText");
			L(r.buttonGatchaText, "gatcha");
			// The share holder is read back by reflection after Fill has created it.
			Transform fb = ((GameObject)Get(r, "fbShareButtonObject")).transform;
			Fill(r, fb, "fbShareButton fbShareText fbShareThanksText");
			L((Text)Get(r, "fbShareText"), "share"); L((Text)Get(r, "fbShareThanksText"), "share_thanks");
			return r;
		}

		static TG_AdScreen Ad(string name, Transform canvas)
		{
			TG_AdScreen ad = Scr<TG_AdScreen>(name, canvas);
			Text("adTitle", ad.transform, "", "bonus");
			Fill(ad, ad.transform, "checkerBG coinObject particle coinText play next white");
			// white is a GameObject field whose name does not end in "Button", so Fill gave it an
			// Image, which is taken here.
			ad.whiteImage = ad.white.GetComponent<Image>();
			ad.bonusCoinText = Text("bonusCoinText", ad.coinObject);
			ad.bonusCoins = new List<int> { 50, 100, 150 };
			ad.heroLayerOrder = 5;
			return ad;
		}

		// Hostage carousel: an overlay here (result screen's hero button), a scene of its own with differentScene. Returned active.
		public static TG_HostageSelectionScreen HostageScreen(Transform parent, bool differentScene)
		{
			TG_HostageSelectionScreen h = Image("hostageSelectionScreen", parent).gameObject.On<TG_HostageSelectionScreen>();
			Fades(h.gameObject);
			ScrollRect scroll = Go("scroll", h.transform, true).On<ScrollRect>();
			TG_ContentScrollHostage c = h.contentScrollHostage = Go("content", scroll.transform, true).On<TG_ContentScrollHostage>();
			c.scrollRect = scroll; c.differentScene = differentScene;
			c.unlockedMaterial = Mat("unlocked"); c.lockedMaterial = Mat("locked");
			Fill(c, h.transform, "heroNameText heroDescText pageNumberText rescuedText backButton");
			// The description gets an empty term, and the rescued label starts hidden.
			L(c.heroDescText, ""); L(c.rescuedText, "rescued").gameObject.SetActive(false);
			return h;
		}

		// ---- helpers ----
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		// An inactive screen (a panel Image) with its script.
		static T Scr<T>(string name, Transform parent) where T : Component
		{
			// The object is made inactive before the script is added, so in Unity the script's
			// Awake waits until the screen is first activated.
			GameObject go = Image(name, parent).gameObject;
			go.SetActive(false);
			return go.On<T>();
		}

		// Children named after fields of c, each of its field's type, linked to them as the inspector links.
		static void Fill(Component c, Transform parent, string fields)
		{
			foreach (string f in fields.Split(' '))
			{
				// GetField returns null for a name that is not an instance field of c, and
				// FieldType then throws; a double space in the list yields an empty name, which
				// fails the same way.
				FieldInfo fi = c.GetType().GetField(f, All);
				System.Type t = fi.FieldType;
				object v;
				// For example, a Text field gets a Text child, a GameObject field named
				// "nextButton" gets a Button's object, and a field of another type, such as a
				// Slider, gets a new child with that component added.
				if (t == typeof(Button)) v = Button(f, parent);
				else if (t == typeof(Text)) v = Text(f, parent);
				else if (t == typeof(Image)) v = Image(f, parent);
				else if (t == typeof(GameObject)) v = (f.EndsWith("Button") ? Button(f, parent) : (Component)Image(f, parent)).gameObject;
				else if (t == typeof(RectTransform) || t == typeof(Transform)) v = Go(f, parent, true).transform;
				else v = Go(f, parent, true).AddComponent(t);
				fi.SetValue(c, v);
			}
		}

		/// <summary>
		/// Both helpers look up instance fields, public or not, and throw if the name is missing.
		/// </summary>
		static void Set(object o, string field, object v) { o.GetType().GetField(field, All).SetValue(o, v); }
		static object Get(object o, string field) { return o.GetType().GetField(field, All).GetValue(o); }

		// Localised text (I2.Loc term); a template is hidden (its text is copied by the code).
		static Text L(Text t, string term) { t.gameObject.On<I2.Loc.Localize>().SetTerm(term); return t; }
		static Text Tpl(Text t, string term) { L(t, term).enabled = false; return t; }
		/// <summary>
		/// The template's term is its own name.
		/// </summary>
		static Text Tpl(string name, Transform parent) { return Tpl(Text(name, parent), name); }

		// Name and description under desc (the description is localised by the code's SetTerm).
		static void Desc(Component screen, GameObject desc)
		{
			// heroName and heroDesc are created under desc, and the description starts with an
			// empty term.
			Fill(screen, desc.transform, "heroName heroDesc");
			L((Text)Get(screen, "heroDesc"), "");
		}

		// A UI tween (real time: screens open while the game is paused): Fade to alpha, or Scale / LocalMove to v3.
		static DOTweenAnimation Tw(GameObject go, string id, UnityAction done = null, float alpha = 1,
			DOTweenAnimationType type = DOTweenAnimationType.Fade, Vector3 v3 = default(Vector3))
		{
			// Every UI tween lasts 0.3; alpha defaults to 1, so Tw(go, "fadeIn") fades to opaque,
			// while a call passing alpha 0 fades out.
			DOTweenAnimation a = Tween(go, id, 0.3f, done, type, alpha, v3);
			a.isIndependentUpdate = true;
			return a;
		}

		// TG_UIAnimations with the screen's fadeIn (onComplete as given) and fadeOut (disables it).
		static TG_UIAnimations Fades(GameObject go, UnityAction fadeInDone = null)
		{
			TG_UIAnimations ui = go.On<TG_UIAnimations>();
			// fadeIn comes first and fadeOut second, and fadeOut's completion disables the object;
			// tweens2 starts as an empty list, which the result screen replaces.
			ui.tweens = new List<DOTweenAnimation> { Tw(go, "fadeIn", fadeInDone), Tw(go, "fadeOut", ui.DisableGameObject, 0) };
			ui.tweens2 = new List<DOTweenAnimation>();
			return ui;
		}
	}
}
