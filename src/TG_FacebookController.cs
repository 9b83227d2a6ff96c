using UnityEngine;

/// <summary>
/// Facebook login and sharing; the first successful share gives the share bonus. Kept across scenes.
/// </summary>
public class TG_FacebookController : MonoBehaviour {

	public static TG_FacebookController instance;

	public string shareURL;
	public string shareTitle;

	bool loggedIn;
	bool bonusGiven;

	void Awake(){
		if(instance != null) Destroy(instance);
		instance = this;
	}

	public bool GetLoginStatus(){
		return loggedIn;
	}

	public void FBLogin(){
		loggedIn = FB.LogIn();
	}

	public void FBShare(){
		if(!FB.ShareLink(shareURL, shareTitle)) return;
		if(bonusGiven) return;
		bonusGiven = true;
		TG_StaticVars.instance.shareBonusScreen.Show();
	}

	/// <summary>
	/// True once the share bonus has been given.
	/// </summary>
	public bool GetBonusStatus(){
		return bonusGiven;
	}
}
