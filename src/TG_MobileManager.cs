using UnityEngine;

/// <summary>
/// Game services (sign-in, leaderboard, achievements), the rate prompt's state and the device id.
/// Kept across scenes.
/// </summary>
public class TG_MobileManager : MonoBehaviour {

	public static TG_MobileManager instance;

	public bool rateDone;
	public bool rateCanShow = true;
	public int rateCounter;
	public int rateCounterUntilShowsUp = 3;
	public string androidURL;
	public string leaderboardID;
	[HideInInspector]
	public string deviceID;
	[HideInInspector]
	public string oldDeviceID;
	[HideInInspector]
	public bool connected;

	void Awake(){
		if(instance != null) Destroy(instance);
		instance = this;
	}

	/// <summary>
	/// Signs in to the game services; askedByPlayer is true when the player pressed a button.
	/// </summary>
	public void Connect(bool askedByPlayer){
		connected = UM_GameServiceManager.Connect(askedByPlayer);
	}

	public void Disconnect(){
		UM_GameServiceManager.Disconnect();
		connected = false;
	}

	public void SubmitScore(int score){
		if(connected) UM_GameServiceManager.SubmitScore(leaderboardID, score);
	}

	public void UnlockAchievement(string achievementID){
		if(connected) UM_GameServiceManager.UnlockAchievement(achievementID);
	}

	/// <summary>
	/// Opens the achievements when signed in, else asks to sign in.
	/// </summary>
	public void ShowAchievements(){
		if(connected) UM_GameServiceManager.ShowAchievementsUI();
		else Connect(true);
	}

	public void ShowLeaderBoard(){
		if(connected) UM_GameServiceManager.ShowLeaderBoardUI(leaderboardID);
		else Connect(true);
	}

	/// <summary>
	/// Takes this device's id; the saved one stays in oldDeviceID.
	/// </summary>
	public void RegisterDevice(){
		deviceID = SystemInfo.deviceUniqueIdentifier;
	}
}
