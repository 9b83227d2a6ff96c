/*
 * Plays the hostage-rescue reward screen. Start picks a hostage, unlocks it, builds its display
 * copies and decides through showHero whether the bonus will be a costume or coins. Show starts a
 * chain of tweens whose OnComplete callbacks run ShowWhite, DelayWhite, ShowCongratulation and
 * ScaleHero in turn, ending with the reward button. Pressing that button flashes white, and
 * GetBonus swaps in the bonus. A further press of next, or Escape or Z, hides the screen and
 * saves. gotBonus and selectedHostage carry the state across these steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_PrincessScreen : MonoBehaviour 
{
	public RectTransform cage;
	public GameObject white;
	public Image checkerBG;
	public RectTransform hero;
	public GameObject title;
	public GameObject desc;
	public Button play;
	public Button back;
	public Button next;
	public Button getReward;

	public Text coinText;
	public Text heroName;
	public Text heroDesc;
	public RectTransform hostageParent;
	public RectTransform bonusHero;
	public RectTransform bonusCoin;
	public Text bonusCoinText;
	public ParticleSystem particle;
	public Text newText;
	public Text heroText;
	public Transform congratulation;

	/// <summary>
	/// Sorting order given to the character and base SpriteRenderers of every copy built here.
	/// </summary>
	public int heroLayerOrder;
	private Image whiteImage;

	/// <summary>
	/// Set by GetBonus; once true, the next press of next or getReward hides the screen instead of
	/// granting again.
	/// </summary>
	private bool gotBonus;

	private TG_Hostage selectedHostage;
	private bool showHero;

    void Start () 
	{
		SelectHostage ();
		ReplaceCurrentHostage ();
		ReplaceCurrentHostageBig ();
		// showHero is decided before the line below clears isLocked. Only a hostage that was still
		// locked and has a bonus costume gives that costume; every other case gives coins.
		if(selectedHostage.bonusCostume != null && selectedHostage.isLocked)
		{
			ReplaceBonusHero ();
			showHero = true;
		}
		else
			showHero = false;

		selectedHostage.isLocked = false;
		// A random, already unlocked hostage is in the list already.
		if (!TG_HostageManager.instance.unlockedHostages.Contains (selectedHostage))
			TG_HostageManager.instance.unlockedHostages.Add (selectedHostage);

		coinText.text = "" + TG_Statistic.instance.coinWallet;
		whiteImage = white.GetComponent<Image> ();
		next.onClick.AddListener (OnNextButtonClicked);
		play.onClick.AddListener (Restart);
		getReward.onClick.AddListener (OnNextButtonClicked);
	}


	void ListenToInput()
	{
		// Polled from Update only while the next button is active, which happens after a bonus is
		// shown. While the settings screen is open, the keys are left to it.
		if (TG_StaticVars.instance == null)
			return;

		if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
			return;

		if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Z)) // skip
			Hide ();
	}

	/// <summary>
	/// Picks a locked hostage, or a random one when none is locked, and logs the rescue.
	/// </summary>
	void SelectHostage()
	{
		// When FindLockedHostage gives null, a random hostage is used; Start then chooses costume
		// or coins from that hostage's isLocked flag.
		selectedHostage = TG_HostageManager.instance.FindLockedHostage ();
		if (selectedHostage == null)
		{
			selectedHostage = TG_HostageManager.instance.GetRandomHostage ();

		}

		TG_GoogleAnalyticManager.instance.TrackEvent ("Hostage Saved", selectedHostage.id, selectedHostage.name, 1);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Hostage ID", selectedHostage.id);
		parameters.Add("Hostage Name", selectedHostage.name);
		TG_Appflyer.instance.TrackRichEvent ("Hostage Saved", parameters);
	}

	void ReplaceCurrentHostage()
	{
		// Each child is detached before Destroy, because Destroy waits until the end of the frame;
		// without SetParent(null), childCount would not drop and the loop would never end.
		while (hostageParent.childCount > 0) 
		{
			Transform child = hostageParent.GetChild(0);
			child.SetParent(null);
			GameObject.Destroy(child.gameObject);
		}

		// SetParent with worldPositionStays false keeps the 200 scale as a local scale under the
		// parent. This small copy shows only the character with both bases hidden, while the big
		// copy shows its unlocked base.
		GameObject newHostageSelection = Instantiate (selectedHostage.hostageSelectionPrefab);
		RectTransform rectTransform = newHostageSelection.GetComponent<RectTransform> ();
		rectTransform.localScale = new Vector3(200, 200, 1);
		rectTransform.position = new Vector3(0, 0, 0);
		newHostageSelection.transform.SetParent (hostageParent, false);
		TG_HeroSelection selection = newHostageSelection.GetComponent<TG_HeroSelection> ();
		selection.character.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;
		selection.baseLocked.SetActive (false);
		selection.baseUnlocked.SetActive (false);
	}

	void ReplaceCurrentHostageBig()
	{
		while (hero.childCount > 0) 
		{
			Transform child = hero.GetChild(0);
			child.SetParent(null);
			GameObject.Destroy(child.gameObject);
		}

		GameObject newHostageSelection = Instantiate (selectedHostage.hostageSelectionPrefab);
		RectTransform rectTransform = newHostageSelection.GetComponent<RectTransform> ();
		rectTransform.localScale = new Vector3(200, 200, 1);
		rectTransform.position = new Vector3(50, 50, 0);
		newHostageSelection.transform.SetParent (hero, false);
		TG_HeroSelection selection = newHostageSelection.GetComponent<TG_HeroSelection> ();
		selection.character.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;
		selection.baseLocked.SetActive (false);
		selection.baseUnlocked.SetActive (true);
		selection.baseUnlocked.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
	}

	/// <summary>
	/// Same build as ReplaceCurrentHostageBig but from the bonus costume's prefab; Start calls it
	/// only when a bonus costume exists.
	/// </summary>
	void ReplaceBonusHero()
	{
		while (bonusHero.childCount > 0) 
		{
			Transform child = bonusHero.GetChild(0);
			child.SetParent(null);
			GameObject.Destroy(child.gameObject);
		}

		GameObject newCostumeSelection = Instantiate (selectedHostage.bonusCostume.costumeSelectionPrefab);
		RectTransform rectTransform = newCostumeSelection.GetComponent<RectTransform> ();
		rectTransform.localScale = new Vector3(200, 200, 1);
		rectTransform.position = new Vector3(50, 50, 0);
		newCostumeSelection.transform.SetParent (bonusHero, false);
		TG_HeroSelection selection = newCostumeSelection.GetComponent<TG_HeroSelection> ();
		selection.character.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;
		selection.baseLocked.SetActive (false);
		selection.baseUnlocked.SetActive (true);
		selection.baseUnlocked.GetComponent<SpriteRenderer> ().sortingOrder = heroLayerOrder;
	}


	// Update is called once per frame
	void Update () 
	{
		coinText.text = "" + TG_Statistic.instance.coinWallet;
		if (next.gameObject.activeInHierarchy)
			ListenToInput ();
	}

	void Restart()
	{
		TG_SoundManager.instance.playClickSound ();
		if (selectedHostage && selectedHostage.bonusCostume != null)
        {
			// A bonus costume becomes the selected costume before the transition to the in-game
			// scene. This happens whenever the hostage has one, even if coins were given instead.
			TG_CostumeManager.instance.selectedCostume = selectedHostage.bonusCostume;
        }
		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn ();
	}

	public void Show()
	{
		gotBonus = false;
		this.gameObject.SetActive (true);
		RunPrincess ();
	}

	public void Hide()
	{
		// Every hide calls TG_SaveLoad.Save, after the unlock and coin changes made on this
		// screen.
		this.gameObject.SetActive (false);
		TG_SaveLoad.Save ();
	}

	void OnNextButtonClicked()
	{
		TG_SoundManager.instance.playClickSound ();
		if (!gotBonus) 
		{
			// The overlay alpha is reset to 0 so the flash starts from transparent even if an
			// earlier fade left it opaque.
			Color color = whiteImage.color;
			color.a = 0.0f;
			whiteImage.color = color;
			white.SetActive (true);
			// The screen flashes to white over 0.2 s and the bonus is swapped in under the flash,
			// so the change is hidden. A tap again during the flash replaces it, so the bonus is
			// given once.
			whiteImage.DOKill();
			whiteImage.DOFade(1, 0.2f).OnComplete(GetBonus);
		}
		else 
		{
			Hide ();
		}
	}

	void GetBonus()
	{
		// gotBonus is set as soon as the flash peaks, so any later press goes to Hide. The
		// hostage, title and description are hidden under the white before exactly one bonus view
		// is built.
		gotBonus = true;
		whiteImage.DOFade(0, 0.2f);
		hero.gameObject.SetActive (false);
		title.SetActive (false);
		desc.SetActive (false);
		if (showHero) {
			ShowBonusHero ();
		} else 
		{
			ShowBonusCoin ();
		}
	}

	void ShowBonusHero()
	{
		bonusHero.localScale = new Vector3 (0.01f, 0.01f, 1.0f);
		bonusHero.gameObject.SetActive (true);
		particle.Play ();

		bonusHero.DOScale (2.0f, 0.5f).SetEase (Ease.OutBounce);

		// This is checked before isLocked is cleared below, so newText and heroText pop in only
		// when this rescue is what unlocks the costume.
		if (selectedHostage && selectedHostage.bonusCostume != null && selectedHostage.bonusCostume.isLocked)
        {
			newText.gameObject.SetActive (true);
			heroText.gameObject.SetActive (true);
			newText.transform.localScale = new Vector3 (0.01f, 0.01f, 1.0f);
			heroText.transform.localScale = new Vector3 (0.01f, 0.01f, 1.0f);
			newText.transform.DOScale (1.0f, 0.5f).SetEase (Ease.OutBounce);
			heroText.transform.DOScale (1.0f, 0.5f).SetEase (Ease.OutBounce);
        }

		selectedHostage.bonusCostume.isLocked = false;
		heroName.text = selectedHostage.bonusCostume.name;
		heroDesc.GetComponent<I2.Loc.Localize> ().SetTerm (selectedHostage.bonusCostume.languageID);
		// HideWhite deactivates the overlay once it has faded out.
		whiteImage.DOFade(0, 0.2f).OnComplete(HideWhite);
		title.SetActive (true);
		desc.SetActive (true);
        // After a costume bonus, both next and play are offered, and getReward is removed.
        next.gameObject.SetActive(true);
        play.gameObject.SetActive(true);
        getReward.gameObject.SetActive(false);

		TG_GoogleAnalyticManager.instance.TrackEvent ("Bonus Hero From Hostage Saved", selectedHostage.bonusCostume.id, selectedHostage.bonusCostume.name, 1);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Hostage ID", selectedHostage.id);
		parameters.Add("Hostage Name", selectedHostage.name);
		parameters.Add("Bonus Hero ID", selectedHostage.bonusCostume.id);
		parameters.Add("Bonus Hero Name", selectedHostage.bonusCostume.name);
		TG_Appflyer.instance.TrackRichEvent ("Bonus Hero From Hostage Saved", parameters);
	}

	void ShowBonusHeroName()
	{
	}

	void ShowBonusCoin()
	{
		bonusCoinText.text = "" + selectedHostage.bonusCoin;
		// Both the total and the wallet grow by bonusCoin; for example, bonusCoin 50 and a wallet
		// of 120 give 170, which Update shows on the next frame.
		TG_Statistic.instance.coinTotal += selectedHostage.bonusCoin;
		TG_Statistic.instance.coinWallet += selectedHostage.bonusCoin;

		bonusCoin.localScale = new Vector3 (0.01f, 0.01f, 1.0f);
		bonusCoin.gameObject.SetActive (true);
		particle.Play ();

		bonusCoin.DOScale (2.5f, 0.5f).SetEase (Ease.OutBounce).OnComplete(ShowBonusCoinName);
		whiteImage.DOFade(0, 0.2f).OnComplete(HideWhite);
		title.SetActive (false);
		desc.SetActive (false);
        next.gameObject.SetActive(true);
        play.gameObject.SetActive(false);
        getReward.gameObject.SetActive(false);
		TG_GoogleAnalyticManager.instance.TrackEvent ("Bonus Coin From Hostage Saved", selectedHostage.id, selectedHostage.name, selectedHostage.bonusCoin);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Hostage ID", selectedHostage.id);
		parameters.Add("Hostage Name", selectedHostage.name);
		parameters.Add("Bonus Coin", "" + selectedHostage.bonusCoin);
		TG_Appflyer.instance.TrackRichEvent("Bonus Coin From Hostage Saved", parameters);
	}

	void ShowBonusCoinName()
	{
	}

	public void RunPrincess()
	{
		// Everything is reset to hidden except the cage, so the reveal starts the same way
		// whatever a previous show left on screen.
		play.gameObject.SetActive (false);
        back.gameObject.SetActive(false);
		next.gameObject.SetActive (false);
        getReward.gameObject.SetActive(false);
		title.SetActive (false);
		desc.SetActive (false);
		white.SetActive (false);
		cage.gameObject.SetActive (true);
		hero.gameObject.SetActive (false);
		Vector3 shakeStart = cage.rotation.eulerAngles;
		Vector3 shakeEnd = cage.rotation.eulerAngles;
		shakeStart.z = -10;
		shakeEnd.z = 10;
		cage.rotation = Quaternion.Euler (shakeStart);
		// The cage swings between -10 and +10 degrees in 0.3 s legs, and 5 Yoyo loops end on +10
		// after 1.5 s. The checker colour pulses toward yellow in step, and its OnComplete starts
		// the white flash.
		cage.DORotate (shakeEnd, 0.3f).SetLoops (5, LoopType.Yoyo);
		checkerBG.DOColor (new Color (1, 1, 0), 0.3f).SetLoops (5, LoopType.Yoyo).OnComplete(ShowWhite);
	}

	void ShowWhite()
	{
		Color color = whiteImage.color;
		color.a = 0.0f;
		whiteImage.color = color;
		white.SetActive (true);
		whiteImage.DOFade (1, 0.2f).OnComplete(DelayWhite);
	}

	/// <summary>
	/// This runs while the screen is fully white, so the cage is hidden and the checker reset to
	/// white unseen before the overlay fades into the congratulation.
	/// </summary>
	void DelayWhite()
	{
		whiteImage.DOFade (0, 0.2f).OnComplete(ShowCongratulation);
		cage.gameObject.SetActive (false);
		checkerBG.color = new Color (1, 1, 1, 1);
	}

	/// <summary>
	/// Pops in over 0.5 s with one full turn. The delayed pair starts 2.0 s after this call and
	/// shrinks it with a second turn, and that rotation's OnComplete, at about 2.5 s, hands over to
	/// ScaleHero.
	/// </summary>
	void ShowCongratulation()
	{
		congratulation.gameObject.SetActive (true);
		Vector3 scale = congratulation.localScale;
		scale.Set (0.01f, 0.01f, 0.01f);
		congratulation.localScale = scale;
		congratulation.DOScale (1.0f, 0.5f).SetEase (Ease.OutBounce);
		congratulation.DORotate (new Vector3 (10f, 0f, 360f), 0.5f, RotateMode.FastBeyond360);
		congratulation.DOScale (0.01f, 0.5f).SetDelay (2.0f).SetEase (Ease.InBounce);
		congratulation.DORotate (new Vector3 (10f, 0f, 720f), 0.5f, RotateMode.FastBeyond360).SetDelay (2.0f).OnComplete(ScaleHero);
	}

	/// <summary>
	/// Ends the reveal: the big hostage pops in with its name and localized description, and only
	/// getReward is offered, since next waits until the bonus is granted.
	/// </summary>
	void ScaleHero()
	{
		congratulation.gameObject.SetActive (false);
		hero.localScale = new Vector3 (0.01f, 0.01f, 1.0f);
		hero.gameObject.SetActive (true);
		hero.DOScale (2.0f, 0.5f).SetEase (Ease.OutBounce);
		particle.Play ();
		heroName.text = selectedHostage.name;
		heroDesc.GetComponent<I2.Loc.Localize> ().SetTerm (selectedHostage.languageID);
		whiteImage.DOFade(0, 0.2f).OnComplete(HideWhite);
		title.SetActive (true);
		desc.SetActive (true);
        next.gameObject.SetActive(false);
        getReward.gameObject.SetActive(true);
	}

	void ShowName()
	{
	}

	void HideWhite()
	{
		white.SetActive (false);
	}
}
