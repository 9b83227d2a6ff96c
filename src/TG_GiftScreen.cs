/*
 * Plays a free gift reveal that awards a random coin amount from bonusCoins and sets when the next
 * gift becomes available. Show activates the screen and starts RunGift, which flashes the
 * background. DOTween completions then chain ShowWhite, DelayWhite, ScaleBonus and HideWhite.
 * ScaleBonus credits the coins, stores the delay in seconds in the game data, shows it as hours
 * and minutes, and saves. It then asks through a native dialog whether to schedule a local
 * notification for that delay.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class TG_GiftScreen : MonoBehaviour
{
	/// <summary>
	/// Must hold at least one amount; ScaleBonus picks one entry at random.
	/// </summary>
	public List<int> bonusCoins;
	public Text bonusCoinText;

	public RectTransform gift;
	public GameObject white;
	public Image checkerBG;

	public RectTransform coinObject;

	public Button play;
	public Button next;

	public Text coinText;
	public Text nextGiftText;

	private Image whiteImage;

	public ParticleSystem particle;

	private bool gotBonus = false;

	public int heroLayerOrder;

	public Text nextGiftInText;
	public Text HRText;
	public Text MINText;

	// Use this for initialization
	void Start () 
	{
		coinText.text = ""+TG_Statistic.instance.coinWallet;
		whiteImage = white.GetComponent<Image>();

		play.onClick.AddListener(Restart);
		next.onClick.AddListener(Hide);

		nextGiftText.gameObject.SetActive(false);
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

		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
		{
			Hide();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		coinText.text = ""+TG_Statistic.instance.coinWallet;

		// next stays hidden until the coins are awarded, so Escape/Z cannot close the screen
		// mid-reveal.
		if(next.gameObject.activeInHierarchy)
		{
			ListenToInput();
		}
	}

	void Restart()
	{
		TG_SoundManager.instance.playClickSound();

		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn();
	}

	public void Show()
	{
		gotBonus = false;

		gameObject.SetActive(true);


		RunGift();
		TG_GoogleAnalyticManager.instance.TrackScreen("Gift Screen");
		
		Dictionary<string, string> dimensions = new Dictionary<string, string> 
		{
			{ "Screen", "Gift Screen" }
		};
		
		TG_Appflyer.instance.TrackRichEvent("Game Screen", dimensions);
	}

	public void Hide()
	{
		TG_SoundManager.instance.playClickSound();

		gameObject.SetActive(false);
	}
	
	public void RunGift()
	{
		nextGiftText.gameObject.SetActive(false);

		play.gameObject.SetActive(false);
		next.gameObject.SetActive(false);

		white.SetActive(false);
		
		gift.gameObject.SetActive(true);

		coinObject.gameObject.SetActive(false);

		// Ten 0.15 s yoyo loops between the current colour and yellow, then the white flash.
		checkerBG.DOColor(new Color(1,1,0), .15f).SetLoops(10, LoopType.Yoyo).OnComplete(ShowWhite);
	}

	private void ShowWhite()
	{
		Color c = whiteImage.color;
		c.a = 0;
		whiteImage.color = c;

		white.SetActive(true);

		whiteImage.DOFade(1,.2f).OnComplete(DelayWhite);
	}
	
	private void DelayWhite()
	{
		whiteImage.DOFade(0,.2f).OnComplete(ScaleBonus);
		
		gift.gameObject.SetActive(false);

		checkerBG.color = new Color(1,1,1,1);
	}

	private void ScaleBonus()
	{
		// Random.Range with int bounds excludes the maximum, so i is always a valid index.
		int i = Random.Range(0, bonusCoins.Count);
		int count = bonusCoins[i];
		
		bonusCoinText.text = ""+count; 
		
		TG_Statistic.instance.coinWallet += count;
		// Credits both the spendable wallet and the lifetime total.
		TG_Statistic.instance.coinTotal += count;

		gotBonus = true;
		
		coinObject.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		coinObject.gameObject.SetActive(true);
		
		coinObject.DOScale(2, .5f).SetEase(Ease.OutBack);
		particle.Play();

		whiteImage.DOFade(0,.2f).OnComplete(HideWhite);

		next.gameObject.SetActive(true);

		int secondsToNextGift = 0;
		
		// Random.Range(3,7) gives 3 to 6 whole hours, and 0 to 2999 extra seconds are added. The
		// delay therefore lies between 10800 and 24599 seconds.
		int countAdition = Random.Range(3,7);
		countAdition = countAdition * 60 * 60;
		
		int countAditionRandom = Random.Range(0, 3000);
		
		countAdition += countAditionRandom;
		
		secondsToNextGift += countAdition;

		TG_DataFunction.instance.gameData.giftTime = secondsToNextGift;

		// Example: 15634 seconds gives h = 4 and m = 1234 / 60 = 20 by integer division, since
		// CeilToInt receives an already whole number. The text below then shows 21 minutes because
		// of the +1.
		int h = secondsToNextGift / (60 * 60);
		int m = Mathf.CeilToInt((secondsToNextGift % (60 * 60)) / 60);

		nextGiftText.gameObject.SetActive(true);
		nextGiftText.text = nextGiftInText.text+" "+h+" "+HRText.text+" "+(m+1)+" "+MINText.text;

		// Copies the prefix label's font and size so the composed line matches it.
		nextGiftText.font = nextGiftInText.font;
		nextGiftText.fontSize = nextGiftInText.fontSize;

		MobileNativeDialog dialog = new MobileNativeDialog("Reminder", "Get reminded when the gift is ready?", "Yes", "No");
		// The answer arrives later in OnDialogClose; the save below does not wait for it.
		dialog.OnComplete += OnDialogClose;

		TG_SaveLoad.Save();

		TG_GoogleAnalyticManager.instance.TrackEvent("Gift Bonus", "Got Gift", "Free Gift", count);

		Dictionary<string, string> dimensions = new Dictionary<string, string> 
		{
			{ "Category", "Gift Bonus" },
			{ "Label", "Free Gift" },
			{ "Bonus Coin", ""+count }
		};
		
		TG_Appflyer.instance.TrackRichEvent("Free Gift", dimensions);
	}

	void OnDialogClose (MNDialogResult result) 
	{
		switch (result) 
		{


		case MNDialogResult.YES:

			// Schedules a local notification using giftTime, the delay set in ScaleBonus, and
			// keeps its id in the game data. It saves again because the earlier save ran before
			// the answer came.
			int notificatioId = SA_Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification("Help Hero", "Your gift is ready", (int)TG_DataFunction.instance.gameData.giftTime);
			
			TG_DataFunction.instance.gameData.notificationID = notificatioId;
			
			TG_SaveLoad.Save();

			TG_GoogleAnalyticManager.instance.TrackEvent("Remind Gift Yes", "Wants to be reminded", "Reminder", 1);
			
			Dictionary<string, string> dimensions1 = new Dictionary<string, string> 
			{
				{ "Category", "Reminder" },
				{ "Chose", "Yes" }
			};
			
			TG_Appflyer.instance.TrackRichEvent("Remind Gift", dimensions1);
			
			break;

		// No only records the choice; nothing is scheduled.
		case MNDialogResult.NO:


			TG_GoogleAnalyticManager.instance.TrackEvent("Remind Gift No", "Doesnt want to be reminded", "Reminder", 1);

			Dictionary<string, string> dimensions2 = new Dictionary<string, string> 
			{
				{ "Category", "Reminder" },
				{ "Chose", "No" }
			};
			
			TG_Appflyer.instance.TrackRichEvent("Remind Gift", dimensions2);
			
			break;
		}
	}

	void ShowName()
	{

	}

	private void HideWhite()
	{
		white.SetActive(false);
	}
}
