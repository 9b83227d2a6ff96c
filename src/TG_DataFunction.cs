/*
 * Copies game state between the live manager singletons (costumes, hostages, challenges,
 * statistics, language, tutorial, mobile) and a single TG_GameData object held by this singleton
 * component. SaveAll pulls current values from the managers into gameData and stamps lastDate.
 * LoadAll pushes gameData back into the managers, then CalculateGiftTime shortens the gift and
 * skip timers by the time elapsed since that stamp. Update keeps counting both timers down while
 * the game runs. Every method except LoadLanguage reads manager instances without a null check, so
 * those managers must exist before saving or loading.
 */
using UnityEngine;
using System;



public class TG_DataFunction : MonoBehaviour {

	public static TG_DataFunction instance;

	public string id;

	public TG_GameData gameData;

	void Awake(){
		// The previous instance component (not its GameObject) is destroyed and replaced. gameData
		// starts empty here, so any loaded values must be written into it after Awake.
		if(instance != null) Destroy(instance); instance = this;
	

		gameData = new TG_GameData();

	}

	/// <summary>
	/// The idea is to save unlocked objects by just ids. and then when user start the game we load up these ids.
	/// </summary>


	/// <summary>
	/// Save all unlocked costume IDs to game data
	/// </summary>
	public void SaveUnlockedCostumeIds()
	{
		// Clearing first keeps repeated saves from piling up duplicate ids; afterwards the list
		// holds only costumes whose isLocked is false.
		gameData.unlockedCustomIds.Clear();

		int count = TG_CostumeManager.instance.allCostumes.Count;
		for(int i = 0; i < count; i++)
		{
			if(!TG_CostumeManager.instance.allCostumes[i].isLocked) gameData.unlockedCustomIds.Add(TG_CostumeManager.instance.allCostumes[i].id);
		}
	}

	/// <summary>
	/// Load all unlocked IDs to costumes
	/// </summary>
	public void LoadUnlockedCostumeIds()
	{
		// Loading can only unlock: costumes whose ids are absent keep their current isLocked
		// value, and saved ids that match no costume are skipped.
		TG_CostumeManager.instance.unlockedCostumes.Clear();

		int count = gameData.unlockedCustomIds.Count;
		for(int j = 0; j < count; j++)
		{
			TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithID(gameData.unlockedCustomIds[j]);
			if(costume != null){
				costume.isLocked = false;
				TG_CostumeManager.instance.unlockedCostumes.Add(costume);
			}
		}
	}


	void SaveSelectedCostumeId(){
		gameData.selectedCustomId = TG_CostumeManager.instance.selectedCostume.id;
	}


	void LoadSelectedCostumeId(){
		TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.FindCostumeWithID(gameData.selectedCustomId);
		// An unknown or missing saved id falls back to the first costume, which requires
		// allCostumes to be non-empty.
		if(TG_CostumeManager.instance.selectedCostume == null) TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes[0];
	
	}

	/// <summary>
	/// Save all unlocked hostage IDs to game data
	/// </summary>
	public void SaveUnlockedHostagesIds()
	{
		// Hostages follow the same id-only scheme as costumes, with the same clear-then-add rule.
		gameData.unlockedHostageIds.Clear();

		int count = TG_HostageManager.instance.allHostages.Count;
		for(int i = 0; i < count; i++)
		{
			if(!TG_HostageManager.instance.allHostages[i].isLocked) gameData.unlockedHostageIds.Add(TG_HostageManager.instance.allHostages[i].id);
		}
	}
	
	/// <summary>
	/// Load all unlocked IDs to hostages
	/// </summary>
	public void LoadUnlockedHostageIds()
	{
		TG_HostageManager.instance.unlockedHostages.Clear();
		
		int count = gameData.unlockedHostageIds.Count;
		for(int j = 0; j < count; j++)
		{
			TG_Hostage hostage = TG_HostageManager.instance.FindHostageWithID(gameData.unlockedHostageIds[j]);
			if(hostage != null){
				hostage.isLocked = false;
				TG_HostageManager.instance.unlockedHostages.Add(hostage);
			}
		}
	}

