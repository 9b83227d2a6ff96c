/*
 * Runs the main menu's title and buttons. Init caches each element's DOTweenAnimation and hooks up
 * the buttons. Show and Hide then play the tweens with id "show" or "hide" on all of them, and the
 * showing and hiding flags block a repeat call until MakeShowComplete or MakeHideComplete clears
 * them. The hero and hostage buttons switch scenes through TG_Transition, while the flag and
 * settings buttons open an overlay and freeze game time. Init has to run before Show, Hide or
 * MakeHideComplete, which use the cached tween fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_MainMenuBar : MonoBehaviour 
{
	public GameObject title;
	public GameObject title2;
	public GameObject heroButton;
	public GameObject settingButton;
	public GameObject touchToStartText;
	public GameObject moreGamesButton;
	public GameObject flagButton;
	public Image flagImage;
	public GameObject hostageButton;
	public GameObject fbHolderObject;
	public GameObject fbButtonObject;

	public TG_LanguageScreen languageScreen;
	public Sprite[] flagSprites;

	public string heroScene = "SelectHeroScene";
	public string hostageScene = "SelectHostageScene";
	/// <summary>
	/// These flags are public for other scripts to poll but hidden from the Inspector; showing and
	/// hiding act as the re-entry guards for Show and Hide.
	/// </summary>
	[HideInInspector]
	public bool showComplete;
	[HideInInspector]
	public bool showing;
	[HideInInspector]
	public bool hideComplete;
	[HideInInspector]
	public bool hiding;


    /// <summary>
    /// Filled by Init and null until then.
    /// </summary>
    private DOTweenAnimation titleAnim;
	private DOTweenAnimation titleAnim2;
	private DOTweenAnimation heroButtonAnim;
	private DOTweenAnimation settingButtonAnim;
	private DOTweenAnimation touchToStartAnim;
	private DOTweenAnimation moreGamesAnim;
	private DOTweenAnimation flagAnim;
	private DOTweenAnimation hostageAnim;
    private DOTweenAnimation facebookAnim;
    void Start()
    {
        fbHolderObject.SetActive(false);
    }

    /// <summary>
    /// Call once: a second call would add every click listener again, so a single click would run
    /// its handler twice.
    /// </summary>
    public void Init()
    {
        titleAnim = title.GetComponent<DOTweenAnimation>();
        titleAnim2 = title2.GetComponent<DOTweenAnimation>();
        heroButtonAnim = heroButton.GetComponent<DOTweenAnimation>();
        settingButtonAnim = settingButton.GetComponent<DOTweenAnimation>();
        touchToStartAnim = touchToStartText.GetComponent<DOTweenAnimation>();
        moreGamesAnim = moreGamesButton.GetComponent<DOTweenAnimation>();
        flagAnim = flagButton.GetComponent<DOTweenAnimation>();
        hostageAnim = hostageButton.GetComponent<DOTweenAnimation>();
        facebookAnim = fbButtonObject.GetComponent<DOTweenAnimation>();

		settingButton.GetComponent<Button>().onClick.AddListener(ShowSetting);
		heroButton.GetComponent<Button>().onClick.AddListener(ShowHeroSelection);
		moreGamesButton.GetComponent<Button>().onClick.AddListener(ShowMoreGames);
		hostageButton.GetComponent<Button>().onClick.AddListener(ShowHostage);
		flagButton.GetComponent<Button>().onClick.AddListener(ShowFlag);

		TG_StaticVars.instance.languageScreen.Refresh();

	}

	void Update()
	{
		// Skipped until the shared TG_StaticVars instance exists.
		if (TG_StaticVars.instance == null)
			return;
		
		// Each frame the flag button takes the sprite of the Image on the selected language entry,
		// so a choice made in the language screen appears without any event.
		int index = TG_StaticVars.instance.languageScreen.selectedIndex;
		flagImage.sprite = 
			TG_StaticVars.instance.languageScreen.languages[index].GetComponent<Image> ().sprite;
	}

	void ShowHostage()
	{
		TG_SoundManager.instance.playClickSound ();
		ChangeScene (this.hostageScene);
	}

	void ShowFlag()
	{
		TG_SoundManager.instance.playClickSound();
		languageScreen.gameObject.SetActive (true);
		languageScreen.Show ();
		// A time scale of 0 halts scaled time while the language screen is open.
		Time.timeScale = 0.0f;
	}

	void ShowMoreGames()
	{
        Application.OpenURL ("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID&hl=en");
	}

	void ShowSetting()
	{
		TG_SoundManager.instance.playClickSound ();
		TG_StaticVars.instance.settingScreen.Show ();
		Time.timeScale = 0.0f;
		// The time scale was set to 0 on the line above, so savedTimeBeforePowerUp holds 0 here.
		TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
	}

	void ShowHeroSelection()
	{
		TG_SoundManager.instance.playClickSound();
		ChangeScene(this.heroScene);
	}

	/// <summary>
	/// Both scene buttons come through here; the name is written to TG_Transition before FadeIn is
	/// started.
	/// </summary>
	public void ChangeScene(string sceneName)
	{
		TG_Transition.instance.sceneName = sceneName;
		TG_Transition.instance.FadeIn ();
	}

	public void MakeShowComplete()
	{
		showComplete = true;
		showing = false;
	}

	/// <summary>
	/// DOKill(true) completes each tween before killing it, so every element is left at its final
	/// pose before the bar is deactivated. The touch-to-start tween also has its pause state
	/// toggled first.
	/// </summary>
	public void MakeHideComplete()
	{
		hideComplete = true;
		hiding = false;
		titleAnim.DOKill(true);
		titleAnim2.DOKill(true);
		heroButtonAnim.DOKill(true);
		settingButtonAnim.DOKill(true);
        touchToStartAnim.DOTogglePause();
		touchToStartAnim.DOKill(true);
		moreGamesAnim.DOKill(true);
		flagAnim.DOKill(true);
		hostageAnim.DOKill(true);
		facebookAnim.DOKill(true);
        this.gameObject.SetActive(false);
        
	}

	/// <summary>
	/// Ignored while a show is running; showComplete stays false until MakeShowComplete. Also marks
	/// the menu as played on TG_GameManager and reports the screen when TG_GoogleAnalyticManager
	/// exists.
	/// </summary>
	public void Show()
	{
		if (!showing)
		{
			showing = true;
			showComplete = false;
			titleAnim.DOPlayById ("show");
			titleAnim2.DOPlayById ("show");
			heroButtonAnim.DOPlayById ("show");
			settingButtonAnim.DOPlayById ("show");
			touchToStartAnim.DOPlayById ("show");
			moreGamesAnim.DOPlayById ("show");
			flagAnim.DOPlayById ("show");
			hostageAnim.DOPlayById ("show");
			facebookAnim.DOPlayById ("show");

			TG_GameManager.instance.mainMenuPlayed = true;

			if(TG_GoogleAnalyticManager.instance != null)
				TG_GoogleAnalyticManager.instance.TrackScreen("Main Screen");

			if(TG_GoogleAnalyticManager.instance != null)
			{
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("Screen", "Main Screen");
				TG_Appflyer.instance.TrackRichEvent ("Game Screen", parameters);
			}
		}
	}

	/// <summary>
	/// Ignored while a hide is running. Alongside the menu's hide tweens, it starts the in-game
	/// menu bar image's "fadeIn" tween, so that bar appears as the menu leaves.
	/// </summary>
	public void Hide()
	{
		if (!hiding)
		{
			hiding = true;
			hideComplete = false;
			titleAnim.DOPlayById ("hide");
			titleAnim2.DOPlayById ("hide");
			heroButtonAnim.DOPlayById ("hide");
			settingButtonAnim.DOPlayById ("hide");
			touchToStartAnim.DOPlayById ("hide");
			moreGamesAnim.DOPlayById ("hide");
			flagAnim.DOPlayById ("hide");
			hostageAnim.DOPlayById ("hide");
			facebookAnim.DOPlayById ("hide");

			TG_StaticVars.instance.inGameMenuBar.imageParent.GetComponent<DOTweenAnimation> ().DOPlayById ("fadeIn");
		}
	}
		
}
