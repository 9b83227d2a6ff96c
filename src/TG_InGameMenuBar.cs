/*
 * Updates the in-game HUD each frame with distance, coins and progress toward the next hero, and
 * handles pausing. When no settings, result, challenges or language screen is open, Escape or Z
 * pauses through the settings screen and then asks whether to quit. The kill counter gives way to
 * a maxed label once the team holds as many heroes as are both allowed and unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_InGameMenuBar : MonoBehaviour 
{
	public Text distanceValue;
	public Text coinValue;
	public GameObject coinIcon;
	public Text enemyValue;

	bool heroesMaxed = false;

	public GameObject sliderFuelObject;
	public Slider sliderFuel;

	public Button pauseButton;
	public GameObject skullIcon;
	public GameObject imageParent;

	public Text heroesMaxedText;
	/// <summary>
	/// Unlocked costume count, read once in Start; Update never lets the team cap exceed it.
	/// </summary>
	int totalUnlockedHero = 2;

	void Start()
	{
		pauseButton.onClick.AddListener(PauseGame);

		totalUnlockedHero = TG_CostumeManager.instance.FindTotalUnlockedCostume();
	}
	
	void PauseGame()
	{

		TG_SoundManager.instance.playClickSound();
		TG_StaticVars.instance.settingScreen.ShowOnInGame();
		
		// The time scale is zeroed after the settings screen opens, and savedTimeBeforePowerUp
		// records that zero.
		Time.timeScale = 0;
		
		TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
	}

	void ListenToInput()
	{
		if(TG_StaticVars.instance == null)
		{
			return;
		}

		if(TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
		{
			return;
		}

		if(TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy)
		{
			return;
		}

		if(TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy)
		{
			return;
		}

		if (TG_StaticVars.instance.languageScreen.gameObject.activeInHierarchy)
		{
			return;
		}

		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
		{
			PauseGame();

			MobileNativeDialog dialog = new MobileNativeDialog("Quit", "Do you want to quit the game?", "Yes", "No");
			dialog.OnComplete += OnDialogClose;
		}
	}

	void OnDialogClose (MNDialogResult result) 
	{
		switch (result) 
		{
			
			
			
		case MNDialogResult.YES:
			Application.Quit();
			break;
			
		// No only closes the dialog, so the game stays paused on the settings screen.
		case MNDialogResult.NO:

			break;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(TG_Statistic.instance == null)
		{
			return;
		}
	
		distanceValue.text = ""+(int)TG_Statistic.instance.distanceCurrent+" m";
		coinValue.text = ""+TG_Statistic.instance.coinCurrent;

		int maxHeroes = TG_PlayerManager.instance.maxHeroes;

		// Example: maxHeroes 5 with 3 unlocked gives a cap of 3, so three players count as maxed.
		if(maxHeroes > totalUnlockedHero)
		{
			maxHeroes = totalUnlockedHero;
		}

		if(TG_PlayerManager.instance.allPlayers.Count >= maxHeroes)
		{
			heroesMaxed = true;

			skullIcon.SetActive(false);
			enemyValue.gameObject.SetActive(false);

			heroesMaxedText.gameObject.SetActive(true);
		}

		else
		{
			skullIcon.SetActive(true);
			enemyValue.gameObject.SetActive(true);

			heroesMaxedText.gameObject.SetActive(false);

			// On leaving the maxed state, the kill target is recalculated once with 0 before the
			// counter shows again.
			if(heroesMaxed)
			{
				TG_PlayerManager.instance.CalculateEnemyNeededToBeKilledToGetNewHero(0);
				heroesMaxed = false;
			}

			enemyValue.text = ""+TG_Statistic.instance.enemyKilledCountToGetNewHero+"/"+TG_Statistic.instance.enemyNeededToBeKilledToGetNewHero;
		}


		// Runs after the HUD update, and only when TG_Statistic exists.
		ListenToInput();
	}
}