	/// <summary>
	/// Every challenge is stored with its id, completed flag and counter. The ids of
	/// currentChallenges are then stored in array order, so saved entry i maps back to slot i on
	/// load.
	/// </summary>
	public void SaveChallenges(){

		gameData.challenges.Clear();
		
		int count = TG_ChallengeManager.instance.allChallenges.Count;
		for(int i = 0; i < count; i++)
		{
			TG_Challenge c = TG_ChallengeManager.instance.allChallenges[i];

			TG_GameData.ChallengeData challengeData = new TG_GameData.ChallengeData();

			challengeData.id = c.id;
			challengeData.completed = c.completed;
			challengeData.counter = c.currentCounter;

			gameData.challenges.Add(challengeData);

		}

		gameData.currentChallengesID.Clear();
		
		count = TG_ChallengeManager.instance.currentChallenges.Length;
		for(int i = 0; i < count; i++)
		{
			TG_Challenge c = TG_ChallengeManager.instance.currentChallenges[i];		
			gameData.currentChallengesID.Add(c.id);
		}
	}

	public void LoadChallenges(){

		if(gameData.challenges != null){
			int count = gameData.challenges.Count;
			for(int i = 0; i < count; i++)
			{
				TG_Challenge c = TG_ChallengeManager.instance.FindChallengeByID(gameData.challenges[i].id);

				if(c!= null){
					c.completed = gameData.challenges[i].completed;
					c.currentCounter = gameData.challenges[i].counter;
	
					// Called only after both completed and currentCounter are restored, so it sees
					// the saved values.
					TG_ChallengeManager.instance.ReassignCounter(c);
				}
			}
		}

		if(gameData.currentChallengesID != null){
			int count = gameData.currentChallengesID.Count;
			for(int i = 0; i < count; i++)
			{
				TG_Challenge c = TG_ChallengeManager.instance.FindChallengeByID(gameData.currentChallengesID[i]);
				
				if(c != null){
					// A saved id with no matching challenge gets slot i refilled through
					// GetChallenge(i) instead.
					TG_ChallengeManager.instance.currentChallenges[i] = c; 			
				}else{
					TG_ChallengeManager.instance.GetChallenge(i);
				}
			}
		}


	}

	void SaveLanguage(){
		gameData.languageID = TG_LanguageManager.instance.languageID;
	}

	void LoadLanguage(){
	
		if(TG_LanguageManager.instance == null) return;	
	
		// A null or empty saved id leaves the manager's current language untouched and skips
		// SetLanguage.
		if(!string.IsNullOrEmpty(gameData.languageID)){
		
			TG_LanguageManager.instance.languageID = gameData.languageID;
			TG_LanguageManager.instance.SetLanguage();
		
		}	
	}

	void SaveTutorial(){
		// Stored as 1 or 0; on load, any value other than 1 means the tutorial is off.
		gameData.isTutorialOn = TG_GameManager.instance.tutorialOn ? 1 : 0;
	}
	
	void LoadTutorial(){
		TG_GameManager.instance.tutorialOn = gameData.isTutorialOn == 1;
	}

	void SaveStatistics(){
		gameData.jumpTimes = TG_Statistic.instance.jumpTimes;
		gameData.distanceLast= TG_Statistic.instance.distanceLast;
		gameData.distanceTotal = TG_Statistic.instance.distanceTotal;
		gameData.distanceBest = TG_Statistic.instance.distanceBest;
		gameData.destinationCurrent = TG_Statistic.instance.destinationCurrent;
		gameData.destinationCounter = TG_Statistic.instance.destinationCounter;		
		gameData.coinTotal = TG_Statistic.instance.coinTotal; 
		gameData.coinWallet = TG_Statistic.instance.coinWallet;
		gameData.enemyKilledTotal = TG_Statistic.instance.enemyKilledTotal;
		gameData.getPowerUpTotal = TG_Statistic.instance.getPowerUpTotal;
	}

