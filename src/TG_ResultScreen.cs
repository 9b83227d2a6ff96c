/*
 * Drives the end-of-run result screen. Awake adds the run's distance to the stored progress and
 * saves, and FadeIn rebuilds the hero and texts. StartAnimating then chains three tweens:
 * distance, then coins, then progress toward the current destination, each ending by starting the
 * next. A touch that begins during the chain skips ahead, either by completing a tween or by
 * killing it and calling its end step directly. Update refreshes wallet, gift timer, ad and share
 * elements every frame, and accepts Escape or Z to restart only after animationComplete is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class TG_ResultScreen : MonoBehaviour {

	public Button nextButton;
	public Button backButton;
	public Button heroButton;
	public Button settingButton;
	public Button giftButton;
	public Button adButton;
	public Button gatchaButton;

	public Text coinText;
	public Image iconCage;

	public GameObject screenShotCanvas;
	public Image screenShotImage;
	public Button screenShotShareButton;
	public Button screenShotBackButton;
	public GameObject screenShotBlinds;

	public GameObject giftObject;
	public GameObject adObject;
	public GameObject gatchaObject;

	public Text buttonGiftText;
	public Text buttonAdText;
	public Text buttonGatchaText;
	public Text timeText;
	public Text thankyouLocalizeText;

	public Text titleText;
	public Text distanceText;
	public Text bestDistanceText;
	public Text coinsEarned;
	public Text newBest;

	public ParticleSystem particle;
	public GameObject heroPlaceHolder;

	public Slider slider;

	public Text destinationValue;
	public int destinationCurrent = 0;
	public ParticleSystem destParticle;
	/// <summary>
	/// Keeps destParticle from playing twice when both the tween update and the end step see the
	/// destination reached.
	/// </summary>
	bool destParticlePlayed = false;
	Tweener destTween;

	int distCurrent = 0;
	int coinCurrent = 0;
	Tweener distTween, coinTween;

	Texture2D snapShot;

	/// <summary>
	/// Stored progress from before this run's distance was added in Awake; the slider counts up
	/// from it.
	/// </summary>
	float distanceLast;

	public int heroLayerOrder;

	/// <summary>
	/// Set once the destination step has run; it stops the tween updates and turns on Escape/Z
	/// handling in Update.
	/// </summary>
	bool animationComplete = false;

	public Text freeGiftText;
	public Text moreGiftText;

	void Awake()
	{
        coinText.text = "" + TG_Statistic.instance.coinWallet;
        backButton.onClick.AddListener(GoToChallenge);
        nextButton.onClick.AddListener(Restart);
        heroButton.onClick.AddListener(GoToHeroSelection);
        settingButton.onClick.AddListener(ShowSetting);
        giftButton.onClick.AddListener(ShowGift);
        gatchaButton.onClick.AddListener(ShowGatcha);
        adButton.onClick.AddListener(ShowAds);
        fbShareButton.onClick.AddListener(ShareToFacebook);

        newBest.enabled = false;

        // The old total is read before adding to it: with 120 stored and an 80 m run, the stored
        // total becomes 200 while the slider starts at 120, and StartAnimatingSlider later
        // animates between the two.
        distanceLast = TG_Statistic.instance.distanceLast;
        TG_Statistic.instance.distanceLast += TG_Statistic.instance.distanceCurrent;
        SetSliderPercentage(distanceLast, TG_Statistic.instance.distanceLast, TG_Statistic.instance.destinationCurrent);

        TG_SaveLoad.Save();
	}

    void Start()
    {
        fbShareButtonObject.SetActive(false);
    }

    /// <summary>
    /// Escape or Z restarts only when no overlay screen, ad or screenshot canvas is up, so a back
    /// key used on an overlay does not also restart the run.
    /// </summary>
    void ListenToInput()
    {
        if (TG_StaticVars.instance == null)
        {
            return;
        }
        if (TG_StaticVars.instance.hostageSelectionScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (TG_StaticVars.instance.giftScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (TG_StaticVars.instance.gatchaScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (TG_StaticVars.instance.adScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (TG_StaticVars.instance.shareBonusScreen.gameObject.activeInHierarchy)
        {
            return;
        }
        if (TG_AdsManager.instance.adIsShowing)
        {
            return;
        }
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
        {
            if (!screenShotCanvas.gameObject.activeInHierarchy)
            {
                Restart();
            }
        }
    }

	void ShowAds()
	{
		TG_AdsManager.instance.ShowAds ();
	}

	void ShowSetting()
	{
		TG_SoundManager.instance.playClickSound ();
		TG_StaticVars.instance.settingScreen.Show();
	}
	void ShowGift()
	{
		TG_SoundManager.instance.playClickSound ();
		TG_StaticVars.instance.giftScreen.Show();
	}
	void ShowGatcha()
	{
		TG_SoundManager.instance.playClickSound ();
		TG_StaticVars.instance.gatchaScreen.Show();
	}
	/// <summary>
	/// Shared by ShowPrincess and GoToHeroSelection: either one blocks both for 0.7 s until
	/// FadeInMakeFalse clears it.
	/// </summary>
	bool fadingIn = false;
	
	void ShowPrincess()
	{
        // Reaching the destination resets stored progress to 0, moves on to the next destination
        // and shows the slider empty as 0/new target before the princess screen opens.
        if (!fadingIn)
        {
            Vector3 scaleTemp = iconCage.gameObject.transform.localScale;
            scaleTemp.Set(1, 1, 1);
            iconCage.gameObject.transform.localScale = scaleTemp;
            TG_Statistic.instance.distanceLast = 0;
            TG_Statistic.instance.destinationCounter++;
            TG_Statistic.instance.CalculateCurrentDestination();

            destinationValue.text = "0/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent);

            slider.value = 0;

            TG_StaticVars.instance.princessScreen.Show();

            fadingIn = true;
            Invoke("FadeInMakeFalse", 0.7f);
        }
	}

	void FadeInMakeFalse()
	{
		fadingIn = false;
	}

    /// <summary>
    /// Example: valueInitial 120 and valueEnd 150 give the text 120/150 and a slider value of 0.8.
    /// </summary>
    public void SetSliderPercentage(float valueInitial, float valueStart, float valueEnd)
    {
        destinationValue.text = "" + Mathf.Floor(valueInitial) + "/" + Mathf.Floor(valueEnd);
        float percentage = valueInitial / valueEnd;
        slider.value = percentage;
    }

	public void StartAnimatingSlider()
	{
		destParticlePlayed = false;

        // Tweens from the pre-run total to the new total over 1.5 s, for example from 120 up to
        // 200.
        int progressTarget = Mathf.FloorToInt(TG_Statistic.instance.distanceLast);
        destinationCurrent = Mathf.FloorToInt(distanceLast);

        destTween = DOTween.To(() => destinationCurrent, x => destinationCurrent = x, progressTarget, 1.5f).OnUpdate(UpdateDestinationText).OnComplete(EndOfAnimatingDestination);
	}

	void UpdateDestinationText()
	{
		// A touch or an already finished chain cuts the tween and jumps straight to the final
		// values.
		if(!isTouching() && !animationComplete)
		{
			destinationValue.text = ""+destinationCurrent + "/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent);

			float percentage = destinationCurrent / TG_Statistic.instance.destinationCurrent;

			slider.value = percentage;

			// The particle fires on the first update where the slider value reaches 1, not only at
			// the end.
			if(slider.value >= 1 && !destParticlePlayed)
			{
				destParticlePlayed = true;
				destParticle.Play();
			}
			TG_SoundManager.instance.playScoreCalcSound();
		} else
		{
			destTween.Kill(false);
			EndOfAnimatingDestination();
		}
	}

	void EndOfAnimatingDestination()
	{
        destinationValue.text = "" + Mathf.FloorToInt(TG_Statistic.instance.distanceLast) + "/" + Mathf.Floor(TG_Statistic.instance.destinationCurrent);

        float percentage = TG_Statistic.instance.distanceLast / TG_Statistic.instance.destinationCurrent;

		slider.value = percentage;

        // When the new total meets or passes the destination, the particle plays unless an update
        // already played it, and ShowPrincess runs.
        if (TG_Statistic.instance.distanceLast >= TG_Statistic.instance.destinationCurrent)
		{
			if(!destParticlePlayed)
			{
				destParticlePlayed = true;
				destParticle.Play();
			}
			ShowPrincess();
		}

		animationComplete = true;

		gameObject.GetComponent<TG_UIAnimations>().FadeIn2();
	}

	void ShareToFacebook()
	{
        TG_SoundManager.instance.playClickSound();
        // When not logged in, only the login is started; sharing happens on a later tap once the
        // login status reports true.
        if (TG_FacebookController.instance != null)
        {
            if (TG_FacebookController.instance.GetLoginStatus())
            {
                TG_FacebookController.instance.FBShare();
            }
            else
            {
                TG_FacebookController.instance.FBLogin();
            }
        }
    }

	void GoToChallenge()
	{
		TG_SoundManager.instance.playClickSound();
		FadeOut();
		TG_StaticVars.instance.challengesScreen.FadeIn(false);
	}

	void GoToHeroSelection()
	{
        if (!fadingIn)
        {
            TG_SoundManager.instance.playClickSound();

            TG_StaticVars.instance.hostageSelectionScreen.FadeIn();

            fadingIn = true;
            Invoke("FadeInMakeFalse", 0.7f);
        }
	}

	void Restart()
	{
		TG_SoundManager.instance.playClickSound();

        TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
        TG_Transition.instance.FadeIn();
	}

	/// <summary>
	/// Opens the screen: shown values are reset to 0 so StartAnimating can count them up, and the
	/// rate popup may be raised.
	/// </summary>
	public void FadeIn()
	{
		ChangeToCurrentHero();
		PutTextValues();
		gameObject.GetComponent<TG_UIAnimations>().FadeIn();
		GetRandomTitle();

		buttonAdText.gameObject.SetActive(true);
		thankyouLocalizeText.gameObject.SetActive(false);

		if(TG_AdsManager.instance.isAdsAvailable())
		{
			adObject.SetActive(true);
		} else
		{
			adObject.SetActive(false);
		}

		TG_GoogleAnalyticManager.instance.TrackScreen ("Result Screen");

        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("Screen", "Result Screen");

        TG_Appflyer.instance.TrackRichEvent("Game Screen", eventValue);

        // The rate popup is counted only while it is allowed and not yet done; with
        // rateCounterUntilShowsUp at 3, every third result screen shows it and the count restarts
        // at 0.
        if (TG_MobileManager.instance.rateCanShow && !TG_MobileManager.instance.rateDone)
		{
			TG_MobileManager.instance.rateCounter += 1;
			if(TG_MobileManager.instance.rateCounter >= TG_MobileManager.instance.rateCounterUntilShowsUp)
			{
				TG_StaticVars.instance.rateUsScreen.Show();
				TG_MobileManager.instance.rateCounter = 0;
			}
		}
	}

	public void FadeOut()
	{
		gameObject.GetComponent<TG_UIAnimations>().FadeOut(0);
		gameObject.GetComponent<TG_UIAnimations>().FadeOut2();
	}

	public void StartAnimating()
	{
		// FloorToInt turns, for example, 87.6 m into 87 for the integer tween.
		int distanceTarget = Mathf.FloorToInt(TG_Statistic.instance.distanceCurrent);

		if (!isTouching()) {
			distTween = DOTween.To(() => distCurrent, x => distCurrent = x, distanceTarget, 1f).OnUpdate(UpdateDistanceText).OnComplete (EndOfAnimatingDistance);
		} else
		{
			// This carries the chain through the coins and the slider.
			EndOfAnimatingDistance();
		}
	}

	void UpdateDistanceText()
	{
		// A touch or a finished chain kills the tween without completing it and calls the end step
		// by hand, so the chain still advances.
		if (!isTouching() && !animationComplete)
		{
			if (distanceText != null)
			{
				distanceText.text = "" + distCurrent + " m";
			}
		} else
		{
			distTween.Kill(false);
			EndOfAnimatingDistance();
		}
		TG_SoundManager.instance.playScoreCalcSound();
	}

	void EndOfAnimatingDistance()
	{
		// The chain continues to the coins only when distanceText is assigned.
		if (distanceText != null)
		{
			distanceText.text = "" + Mathf.FloorToInt(TG_Statistic.instance.distanceCurrent) + " m";
			// Only a strictly greater distance counts as a new best: the label, particle and best
			// text update and the stored best is raised.
			if(TG_Statistic.instance.distanceCurrent > TG_Statistic.instance.distanceBest)
			{
				newBest.enabled = true;

				particle.Play();

				bestDistanceText.text = distanceText.text;

				TG_Statistic.instance.distanceBest = TG_Statistic.instance.distanceCurrent;
			}

			StartAnimatingCoin();
		}
	}

	public void StartAnimatingCoin()
	{
		int coinTarget = TG_Statistic.instance.coinCurrent;

		// The coin tween runs only when coins were earned and nothing has cut the chain; otherwise
		// the end step runs at once.
		if (!isTouching() && !animationComplete && coinTarget > 0)
		{
			coinTween = DOTween.To(() => coinCurrent, x => coinCurrent = x, coinTarget, 1f).OnUpdate(UpdateCoinText).OnComplete (EndOfAnimatingCoin);
		} else
		{
			EndOfAnimatingCoin();
			// A touch or a finished animation ends the slider at once (Kill(true) runs its
			// OnComplete); with no coins earned it runs on.
			if (isTouching() || animationComplete)
				destTween.Kill(true);
		}
	}

	void UpdateCoinText()
	{
		// A touch kills the coin tween and calls the end step directly, which starts the slider.
		if (!isTouching())
		{
			coinsEarned.text = "" + coinCurrent;
			TG_SoundManager.instance.playScoreCalcSound();
		} else
		{
			coinTween.Kill(false);
			EndOfAnimatingCoin();
		}
	}

	void EndOfAnimatingCoin()
	{
		coinsEarned.text = "" + TG_Statistic.instance.coinCurrent;

		StartAnimatingSlider();
	}

	void CheckInput()
	{
		// Kill(true) completes a tween and fires its OnComplete, so a tap advances the chain just
		// as a natural finish would.
		for (int i = 0; i < Input.touchCount; i++)
		{
			if(Input.GetTouch(i).phase == TouchPhase.Began)
			{
				if(distTween != null)
					distTween.Kill(true);

				if(coinTween != null)
					coinTween.Kill(true);
			}
		}

	}

	/// <summary>
	/// Distance and coins start at 0 for the count-up; the best text shows the stored best, which
	/// EndOfAnimatingDistance may overwrite.
	/// </summary>
	void PutTextValues()
	{
        distanceText.text = "" + 0 + " m";
        bestDistanceText.text = "" + Mathf.FloorToInt(TG_Statistic.instance.distanceBest) + " m";
        coinsEarned.text = "" + 0;
    }

	public List<Text> phrases;
	int phraseIndex = 0;
	void GetRandomTitle()
	{
		// Random.Range with ints excludes the upper bound, so index runs from 0 to Count-1;
		// phrases must not be empty.
		int index = Random.Range(0,phrases.Count);

		// Text, font and size are copied from the chosen template Text, and the index is kept for
		// RealChangeTitle.
		titleText.text = phrases[index].text;
		titleText.font = phrases[index].font;
		titleText.fontSize = phrases[index].fontSize;

		phraseIndex = index;

		Debug.Log("titleText = " + phrases[index].text);
	}

	public void ChangeTitleLanguage()
	{
		// Waits 0.5 s, then rereads the chosen phrase's text, so a change made to that template
		// Text in the meantime reaches the title; font and size are not copied again.
		DOVirtual.DelayedCall(.5f, RealChangeTitle);
	}

	void RealChangeTitle()
	{
		titleText.text = phrases[phraseIndex].text;
	}

	void ChangeToCurrentHero()
	{
		// The old hero's anchored position is read before it is destroyed, so the new costume
		// takes the same spot.
		Transform oldCostumeChild = heroPlaceHolder.transform.GetChild(0);
		Vector3 posHero = oldCostumeChild.GetComponent<RectTransform>().anchoredPosition;
		Destroy(oldCostumeChild.gameObject);

		// Destroy is deferred to the end of the frame, so the old child still exists while the new
		// one is built.
		GameObject costume = Instantiate(TG_CostumeManager.instance.selectedCostume.costumeSelectionPrefab);

		Vector3 scaleTemp = costume.transform.localScale;
		scaleTemp.Set(1, 1, 1);
		costume.transform.localScale = scaleTemp;

		TG_HeroSelection heroSelection = costume.GetComponent<TG_HeroSelection>();

		heroSelection.ForResultScreen();

		SpriteRenderer sprite = heroSelection.character.GetComponent<SpriteRenderer>();
		// heroLayerOrder sets where the hero sprite draws relative to the other renderers on the
		// screen.
		sprite.sortingOrder = heroLayerOrder;

		// SetParent with false keeps local values, so the scale of 1 set above holds under the
		// placeholder.
		costume.transform.SetParent(heroPlaceHolder.transform, false);
		costume.GetComponent<RectTransform>().anchoredPosition = posHero;
	}

	// Update is called once per frame
	void Update () {
		CheckInput();

        coinText.text = "" + TG_Statistic.instance.coinWallet;

        // The gatcha button shows only while the wallet covers its price.
        if (TG_Statistic.instance.coinWallet >= TG_StaticVars.instance.gatchaScreen.price) {
            gatchaObject.SetActive(true);
        } else {
            gatchaObject.SetActive(false);
        }

        if (TG_DataFunction.instance.gameData.giftTime > 0)
        {
            buttonGiftText.text = moreGiftText.text;
            buttonGiftText.font = moreGiftText.font;
            buttonGiftText.fontSize = moreGiftText.fontSize;

            // Example: giftTime 5430.2 s gives second 5431, hour 1 and minute 30 (1831/60 in
            // integer division), shown as 01:31; the minute is raised by one unless it is already
            // 59.
            int second = Mathf.CeilToInt(TG_DataFunction.instance.gameData.giftTime);
            int hour = second / 3600;
            int minute = Mathf.CeilToInt((second % 3600) / 60);

            string hourText = "" + hour;
            if (hour < 10)
            {
                hourText = "0" + hour;
            }
            int minuteFinal = minute;
            if (minute < 59)
            {
                minuteFinal = minute + 1;
            }

            string minuteText = "" + minuteFinal;

            if (minuteFinal < 10)
            {
                minuteText = "0" + minuteFinal;
            }

            timeText.text = "" + hourText + ":" + minuteText + "";

            timeText.gameObject.SetActive(true);
            giftButton.gameObject.SetActive(false);
        } else
        {
            buttonGiftText.text = freeGiftText.text;
            buttonGiftText.font = freeGiftText.font;
            buttonGiftText.fontSize = freeGiftText.fontSize;

            timeText.gameObject.SetActive(false);
            giftButton.gameObject.SetActive(true);
        }

		// Once an ad has been shown, the ad button gives way to the thanks text.
		if (adObject.activeInHierarchy && TG_AdsManager.instance.adsShown)
		{
			adButton.gameObject.SetActive(false);
			buttonAdText.gameObject.SetActive(false);
			thankyouLocalizeText.gameObject.SetActive(true);
		}

		if(animationComplete)
		{
			ListenToInput();
		}

        // Once the share bonus is granted, the share button is replaced by the thanks text.
        if(TG_FacebookController.instance.GetBonusStatus())
        {
            fbShareButton.gameObject.SetActive(false);
            fbShareThanksText.gameObject.SetActive(true);
            fbShareText.gameObject.SetActive(false);
        } else
        {
            fbShareButton.gameObject.SetActive(true);
            fbShareThanksText.gameObject.SetActive(false);
            fbShareText.gameObject.SetActive(true);
        }
	}

	[SerializeField]
	[Header("Facebook Share Element")]
	private GameObject fbShareButtonObject;

	[SerializeField]
	private Button fbShareButton;
	[SerializeField]
	private Text fbShareText;
	[SerializeField]
	private Text fbShareThanksText;

    private bool bonusShareGiven = false;

	/// <summary>
	/// True only in the frame a touch begins; a held finger does not count, so holding still lets
	/// the tweens run.
	/// </summary>
	bool isTouching()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			if(Input.GetTouch(i).phase == TouchPhase.Began)
			{
				return true;
			}
		}

		return false;
	}
}
