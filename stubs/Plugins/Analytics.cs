// Stand-in for the Google Analytics and AppsFlyer plug-ins: what they are sent is kept in a list and logged; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics
{
	public static GoogleAnalytics Client;
	public readonly List<string> hits = new List<string>();

	public static void StartTracking()
	{
		if (Client == null) Client = new GoogleAnalytics();
		Client.Hit("app view");
	}

	public void SendEventHit(string category, string action, string label, int value) { Hit("event " + category + " / " + action + " / " + label + " / " + value); }
	public void SendTransactionHit(string id, string affiliation, string currencyCode, float revenue) { Hit("transaction " + id + " / " + affiliation + " / " + revenue + " " + currencyCode); }
	public void SendScreenHit(string screenName) { Hit("screen " + screenName); }

	void Hit(string hit) { hits.Add(hit); Debug.Log("GoogleAnalytics: " + hit); }
}

public static class AppsFlyer
{
	public static readonly List<string> calls = new List<string>();
	static string appsFlyerId;

	public static void setAppsFlyerKey(string key) { Call("setAppsFlyerKey " + key); }
	public static void setAppID(string appID) { Call("setAppID " + appID); }
	/// <summary>
	/// The callback method names are ignored and no callback ever comes in this stub, whereas the
	/// AppsFlyer plug-in reports its results by calling those methods on the named callback object.
	/// </summary>
	public static void createValidateInAppListener(string callbackObject, string onSuccess, string onFailure) { Call("createValidateInAppListener " + callbackObject); }
	public static void loadConversionData(string callbackObject, string onReceived, string onError) { Call("loadConversionData " + callbackObject); }
	public static void trackAppLaunch() { Call("trackAppLaunch"); }

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> p in eventValues) pairs.Add(p.Key + "=" + p.Value);
		Call("trackRichEvent " + eventName + " {" + string.Join(", ", pairs) + "}");
	}

	/// <summary>This install's id, made on first use.</summary>
	public static string getAppsFlyerId()
	{
		if (appsFlyerId == null) appsFlyerId = System.Guid.NewGuid().ToString("N");
		return appsFlyerId;
	}

	static void Call(string call) { calls.Add(call); Debug.Log("AppsFlyer: " + call); }
}
