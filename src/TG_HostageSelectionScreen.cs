/*
 * Opens and closes the hostage selection screen. FadeIn activates the object, refreshes the
 * hostage scroll and plays the fade, reporting the screen only when the analytics manager exists.
 * FadeOut fades out and resumes normal time.
 */
using UnityEngine;
using System.Collections.Generic;
public class TG_HostageSelectionScreen : MonoBehaviour 
{
	public TG_ContentScrollHostage contentScrollHostage;
	public bool startFadeIn = false;

	public int heroLayerOrder = 4;

	void Start()
	{
		// Only a screen flagged startFadeIn opens itself and starts the menu music at scene start.
		if(startFadeIn)
		{
			TG_SoundManager.instance.playMenuMusic();

			FadeIn();
		}
	}

	public void FadeIn()
	{
		gameObject.SetActive(true);
		contentScrollHostage.Show();
		gameObject.GetComponent<TG_UIAnimations>().FadeIn();

		if(TG_GoogleAnalyticManager.instance != null)
		{
			TG_GoogleAnalyticManager.instance.TrackScreen("Hostage Screen");
			
			Dictionary<string, string> dimensions = new Dictionary<string, string> 
			{
				{ "Screen", "Hostage Screen" }
			};
			
			TG_Appflyer.instance.TrackRichEvent("Game Screen", dimensions);
		}
	}
	
	public void FadeOut()
	{
		gameObject.GetComponent<TG_UIAnimations>().FadeOut();
		Time.timeScale = 1;
	}
}
