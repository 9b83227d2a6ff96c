/*
 * Runs Heyzap incentivized and interstitial ads through one static instance. Start initializes the
 * SDK, shows a Chartboost interstitial, schedules a fetch and installs the display listener. The
 * listener drives the shared flags: a hide or completed incentivized view refetches, calls
 * GiveReward and sets adsShown, which makes isAdsAvailable return false until Update clears it
 * after delay seconds. GiveReward is gated by coinRewarded, which Update clears after coinDelay
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

using Heyzap;

// ReSharper disable CheckNamespace

public class TG_AdsManager : MonoBehaviour {

    public static TG_AdsManager instance;

    public bool adIsShowing = false;
    public bool adsShown = false;
    /// <summary>
    /// Seconds after an ad before isAdsAvailable can return true again.
    /// </summary>
    public float delay = 30;
    float delayCounter = 0;

    bool coinRewarded = false;
    /// <summary>
    /// Seconds during which a repeated GiveReward call shows nothing.
    /// </summary>
    float coinDelay = 10;
    float coinDelayCounter = 0;
    void Awake()
    {
        // A newly awoken instance replaces the stored one, destroying the earlier component.
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }

    void Update()
    {
        if (adsShown)
        {
            delayCounter += Time.deltaTime;
            if (delayCounter >= this.delay)
            {
                delayCounter = 0;
                adsShown = false;
            }
        }
        if (coinRewarded)
        {
            coinDelayCounter += Time.deltaTime;
            if (coinDelayCounter >= this.coinDelay)
            {
                coinDelayCounter = 0;
                coinRewarded = false;
            }
        }
    }

    void Start()
    {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

        HZInterstitialAd.ChartboostFetchForLocation("Default");

        HZInterstitialAd.ChartboostIsAvailableForLocation("Default");
        HZInterstitialAd.ChartboostShowForLocation("Default");
        // Invoke calls FetchAds by name two seconds later, so renaming the method breaks this
        // call.
        Invoke("FetchAds", 2);
        SetListener();
    }

    public void ShowAds()
    {
        // Incentivized ads take precedence; if neither type is loaded nothing is shown.
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
        else if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
        }
    }

    public void FetchAds()
    {
        // Fetches only the ad types not already loaded.
        if (!HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Fetch();
        }
        if (!HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Fetch();
        }
    }

    public bool isAdsAvailable()
    {
        if(adsShown == true)
        {
            return false;
        }
        if (HZIncentivizedAd.IsAvailable())
        {
            return true;
        }
        if (HZInterstitialAd.IsAvailable())
        {
            return true;
        }
        return false;
    }

    #region Ad Event Listener
    public void SetListener()
    {
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            if (adState.Equals("show"))
            {
                adIsShowing = true;
            }
            // Both hide and incentivized_result_complete call GiveReward; its coinRewarded gate
            // lets only the first call within coinDelay seconds open the reward screen.
            if (adState.Equals("hide"))
            {
                adIsShowing = false;
                FetchAds();
                GiveReward();
                this.adsShown = true;
            }

            if (adState.Equals("click"))
            {

            }
            if (adState.Equals("failed"))
            {
                // Failed shows and failed fetches retry after sixty seconds.
                Invoke("FetchAds", 60);
            }
            if (adState.Equals("available"))
            {

            }
            if (adState.Equals("fetch_failed"))
            {
                Invoke("FetchAds", 60);
            }
            // Game audio is muted while the ad plays sound and restored when it finishes.
            if (adState.Equals("audio_starting"))
            {
                TG_SoundManager.instance.MuteAll();
            }
            if (adState.Equals("audio_finished"))
            {
                TG_SoundManager.instance.EnableAll();
            }

            if (adState.Equals("incentivized_result_complete"))
            {
                FetchAds();
                GiveReward();
                this.adsShown = true;
            }

            // An unfinished incentivized view only refetches and grants no reward.
            if (adState.Equals("incentivized_result_incomplete"))
            {
                FetchAds();
            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);
    }


    #endregion
    #region Giving rewards

    public void GiveReward()
    {
        // adIsShowing is cleared even when the reward itself is skipped.
        adIsShowing = false;
        if (!coinRewarded)
        {
            TG_StaticVars.instance.adScreen.Show();
            coinRewarded = true;
            FetchAds();
        }
    }

    public void DontGiveReward()
    {
    }
    #endregion


}
