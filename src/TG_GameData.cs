using System;
using System.Collections.Generic;

/// <summary>
/// Everything saved to disk (BinaryFormatter), filled by TG_DataFunction.
/// </summary>
[Serializable]
public class TG_GameData {

	[Serializable]
	public class ChallengeData {
		public string id;
		public bool completed;
		public int counter;
	}

	public List<string> unlockedCustomIds = new List<string>();
	public List<string> unlockedHostageIds = new List<string>();
	public List<ChallengeData> challenges = new List<ChallengeData>();
	// In slot order.
	public List<string> currentChallengesID = new List<string>();

	public string selectedCustomId;
	public string languageID;
	// 1 on, anything else off.
	public int isTutorialOn = 1;

	public int jumpTimes;
	public float distanceLast;
	public float distanceTotal;
	public float distanceBest;
	public float destinationCurrent;
	public float destinationCounter;
	public int coinTotal;
	public int coinWallet;
	public int enemyKilledTotal;
	public int getPowerUpTotal;

	public DateTime lastDate;
	public bool rateDone;
	public int rateCounter;
	public string deviceID;

	// Seconds left until the next gift / the next skip.
	public float giftTime;
	public float skipTime;
	public int notificationID;

	/// <summary>
	/// A loaded save runs no constructor, so lists it lacks are made here.
	/// </summary>
	public void Init(){
		if(unlockedCustomIds == null) unlockedCustomIds = new List<string>();
		if(unlockedHostageIds == null) unlockedHostageIds = new List<string>();
		if(challenges == null) challenges = new List<ChallengeData>();
		if(currentChallengesID == null) currentChallengesID = new List<string>();
	}
}
