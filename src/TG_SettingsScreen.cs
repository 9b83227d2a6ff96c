/*
 * Drives a settings panel that has two layouts: Show builds the menu version with an opaque
 * background, back, credits and login controls and records a screen view, while ShowOnInGame
 * builds a pause overlay with a half-transparent background and resume and retry buttons. Each
 * setting uses a pair of buttons where only the one matching the current state is visible, and
 * clicking it calls the handler for the opposite state. That handler swaps the pair and writes the
 * new state to the sound manager, game manager or mobile manager. Update polls Escape and Z to
 * close the panel, and Hide restores normal time unless the tutorial holds the game frozen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TG_SettingsScreen : MonoBehaviour {

	public Button soundOn;
	public Button soundOff;
	public Button creditButton;
	public Button back;
	public Button resumeButton;
	public Button languageButton;
	public Button tutorialOn;
	public Button tutorialOff;
	public Button retryButton;
	public Button loginButton;
	public Button logoutButton;
	public Image whiteBG;
	public Image purpleBGTop;
	public Image purpleBGBot;
	public Image checkerBG;
    public Text title;
	public TG_LanguageScreen languageScreen;
	// Use this for initialization
	void Start () {
		// The listeners are crossed on purpose: the visible "on" button means sound is currently
		// on, so pressing it turns sound off, and the same holds for the tutorial pair.
		soundOn.onClick.AddListener(MakeSoundOff);
		soundOff.onClick.AddListener(MakeSoundOn);
		creditButton.onClick.AddListener(ShowCreditScreen);
        back.onClick.AddListener(Hide);
		resumeButton.onClick.AddListener (Hide);
		languageButton.onClick.AddListener (ShowLanguageSelection);
		tutorialOn.onClick.AddListener (MakeTutorialOff);
		tutorialOff.onClick.AddListener (MakeTutorialOn);
		retryButton.onClick.AddListener (RetryGame);

		loginButton.onClick.AddListener (Login);
		logoutButton.onClick.AddListener (Logout);
	}
	void RetryGame()
	{
		TG_SoundManager.instance.playClickSound ();
		// sceneName is set before FadeIn because the transition loads whatever sceneName holds
		// when its fade completes.
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene; 
		TG_Transition.instance.FadeIn ();
	}
	void ListenToInput()
	{
		// These early returns mean Escape or Z does nothing while the credit or language screen is
		// open, so a key press there does not close this panel behind it.
		if (TG_StaticVars.instance == null) {
			return;
		}
		if (TG_StaticVars.instance.creditScreen.gameObject.activeInHierarchy) {
			return;
		}
		if (languageScreen.gameObject.activeInHierarchy) {
			return;
		}

		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z)) {
			Hide ();
		}
	}
	void Update()
	{
		ListenToInput ();
	}

	void Login()
	{
        TG_SoundManager.instance.playClickSound();
		// Connect is only called when not already connected, but the buttons are swapped right
		// away without waiting for the result of Connect.
		if (!TG_MobileManager.instance.connected) {
			TG_MobileManager.instance.Connect (true);
			Debug.Log ("Login");
		}
		loginButton.gameObject.SetActive (false);
		logoutButton.gameObject.SetActive (true);
	}
	void Logout()
	{
        TG_SoundManager.instance.playClickSound();
		if (TG_MobileManager.instance.connected) {
			TG_MobileManager.instance.Disconnect ();
			Debug.Log ("Logout");
		}
		loginButton.gameObject.SetActive (true);
		logoutButton.gameObject.SetActive (false);
	}
	void MakeTutorialOn()
	{
		TG_SoundManager.instance.playClickSound ();
		tutorialOn.gameObject.SetActive (true);
		tutorialOff.gameObject.SetActive (false);
		TG_GameManager.instance.tutorialOn = true;
		// Before the game has started, the new flag is also applied through SetTutorial; once play
		// has begun, only the game manager flag changes.
		if (!TG_StaticVars.instance.gameStarted) {
			TG_StaticVars.instance.SetTutorial ();
		}
	}
	void MakeTutorialOff()
	{
		TG_SoundManager.instance.playClickSound ();
		tutorialOn.gameObject.SetActive (false);
		tutorialOff.gameObject.SetActive (true);
		TG_GameManager.instance.tutorialOn = false;
		if (!TG_StaticVars.instance.gameStarted) {
			TG_StaticVars.instance.SetTutorial ();
		}
	}
	void ShowLanguageSelection()
	{
		TG_SoundManager.instance.playClickSound ();
		languageScreen.gameObject.SetActive (true);
		languageScreen.Show ();
	}
	public void Show()
	{
		gameObject.SetActive (true);
		resumeButton.gameObject.SetActive (false);
		retryButton.gameObject.SetActive (false);
		back.gameObject.SetActive (true);
		creditButton.gameObject.SetActive (true);
		if (TG_MobileManager.instance.connected) {
			Debug.Log ("player is connected");
			loginButton.gameObject.SetActive (false);
			logoutButton.gameObject.SetActive (true);
		} else {
			Debug.Log ("player is disconnected");
			loginButton.gameObject.SetActive (true);
			logoutButton.gameObject.SetActive (false);
		}
		// Color is a struct, so the alpha has to be changed on a copy that is then assigned back;
		// 1 makes the background fully opaque in the menu layout.
		Color col = whiteBG.color;
		col.a = 1f;
		whiteBG.color = col;
		checkerBG.gameObject.SetActive (true);
		purpleBGBot.gameObject.SetActive (true);
		purpleBGTop.gameObject.SetActive (true);
        title.gameObject.SetActive(true);

		// Both layouts re-read the sound and tutorial state on every show, so the buttons match
		// the managers even if those values changed while the panel was hidden.
		Initialize ();

		// Check Tutorial
		if (TG_GameManager.instance.tutorialOn) {
			tutorialOn.gameObject.SetActive (true);
			tutorialOff.gameObject.SetActive (false);
		}
		else {
			tutorialOn.gameObject.SetActive (false);
			tutorialOff.gameObject.SetActive (true);
		}
		// Track Screen
        TG_GoogleAnalyticManager.instance.TrackScreen("Setting Screen");
        // The same screen view is also sent as an event whose "Screen" parameter names this panel.
        var eventParameters = new Dictionary<string, string>();
        eventParameters.Add("Screen", "Setting Screen");
        TG_Appflyer.instance.TrackRichEvent("Game Screen", eventParameters);
    
    }

	public void ShowOnInGame()
	{
		gameObject.SetActive (true);
		resumeButton.gameObject.SetActive (true);
		retryButton.gameObject.SetActive (true);
		back.gameObject.SetActive (false);
		creditButton.gameObject.SetActive (false);
		loginButton.gameObject.SetActive (false);
		logoutButton.gameObject.SetActive (false);
		Color col = whiteBG.color;
		// Half alpha lets the paused game show through, and the menu-only decorations and the
		// title are hidden.
		col.a = 0.5f;
		whiteBG.color = col;
		purpleBGBot.gameObject.SetActive (false);
		purpleBGTop.gameObject.SetActive (false);
		checkerBG.gameObject.SetActive (false);
        title.gameObject.SetActive(false);

		Initialize ();

		// Check Tutorial
		if (TG_GameManager.instance.tutorialOn) {
			tutorialOn.gameObject.SetActive (true);
			tutorialOff.gameObject.SetActive (false);
		}
		else {
			tutorialOn.gameObject.SetActive (false);
			tutorialOff.gameObject.SetActive (true);
		}
	}

	public void Hide()
	{
		TG_SoundManager.instance.playClickSound ();
		// ShowTap sets tutorialPaused and freezes time for tutorial messages, so closing this
		// panel during such a message leaves timeScale at 0 rather than resuming play underneath
		// the tutorial.
		if (!TG_StaticVars.instance.tutorialPaused) {
			Time.timeScale = 1f;
		}
		gameObject.SetActive (false);
	}
	void MakeSoundOff()
	{
		soundOff.gameObject.SetActive (true);
		soundOn.gameObject.SetActive (false);
		TG_SoundManager.instance.MuteAll ();
		TG_SoundManager.instance.playClickSound ();
	}
	void MakeSoundOn()
	{
		soundOff.gameObject.SetActive (false);
		soundOn.gameObject.SetActive (true);
		TG_SoundManager.instance.EnableAll ();
		TG_SoundManager.instance.playClickSound ();
	}
	void ShowCreditScreen()
	{
		TG_SoundManager.instance.playClickSound ();
		TG_StaticVars.instance.creditScreen.Show ();
	}
	/// <summary>
	/// Syncs only the sound pair with isSoundOn; the tutorial pair is synced separately by Show and
	/// ShowOnInGame.
	/// </summary>
	public void Initialize()
	{
		// Check Sound
		if (TG_SoundManager.instance.isSoundOn) {
			soundOn.gameObject.SetActive (true);
			soundOff.gameObject.SetActive (false);
		}
		else {
			soundOn.gameObject.SetActive (false);
			soundOff.gameObject.SetActive (true);
		}
	}
}
