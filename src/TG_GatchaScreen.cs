/*
 * Runs a paid random hero draw: it spends the price in coins, instantiates a random gatcha costume
 * as the hero preview, then plays a chained reveal before unlocking and saving that costume.
 * Control flows from RunGatcha to ReplaceHero, then through DOTween completions from ShowWhite to
 * DelayWhite to ScaleHero to HideWhite. The buttons stay hidden until ScaleHero restores them, and
 * Escape/Z closes the screen only while the back button is visible. Restart makes the drawn
 * costume the selected one and moves to the in-game scene.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

public class TG_GatchaScreen : MonoBehaviour
{
	public RectTransform phoneBooth;
	public GameObject white;
	public Image checkerBG;

	public RectTransform hero;

	public GameObject title;
	public GameObject desc;

	public Button play;
	public Button back;
	public Button more;

	public Text coinText;
	public Text heroName;
	public Text heroDesc;
	public Text priceText;
	public Text newText;
	public Text heroText;

	public int price;

	private Image whiteImage;

	public ParticleSystem particle;
	public Animator phoneBoothAnimator;

	private bool gotBonus = false;

	public int heroLayerOrder;

	/// <summary>
	/// Last drawn costume. It is null until the first draw, and in that case Restart keeps the
	/// manager's current selection.
	/// </summary>
	private TG_Costume selectedCostume;

	// Use this for initialization
	void Start () 
	{
		coinText.text = ""+TG_Statistic.instance.coinWallet;
		// Cached because ShowWhite, DelayWhite and ScaleHero fade this Image.
		whiteImage = white.GetComponent<Image>();

		priceText.text = ""+price;

		// The booth animation plays only during a draw: RunGatcha enables it, and Show and
		// ScaleHero disable it.
		phoneBoothAnimator.enabled = false;

		more.onClick.AddListener(RunGatcha);
		play.onClick.AddListener(Restart);
		back.onClick.AddListener(Hide);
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

		// Only hides the draw button here; Show or ScaleHero shows it again when the wallet covers
		// the price.
		if(TG_Statistic.instance.coinWallet < price)
		{
			more.gameObject.SetActive(false);
		}

		// Back is hidden during the reveal, so key input is ignored until the animation ends.
		if(back.gameObject.activeInHierarchy)
		{
			ListenToInput();
		}
	}

	void Restart()
	{
		TG_SoundManager.instance.playClickSound();

		if(selectedCostume != null)
		{
			TG_CostumeManager.instance.selectedCostume = selectedCostume;
		}

		TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
		TG_Transition.instance.FadeIn();
	}

	public void Show()
	{
		gotBonus = false;

		gameObject.SetActive(true);

		newText.gameObject.SetActive(false);
		heroText.gameObject.SetActive(false);

		phoneBooth.gameObject.SetActive(true);
		phoneBoothAnimator.enabled = false;
		hero.gameObject.SetActive(false);

		if(TG_Statistic.instance.coinWallet < price)
		{
			more.gameObject.SetActive(false);
		}

		else
		{
			more.gameObject.SetActive(true);
		}

		TG_GoogleAnalyticManager.instance.TrackScreen("Gatcha Screen");

		Dictionary<string, string> dimensions = new Dictionary<string, string> 
		{
			{ "Screen", "Gatcha Screen" }
		};
		
		TG_Appflyer.instance.TrackRichEvent("Game Screen", dimensions);
	}

	public void Hide()
	{
		TG_SoundManager.instance.playClickSound();

		gameObject.SetActive(false);

		newText.gameObject.SetActive(false);
		heroText.gameObject.SetActive(false);
	}
	
	public void RunGatcha()
	{
		newText.gameObject.SetActive(false);
		heroText.gameObject.SetActive(false);

		TG_SoundManager.instance.playClickSound();

		phoneBoothAnimator.enabled = true;

		play.gameObject.SetActive(false);
		back.gameObject.SetActive(false);
		more.gameObject.SetActive(false);

		title.SetActive(false);
		desc.SetActive(false);

		white.SetActive(false);
		
		phoneBooth.gameObject.SetActive(true);
		hero.gameObject.SetActive(false);

		// The price is taken before the reveal starts. The button that calls this is shown only
		// while coinWallet is at least price.
		TG_Statistic.instance.coinWallet -= price;

		//change hero
		ReplaceHero();
		// Ten yoyo loops of 0.15 s flash the background toward yellow for 1.5 s before the white
		// flash begins.
		checkerBG.DOColor(new Color(1,1,0), .15f).SetLoops(10, LoopType.Yoyo).OnComplete(ShowWhite);
	}

	private void ReplaceHero()
	{
		//remove previous hero
		while(hero.childCount>0)
		{
			Transform t = hero.GetChild(0);
			t.SetParent(null);
			Destroy(t.gameObject); 
		}

		// The costume is chosen before the animation, so the preview is already built behind the
		// flash.
		selectedCostume = TG_CostumeManager.instance.GetRandomGatchaCostume();

		GameObject newCostumeSelection = Instantiate(selectedCostume.costumeSelectionPrefab);

		RectTransform rect = newCostumeSelection.GetComponent<RectTransform>();
		// Scale and position are set while the object has no parent. SetParent with
		// worldPositionStays false then keeps them as local values under hero.
		rect.localScale = new Vector3(200.0f, 200.0f, 1.0f);
		rect.position = new Vector3(50.0f, 50.0f, 0.0f);

		newCostumeSelection.transform.SetParent(hero, false);

		TG_HeroSelection heroSelection = newCostumeSelection.GetComponent<TG_HeroSelection>();
		// Both sprites get heroLayerOrder so the preview draws at that sorting order. The locked
		// base is hidden because the draw unlocks the hero.
		heroSelection.character.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;
		heroSelection.baseLocked.SetActive(false);
		heroSelection.baseUnlocked.SetActive(true);
		heroSelection.baseUnlocked.GetComponent<SpriteRenderer>().sortingOrder = heroLayerOrder;

		
		TG_GoogleAnalyticManager.instance.TrackEvent("Gatcha", selectedCostume.id, "" + selectedCostume.name, 1);

		Dictionary<string, string> dimensions = new Dictionary<string, string> 
		{
			{ "Category", "Gatcha" },
			{ "Hero ID", selectedCostume.id },
			{ "Hero Name", selectedCostume.name }
		};
		
		TG_Appflyer.instance.TrackRichEvent("Hero Gatcha", dimensions);
	}

	private void ShowWhite()
	{
		Color c = whiteImage.color;
		c.a = 0;
		whiteImage.color = c;

		white.SetActive(true);

		// Fades the white overlay in over 0.2 s; DelayWhite then fades it back out.
		whiteImage.DOFade(1,.2f).OnComplete(DelayWhite);
	}

	private void DelayWhite()
	{
		whiteImage.DOFade(0,.2f).OnComplete(ScaleHero);

		// The booth is hidden and the background reset to white while the overlay still covers the
		// screen.
		phoneBooth.gameObject.SetActive(false);

		checkerBG.color = new Color(1,1,1,1);
	}

	private void ScaleHero()
	{
		gotBonus = true;
		
		// The hero grows from 0.01 to 2 with an overshoot in 0.5 s.
		hero.localScale = new Vector3(0.01f,0.01f,1);
		hero.gameObject.SetActive(true);

		hero.DOScale(2, .5f).SetEase(Ease.OutBack);
		particle.Play();

		whiteImage.DOFade(0,.2f).OnComplete(HideWhite);
		title.SetActive(true);
		desc.SetActive(true);
		
		play.gameObject.SetActive(true);

		back.gameObject.SetActive(true);

		if(TG_Statistic.instance.coinWallet >= price)
		{
			more.gameObject.SetActive(true);
		}
		
		else
		{
			more.gameObject.SetActive(false);
		}

		phoneBoothAnimator.enabled = false;

		if(selectedCostume)
		{
			// isLocked is read before it is cleared below. So newText and heroText pop in only
			// when the draw gave a costume that was still locked, and a repeat draw just shows its
			// name.
			if(selectedCostume.isLocked)
			{
				newText.gameObject.SetActive(true);
				heroText.gameObject.SetActive(true);

				newText.transform.localScale = new Vector3(0.01f,0.01f,1);
				heroText.transform.localScale = new Vector3(0.01f,0.01f,1);

				newText.transform.DOScale(1, .5f).SetEase(Ease.OutBack);
				heroText.transform.DOScale(1, .5f).SetEase(Ease.OutBack);
			}

			selectedCostume.isLocked = false;
			heroName.text = selectedCostume.name;
			heroDesc.GetComponent<Localize>().SetTerm(selectedCostume.languageID);
		}

		// Saves the spent coins and the unlocked costume together.
		TG_SaveLoad.Save();
	}

	void ShowName()
	{

	}

	private void HideWhite()
	{
		white.SetActive(false);
	}
}
