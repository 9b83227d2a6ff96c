/*
 * Shows and hides a credits panel. Show activates it and reports the screen to the analytics
 * services; Hide plays a click and deactivates it. Escape or Z also hides it once TG_StaticVars
 * exists. RestartPlace puts the scrolled content back at local y -155 and resets speedUsed to
 * speed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_CreditScreen : MonoBehaviour {

	public GameObject objectScroll;
	public float speed;
	public float endY;
	private float speedUsed;
	public Button back;

	// Use this for initialization
	void Start () 
	{
		back.onClick.AddListener(Hide);
	}
	
	// Update is called once per frame
	void Update () 
	{
		ListenToInput();
	}

	void ListenToInput()
	{
		if(TG_StaticVars.instance == null)
			return;

		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
		{
			Hide();			
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);

		TG_GoogleAnalyticManager.instance.TrackScreen("Credit Screen");	
		Dictionary<string , string> appsFlyerParam = new Dictionary<string, string>();
		appsFlyerParam.Add("Screen" , "Credit Screen");
		TG_Appflyer.instance.TrackRichEvent("Game Screen" , appsFlyerParam);
	}
	public void Hide()
	{
		TG_SoundManager.instance.playClickSound();
		gameObject.SetActive(false);
	}

	public void RestartPlace()
	{
		RectTransform scrollTransform = objectScroll.GetComponent<RectTransform>();
		Vector3 scrollPos = scrollTransform.localPosition;
		scrollPos.y = -155f;

		scrollTransform.localPosition = scrollPos;
		speedUsed = speed;
	}
}
