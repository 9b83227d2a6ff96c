/*
 * Drives the post-run challenges screen: on Start it fills three challenge slots from
 * TG_ChallengeManager, and a chain of calls then animates each slot's progress in turn.
 * CheckChallengeCurrent, StartAnimatingChallenge, UpdateChallengeText and EndOfAnimatingChallenge
 * process one slot, and CheckNextChallenge advances currentIndex until all three are done. At that
 * point the skip buttons are enabled, the game is saved and the navigation buttons fade in. A
 * touch that begins during the count-up ends the animation at once. Each frame, Update refreshes
 * the coin total and a skip countdown read from the game data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using DG.Tweening;

public class TG_ChallengesScreen : MonoBehaviour
{
	public Button nextButton;
	public Button achievementButton;
	public Button leaderboardButton;
	public Text coinText;

	/// <summary>
	/// Parallel to challengeObjectsNext by slot index; Start caches the TG_ChallengeItem of each
	/// object into the matching script list.
	/// </summary>
	public List<GameObject> challengeObjectsCurrent;
	public List<GameObject> challengeObjectsNext;

	public TG_CoinChallengeBonus coinChallengeBonus;

	[HideInInspector]
	public List<TG_ChallengeItem> challengeScriptsCurrent;
	[HideInInspector]
	public List<TG_ChallengeItem> challengeScriptsNext;
	[HideInInspector]
	public Tweener[] challengeTweens;

	[HideInInspector]
	public int currentIndex;
	/// <summary>
	/// Value tweened by DOTween from the item's shown counter to the challenge's new counter, then
	/// copied into the progress text on each tick.
	/// </summary>
	int currentCounter;
	TG_ChallengeItem currentScript;
	TG_Challenge currentChallenge;

	/// <summary>
	/// Set by FadeOut. Once it is true, CheckChallengeCurrent stops animating and only reveals the
	/// skip and navigation buttons.
	/// </summary>
	bool animationComplete;
	/// <summary>
	/// Set by EnableSkipButton. Until then, Update hides the skip countdown label at the end of
	/// every frame.
	/// </summary>
	bool challengeAnimationCompleted;

	/// <summary>
	/// Guards GoToResult so repeated presses within its 0.7 s delay are ignored.
	/// </summary>
	bool fadingOut;

	void Awake(){
		coinText.text = ""+TG_Statistic.instance.coinWallet;
		nextButton.onClick.AddListener(GoToResult);
		achievementButton.onClick.AddListener(ShowAchievement);
		leaderboardButton.onClick.AddListener(ShowLeaderboard);

		// Submits the run distance, rounded down, as the leaderboard score.
		TG_MobileManager.instance.SubmitScore( Mathf.FloorToInt(TG_Statistic.instance.distanceCurrent) );
	}
	void ListenToInput(){
		if( TG_StaticVars.instance == null ){
			return;	
		}
		// Hotkeys are ignored while the settings screen is open.
		if ( TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy ){
			return;
		}
		if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z) ){
			GoToResult();
		}
	}
    public Text SkipAvailable;
    public Text skipText;
    void Update()
    {
        if (TG_Statistic.instance == null)
            return;

        coinText.text = "" + TG_Statistic.instance.coinWallet;
		ListenToInput();

        // While a skip cooldown remains, the countdown label is shown and the per-item skip
        // buttons are hidden; once it reaches zero the reverse happens.
        if (TG_DataFunction.instance.gameData.skipTime > 0)
        {
            if (!SkipAvailable.gameObject.activeInHierarchy)
            {
                SkipAvailable.gameObject.SetActive(true);
                SkipButtonSetActive(false);
            }

            float skipTime = TG_DataFunction.instance.gameData.skipTime;
            // Splits the seconds into h:m:s. For example, 3725 s gives 1 h, floor(125/60) = 2 min
            // and 5 s, which displays as "01:02:05" after zero padding.
            int hours = Mathf.FloorToInt(skipTime / 3600F);
            int minutes = Mathf.FloorToInt(skipTime % 3600F / 60F);
            int seconds = Mathf.FloorToInt(skipTime % 60F);

            string hoursT = "" + hours;
            if (hours < 10)
                hoursT = "0" + hours;

            string minutesT = "" + minutes;
            if (minutes < 10)
                minutesT = "0" + minutes;

            string secondsT = "" + seconds;
            if (seconds < 10)
                secondsT = "0" + seconds;


            SkipAvailable.text = skipText.text + "\n" + hoursT + ":" + minutesT + ":" + secondsT;
            SkipAvailable.font = skipText.font;
            SkipAvailable.fontSize = skipText.fontSize;

            // Turning the label off here makes the check above run again next frame, so the skip
            // buttons are re-hidden every frame until the challenge animation finishes.
            if (!challengeAnimationCompleted)
                SkipAvailable.gameObject.SetActive(false);
        }
        else
        {
            if (SkipAvailable.gameObject.activeInHierarchy)
            {
                SkipAvailable.gameObject.SetActive(false);
                SkipButtonSetActive(true);
            }
        }
    }

    /// <summary>
    /// Called once the challenge animations have finished or been bypassed. It makes the skip
    /// buttons clickable and sets the flag that lets Update keep the countdown visible.
    /// </summary>
    public void EnableSkipButton()
    {
        for (int i = 0, len = challengeScriptsCurrent.Count; i < len; i++)
        {
            TG_ChallengeItem ci = challengeScriptsCurrent[i];
            if (ci.skipButton != null)
            {
                ci.skipButton.interactable = true;
            }
        }

        SkipAvailable.gameObject.SetActive(true);

        challengeAnimationCompleted = true;

        TG_StaticVars.instance.allBackgrounds.SetActive(false);
    }

    public void SkipButtonSetActive(bool active)
    {
        for (int i = 0, len = challengeScriptsCurrent.Count; i < len; i++)
        {
            TG_ChallengeItem ci = challengeScriptsCurrent[i];
            if (ci.skipButton != null)
            {
                ci.skipButton.gameObject.SetActive(active);
            }
        }
    }
	void ShowAchievement(){
		TG_SoundManager.instance.playClickSound();
		TG_MobileManager.instance.ShowAchievements();
	}
	void ShowLeaderboard(){
		TG_SoundManager.instance.playClickSound();
		TG_MobileManager.instance.ShowLeaderBoard();
	}
	void GoToResult(){
		if( !fadingOut ){
			TG_SoundManager.instance.playClickSound();	
			FadeOut( );
			TG_StaticVars.instance.resultScreen.FadeIn( );
			TG_SaveLoad.Save();
			fadingOut = true;
			// The final true argument makes the delay ignore Time.timeScale, so the guard clears
			// even while the game is paused.
			DOVirtual.DelayedCall( 0.7f, FadingOutMakeFalse, true);
		}
	}
	void FadingOutMakeFalse(){
		fadingOut = false;
	}

	public void FadeIn( bool changeMusic = true ){
        SkipAvailable.gameObject.SetActive(false);

        gameObject.GetComponent<TG_UIAnimations>().FadeIn();

        if ( changeMusic )
			TG_SoundManager.instance.playMenuMusic();

		if( !TG_MobileManager.instance.connected )
			TG_MobileManager.instance.Connect( false );

		// Analytics and the AppsFlyer event are both sent only when the analytics manager exists.
		if( TG_GoogleAnalyticManager.instance != null ){
			TG_GoogleAnalyticManager.instance.TrackScreen("Challenges Screen");
			Dictionary<string,string> appsFlyerParam = new Dictionary<string,string>();
			appsFlyerParam.Add("Screen", "Challenges Screen");
			TG_Appflyer.instance.TrackRichEvent( "Game Screen", appsFlyerParam );
		}
	}
	public void FadeOut(  ){
        SkipAvailable.gameObject.SetActive(false);

        // Marks the animations as finished so any CheckChallengeCurrent call after leaving the
        // screen skips straight to showing the buttons.
        animationComplete = true;
		gameObject.GetComponent<TG_UIAnimations>().FadeOut(0f);
		nextButton.GetComponent<DOTweenAnimation>().DORestartById("fadeOut");
		achievementButton.GetComponent<DOTweenAnimation>().DORestartById("fadeOut");
		leaderboardButton.GetComponent<DOTweenAnimation>().DORestartById("fadeOut");
	}

	/// <summary>
	/// Runs after Awake. It rebuilds the script lists, resets each item, and fills all three
	/// current slots from TG_ChallengeManager.
	/// </summary>
	void Start(){
		challengeScriptsCurrent = new List<TG_ChallengeItem>();
		challengeScriptsNext = new List<TG_ChallengeItem>();
		challengeTweens = new Tweener[3];

		currentIndex = 0;

		for( int i =0, len = challengeObjectsCurrent.Count; i < len; i ++ ){
			TG_ChallengeItem script = challengeObjectsCurrent[i].GetComponent<TG_ChallengeItem>();
			script.Restart();
			challengeScriptsCurrent.Add( script );
		}
		for( int i =0, len = challengeObjectsNext.Count; i < len; i ++ ){
			TG_ChallengeItem script = challengeObjectsNext[i].GetComponent<TG_ChallengeItem>();
			script.Restart( );

			challengeScriptsNext.Add( script );
		}

		GetChallenges( );
	}


	public void GetChallenges( ){
		GetChallengeCurrent( 0 );
		GetChallengeCurrent( 1);
		GetChallengeCurrent( 2 );
	}
	/// <summary>
	/// With animation still allowed, this fetches the challenge after completion checking and
	/// animates its slot. Otherwise it ends the sequence immediately.
	/// </summary>
	public void CheckChallengeCurrent( int index ){
		if( !animationComplete ){
			currentScript = challengeScriptsCurrent[index];
			currentChallenge = TG_ChallengeManager.instance.CheckChallengeCompleted( index );
			StartAnimatingChallenge( index );
		}else{
            EnableSkipButton();

            nextButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
			achievementButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
			leaderboardButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
		}
	}
	public void StartAnimatingChallenge( int index ){
		// The count-up starts from the counter stored in the item by GetChallengeCurrent, which is
		// the value shown before this check.
		currentCounter = currentScript.currentCounter;
		// Nothing to animate when the value did not change or is not positive, so the final state
		// is written directly.
		if( currentChallenge.currentCounter == currentScript.currentCounter || currentChallenge.currentCounter <= 0 ){
			EndOfAnimatingChallenge();
		}else{

            if ( !isTouching( ) )
            {
                // Tweens the counter over one second. For example, an item showing 3 whose
                // challenge is now at 7 counts 3→4→…→7, with UpdateChallengeText rendering each
                // step.
                challengeTweens[index] = DOTween.To(() => currentCounter, x => currentCounter = x, currentChallenge.currentCounter, 1)
                    .OnComplete(EndOfAnimatingChallenge)
                    .OnUpdate(UpdateChallengeText);
            }
            else
            {
                EndOfAnimatingChallenge();
            }
		}
	}
	/// <summary>
	/// Runs on every tween tick. A touch that begins during the tween kills it and jumps to the
	/// final state, which gives tap-to-skip.
	/// </summary>
	void UpdateChallengeText(){
		if( !isTouching( ) ){
			TG_SoundManager.instance.playScoreCalcSound();

			currentScript.currentProgress.text = "" + currentCounter + "/" + currentChallenge.nextCounter;
			currentScript.slider.value = (float) currentCounter / currentChallenge.nextCounter;

			if( currentCounter >= currentChallenge.currentCounter ){
				if( currentIndex < challengeTweens.Length && challengeTweens[ currentIndex ] != null ){
					// Kill(false) stops the tween without snapping it to its end value.
					// EndOfAnimatingChallenge then writes the final values itself.
					challengeTweens[ currentIndex ].Kill(false);
				}
				EndOfAnimatingChallenge();
			}
		}else {
            if (currentIndex < challengeTweens.Length && challengeTweens[currentIndex] != null)
            {
                challengeTweens[currentIndex].Kill(false);
            }
            EndOfAnimatingChallenge();
        }
	}
	/// <summary>
	/// Writes the exact final values regardless of where the tween stopped. On completion it grants
	/// the bonus coins, and the chain does not advance from here.
	/// </summary>
	void EndOfAnimatingChallenge(){
		currentScript.currentProgress.text = "" + currentChallenge.currentCounter + "/" + currentChallenge.nextCounter;

        
        currentScript.slider.value = (float)currentChallenge.currentCounter / currentChallenge.nextCounter;

        if ( currentChallenge.completed ){
			TG_Statistic.instance.coinWallet += currentChallenge.bonusCoin;
			currentScript.CompleteAnimation();

			currentChallenge.SubmitAchievementComplete();
		}else{
			// An unfinished challenge moves straight on to the next slot. A completed one
			// continues only when CheckNextChallenge is called again, as PositionBack2 does.
			CheckNextChallenge( );
		}
	}

	public void CheckNextChallenge( ){

		currentIndex ++;

        Debug.Log("check next challenge = " + currentIndex);
		currentCounter = 0;
		// After slot 2 the index reaches 3: the sequence ends, progress is saved and the
		// navigation buttons fade in.
		if( currentIndex >= 3  ){	
            EnableSkipButton();
            TG_SaveLoad.Save();
			nextButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
			achievementButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
			leaderboardButton.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
		}else{
			CheckChallengeCurrent( currentIndex );
		}
	}
	/// <summary>
	/// Only touches in the Began phase during the current frame count, so a finger held down from
	/// earlier does not skip.
	/// </summary>
	bool isTouching(){
		for( int i = 0; i< Input.touchCount; i ++  ){
			if( Input.GetTouch(i).phase == TouchPhase.Began){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Waits 0.5 s of unscaled time, then refreshes only the titles and fonts of the three slots,
	/// leaving progress and checkboxes untouched.
	/// </summary>
	public void ChangeDesc( ){
		
		DOVirtual.DelayedCall( 0.5f, RealChangeDesc, true );
		Debug.Log("change desc");
		
	}

	void RealChangeDesc( ){
		Debug.Log("RealChangeDesc desc");
		GetChallengeCurrent( 0, true );
		GetChallengeCurrent( 1, true );
		GetChallengeCurrent( 2, true );
	}

	/// <summary>
	/// Fills a current slot from the manager. With textOnly set, only the title and font change.
	/// </summary>
	public void GetChallengeCurrent( int index, bool textOnly=false){
		TG_ChallengeItem script = challengeScriptsCurrent[ index];
		TG_Challenge challenge = TG_ChallengeManager.instance.GetChallengeInfo( index );

		script.title.text = challenge.description;

		script.title.font = challenge.font;
		script.title.fontSize = challenge.fontSize;

		if( !textOnly ){
			// The text is built before the clamp below, so a challenge with nextCounter 0 shows
			// "x/0" while the slider divides by 1.
			script.currentProgress.text = "" + challenge.currentCounter + "/" + challenge.nextCounter;

			Debug.Log("challenge.description = " + challenge.description);

			// Clamping to 1 avoids a division by zero for the slider value. The clamp is written
			// back to the challenge object.
			if( challenge.nextCounter <= 0 ){
				challenge.nextCounter = 1;
			}
			script.slider.value = (float)challenge.currentCounter/ challenge.nextCounter;
			// Stored as the starting point for the next StartAnimatingChallenge count-up.
			script.currentCounter = challenge.currentCounter;
			script.checkedBox.SetActive( false );
			script.uncheckedBox.SetActive( true );
		}
	}
	/// <summary>
	/// Same fill as the full GetChallengeCurrent, but for the incoming item in the same slot index,
	/// read from the same GetChallengeInfo source.
	/// </summary>
	public void GetChallengeNext( int index ){
		TG_ChallengeItem script = challengeScriptsNext[ index];
		TG_Challenge challenge = TG_ChallengeManager.instance.GetChallengeInfo( index );

		script.title.text = challenge.description;

		script.title.font = challenge.font;
		script.title.fontSize = challenge.fontSize;
		script.currentProgress.text = "" + challenge.currentCounter + "/" + challenge.nextCounter;

		if( challenge.nextCounter <= 0 ){
			challenge.nextCounter = 1;
		}
		script.slider.value = (float)challenge.currentCounter/ challenge.nextCounter;
		script.currentCounter = challenge.currentCounter;
		script.checkedBox.SetActive( false );
		script.uncheckedBox.SetActive( true );
	}

	/// <summary>
	/// Plays the swap tweens: the current item slides out and the next item for that slot slides
	/// in.
	/// </summary>
	public void ChangeChallenge( int index ){
		TG_ChallengeItem curr = challengeScriptsCurrent[index];
		TG_ChallengeItem nextt = challengeScriptsNext[index];

		curr.GetComponent<DOTweenAnimation>().DOPlayById("headOut");
		nextt.GetComponent<DOTweenAnimation>().DOPlayById("headIn");
	}

	/// <summary>
	/// Refills the current slot and puts its item back at x = 0.
	/// </summary>
	public void PositionBack1( int index ){
		GetChallengeCurrent( index );
		TG_ChallengeItem curr = challengeScriptsCurrent[index];
		Vector3 pos = curr.transform.localPosition;
		pos.x = 0f;
		curr.transform.localPosition = pos;
	}
	/// <summary>
	/// Refills the current slot, moves the next-row item back to x = 500, then resumes the chain
	/// with the following slot.
	/// </summary>
	public void PositionBack2( int index ){
		GetChallengeCurrent( index );
		TG_ChallengeItem nextt = challengeScriptsNext[index];
		Vector3 pos = nextt.transform.localPosition;
		pos.x = 500;
		nextt.transform.localPosition = pos;
		CheckNextChallenge(  );
	}
}
