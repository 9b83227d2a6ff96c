using UnityEngine;

/// <summary>
/// The chosen language, kept across scenes.
/// </summary>
public class TG_LanguageManager : MonoBehaviour {

	public static TG_LanguageManager instance;

	public string languageID;

	void Awake(){
		if(instance != null) Destroy(instance); instance = this;
	}

	/// <summary>
	/// Applies languageID to the localisation, then refreshes the texts the open in-game screens
	/// copied from localised templates.
	/// </summary>
	public void SetLanguage(){
		I2.Loc.LocalizationManager.CurrentLanguage = languageID;

		if(TG_StaticVars.instance == null) return;
		if(TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy) TG_StaticVars.instance.resultScreen.ChangeTitleLanguage();
		if(TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy) TG_StaticVars.instance.challengesScreen.ChangeDesc();
	}
}
