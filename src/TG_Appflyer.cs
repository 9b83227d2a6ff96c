/*
 * Configures AppsFlyer on start with its key, app ID and the callback object and method names for
 * purchase validation and conversion data, then tracks the launch and a launch event;
 * TrackRichEvent is reachable through the static instance.
 */
using UnityEngine;
using System.Collections.Generic;
// ReSharper disable CheckNamespace

public class TG_Appflyer : MonoBehaviour
{
    public static TG_Appflyer instance = null;

    void Awake()
    {
        if (instance != null)
        {
            // A later instance replaces the stored one and destroys the earlier component.
            Destroy(instance);
        }
        instance = this;
    }

    public void TrackRichEvent(string title, Dictionary<string, string> dict)
    {
        AppsFlyer.trackRichEvent(title, dict);
    }

	void Start ()
    {
        AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("YOUR_APP_ID");
		AppsFlyer.createValidateInAppListener ("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
		AppsFlyer.loadConversionData ("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
		AppsFlyer.trackAppLaunch ();
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("Game Launched", "Launched");
       
        AppsFlyer.trackRichEvent("Game Launched", dict);

    }
	
	void Update ()
    {
		
	}
}
