/*
 * Shows a list of language entries with check marks, lets a tap switch the language manager's
 * current language, and closes with a fade. Refresh clears every check mark, re-checks each entry
 * whose id equals the manager's languageID, and reports that choice to both analytics services.
 * Show, LocalizeLanguage and Start all go through Refresh. Hide ignores repeat calls for 0.7
 * seconds through the fadingOut flag, and it resets the time scale unless the settings screen is
 * still open.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_LanguageItem : MonoBehaviour 
{
	/// <summary>
	/// Turned on only by Refresh, and only for an entry matching the current language.
	/// </summary>
	public GameObject checkMark;
	public string id;
}

public class TG_LanguageScreen : MonoBehaviour 
{
	public List<TG_LanguageItem> languages;
	/// <summary>
	/// Index of the last entry Refresh matched; it is left unchanged when no entry matches.
	/// </summary>
	public int selectedIndex = 0;

	public void FadeIn()
	{
		gameObject.GetComponent<TG_UIAnimations>().FadeIn();
	}

	public void FadeOut()
	{
		gameObject.GetComponent<TG_UIAnimations>().FadeOut();
	}
	
	/// <summary>
	/// Called with an entry's id. With no language manager it does nothing, not even the click
	/// sound. Otherwise it sets the id, applies it, and refreshes so the check mark moves.
	/// </summary>
	public void LocalizeLanguage(string id)
	{
		if(TG_LanguageManager.instance == null)
		{
			return;
		}

		TG_SoundManager.instance.playClickSound();
		
		TG_LanguageManager.instance.languageID = id;
		TG_LanguageManager.instance.SetLanguage();
		
		Refresh();
	}

	void Start()
	{
		Show();
	}

	public void Show()
	{
		Refresh();
		
		FadeIn();

		TG_GoogleAnalyticManager.instance.TrackScreen("Language Screen");
		
		Dictionary<string, string> dimensions = new Dictionary<string, string> 
		{
			{ "Screen", "Language Screen" }
		};
		
		TG_Appflyer.instance.TrackRichEvent("Game Screen", dimensions);
	}
	
	public void Hide()
	{
		if(!fadingOut)
		{
			FadeOut();
			fadingOut = true;
			
			// Clears the guard after 0.7 seconds, so calls to Hide within that window are ignored.
			DG.Tweening.DOVirtual.DelayedCall(0.7f, FadingOutMakeFalse);
			
			// Leaves the game paused while the settings screen is still showing.
			if(TG_StaticVars.instance != null && !TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
			{
				Time.timeScale = 1;
			}
		}
	}
	

	bool fadingOut = false;

	void FadingOutMakeFalse()
	{
		fadingOut = false;
	}

	void ListenToInput()
	{
		if(TG_StaticVars.instance == null)
		{
			return;
		}
		
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
		{
			Hide();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		ListenToInput();
	}

	public void Refresh()
	{
		if(TG_LanguageManager.instance == null)
		{
			return;
		}

		int i = 0;
		int count = languages.Count;

		// With two entries sharing an id, both stay checked and selectedIndex ends on the later
		// one. Each match is also tracked, so every Refresh, including the one in Show, sends a
		// Chosen Language event.
		for (i = 0; i < count; i++) 
		{
			languages[i].checkMark.SetActive(false);

			if(languages[i].id == TG_LanguageManager.instance.languageID)
			{
				languages[i].checkMark.SetActive(true);

				selectedIndex = i;

				if(TG_GoogleAnalyticManager.instance != null)
				{
					TG_GoogleAnalyticManager.instance.TrackEvent("Chosen Language", ""+languages[i].id, "", 1);

					Dictionary<string, string> dimensions = new Dictionary<string, string> 
					{
					{ "Chosen Language", ""+languages[i].id }
					};

					TG_Appflyer.instance.TrackRichEvent("Chosen Language", dimensions);
				}
			}
		}
	}
}
