using UnityEngine;

/*
To send a Custom Event use:
	TG_GoogleAnalyticManager.instance.TrackEvent(category, action, label, value);
	category: This is a required parameter to group similar actions together.
	action: This is a required parameter to define your event type. To help keep your reports clean, it's recommended you use a relatively small number of action types and use the label to add further detail to events.
	label: This is an optional parameter to provide further detail about events.
	value: This is an optional numerical value associated with the event.
	
To send a Custom Transaction use:
	TG_GoogleAnalyticManager.instance.TrackTransaction(id, affiliation, currencyCode, revenue);
	id: Unique identifier for parent transaction (e.g. '1235').
	affiliation: Affiliation or store name (e.g. 'Gilt Groupe').
	currencyCode: Currency code for the given transaction. Must be ISO 4217 compliant (e.g. 'USD', 'EUR', 'GBP').
	revenue: Total revenue associated with transaction. This value should include any shipping or tax costs.
	
To send a Custom Screen use:
	TG_GoogleAnalyticManager.instance.TrackScreen(screenName);
	screenName: Screen's name (e.g. "Title Screen", "Gameplay", "Menu Screen", ...)

 */
public class TG_GoogleAnalyticManager : MonoBehaviour{

	public static TG_GoogleAnalyticManager instance;
	
	/// <summary>
	/// A newer manager replaces the older one: the previous component is destroyed and this one
	/// becomes the static instance.
	/// </summary>
	void Awake() {
		if (instance != null) {
			Destroy (instance);
		}
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		GoogleAnalytics.StartTracking ();// Initiates Google Analytics, and logs the initial AppView (session count, recurring users)
	}
	
	/// <summary>
	/// value defaults to 0, so callers may omit it.
	/// </summary>
	public void TrackEvent(string category, string action, string label, int value = 0){// logs Basic Events
		// Hits sent before tracking has a client are dropped, not queued. Every Track method uses
		// the same guard.
		if (GoogleAnalytics.Client == null) return;
			GoogleAnalytics.Client.SendEventHit(category, action, label, value);
	}
	
	public void TrackTransaction(string id, string affiliation, string currencyCode, float revenue){// logs Basic Ecommerce
		if (GoogleAnalytics.Client == null) return;
		GoogleAnalytics.Client.SendTransactionHit(id, affiliation, currencyCode, revenue);
	}
	
	public void TrackScreen(string screenName){// logs basic screen hits:
		if (GoogleAnalytics.Client == null) return;
		GoogleAnalytics.Client.SendScreenHit(screenName);
	}
}