	void LoadStatistics(){
		TG_Statistic.instance.jumpTimes = gameData.jumpTimes;
		TG_Statistic.instance.distanceLast= gameData.distanceLast;
		TG_Statistic.instance.distanceTotal = gameData.distanceTotal;
		TG_Statistic.instance.distanceBest = gameData.distanceBest;		
		TG_Statistic.instance.destinationCurrent = gameData.destinationCurrent;
		TG_Statistic.instance.destinationCounter = gameData.destinationCounter;		
		TG_Statistic.instance.coinTotal = gameData.coinTotal;		
		TG_Statistic.instance.coinWallet = gameData.coinWallet;
		TG_Statistic.instance.enemyKilledTotal = gameData.enemyKilledTotal;
		TG_Statistic.instance.getPowerUpTotal = gameData.getPowerUpTotal;
	}

	/// <summary>
	/// Collect all data from the game managers into game data
	/// </summary>
	public void SaveAll(){
		SaveUnlockedCostumeIds();
		SaveUnlockedHostagesIds();
		SaveChallenges();
		SaveStatistics();
		SaveLanguage();	
		SaveSelectedCostumeId();
		SaveTutorial();

		// CalculateGiftTime reads this timestamp on the next load to work out how long the game
		// was away.
		gameData.lastDate = DateTime.Now;
		gameData.rateDone = TG_MobileManager.instance.rateDone;
		gameData.rateCounter = TG_MobileManager.instance.rateCounter;
		gameData.deviceID = TG_MobileManager.instance.deviceID;


	}

	/// <summary>
	/// Loads all the data and pass them to actual game managers an inventory
	/// </summary>
	public void LoadAll(){		
		LoadTutorial();
		LoadUnlockedCostumeIds();
		LoadUnlockedHostageIds();
		LoadChallenges();
		LoadStatistics();
		LoadLanguage();	
		LoadSelectedCostumeId();
		CalculateGiftTime();		

		TG_MobileManager.instance.rateDone = gameData.rateDone;
		TG_MobileManager.instance.rateCounter = gameData.rateCounter;
		// The saved id goes into oldDeviceID rather than deviceID, keeping the previous run's id
		// apart from the one SaveAll will store next.
		TG_MobileManager.instance.oldDeviceID = gameData.deviceID;
	}

	public void CalculateGiftTime(){
		DateTime oldDate = gameData.lastDate;
		DateTime nowDate = DateTime.Now;	

		// Each date part is subtracted on its own, with a month counted as 30 days and a year as
		// 365. Example: a save at 10:15:00 on the 3rd and a load at 12:20:30 on the 5th of the
		// same month give 2 days, 2 hours, 5 minutes and 30 seconds, so 172800 + 7200 + 300 + 30 =
		// 180330 seconds.
		int yearPassed = nowDate.Year - oldDate.Year;
		int monthPassed = nowDate.Month - oldDate.Month;
		int dayPassed = nowDate.Day - oldDate.Day;

		int hourPassed = nowDate.Hour - oldDate.Hour;
		int minutePassed = nowDate.Minute - oldDate.Minute;
		int secPassed = nowDate.Second - oldDate.Second;

		float daysPassed;

		daysPassed = yearPassed * 365 + monthPassed * 30 + dayPassed; 
		float secondsPassed = daysPassed * 24f * 60f * 60f + hourPassed * 60 * 60 + minutePassed * 60 + secPassed;

		// Both timers drop by the same elapsed seconds and are clamped at zero so they never go
		// negative.
		gameData.giftTime -= secondsPassed;
		if(gameData.giftTime < 0){
			gameData.giftTime = 0;
		}	

		gameData.skipTime -= secondsPassed;
		if(gameData.skipTime < 0){
			gameData.skipTime = 0;
		}	


	}

	void Start(){

		// Start runs after Awake, so gameData already exists when loading begins.
		TG_SaveLoad.Load();

		//register device
		TG_MobileManager.instance.RegisterDevice();
	}


	void Update(){
		// While the game runs, both timers shrink by Time.deltaTime each frame and stop at zero.
		// Time spent away is handled by CalculateGiftTime instead.
		if(gameData.giftTime > 0){
			gameData.giftTime -= Time.deltaTime;
			if(gameData.giftTime < 0){
				gameData.giftTime = 0;
			}
		}

		if(gameData.skipTime > 0){
			gameData.skipTime -= Time.deltaTime;
			if(gameData.skipTime < 0){
				gameData.skipTime = 0;
			}
		}

	}

	void OnApplicationFocus(bool focusStatus){

	}

	void OnApplicationPause(bool pauseStatus){

	}

}
