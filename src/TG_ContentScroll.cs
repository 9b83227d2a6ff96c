/*
 * Drives a horizontal carousel of hero costumes. It creates one card per costume under this
 * transform and, after a half-second delay, centres the selected costume. From then on, each frame
 * it clamps the scroll, finds the card nearest the screen middle, enlarges that card and snaps to
 * it once the drag slows. Card i is taken to stand for allCostumes[i], because cards are created
 * in list order; every lookup by chosenIndex relies on there being no other children. The centred
 * card decides whether the unlock or the play button shows, and which name, description, price and
 * page number are displayed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ArabicSupport;
using DG.Tweening;

public class TG_ContentScroll : MonoBehaviour {

	private RectTransform rectTransform;
	/// <summary>
	/// World-space point at the middle of the viewport; only its x is used, as the target each
	/// card's distance is measured from.
	/// </summary>
	private Vector2 screenMid;
	/// <summary>
	/// Index of the centred card, used both as a child index and as an index into allCostumes.
	/// </summary>
	private int chosenIndex;
	/// <summary>
	/// minX is the container x that centres the first card and is the highest x LimitPos allows;
	/// maxX centres the last card and is the lowest. Both stay 0 until GetMinMaxPosX runs.
	/// </summary>
	[HideInInspector]public float minX;
	[HideInInspector]public float maxX;
	/// <summary>
	/// prevIndex is the card last enlarged, so it can be shrunk when another card is centred;
	/// animIndex is the card a snap tween was started for, or -1 when none.
	/// </summary>
	private int prevIndex = -1;
	private int animIndex = -1;
	/// <summary>
	/// Uniform scales tweened onto a card as it leaves or reaches the centre.
	/// </summary>
	public float minScale=200f , maxScale = 400f;
	public ScrollRect scrollRect;
	/// <summary>
	/// Stays false until the first GoTo tween completes, so Update does not run the nearest-card
	/// search while the initial centring plays.
	/// </summary>
	private bool ready;
	public Material unlockedMaterial;
	public Material lockedMaterial;
	/// <summary>
	/// True from a touch beginning until a touch ends or is cancelled; while it is true, snapping
	/// is held off.
	/// </summary>
	private bool isClicked;
	public Text 		heroNameText;
	public Text 		heroDescText;
	public Text			pageNumberText;
	public Text			unlockText;
	public Text			unlockPriceText;
	public Text			restoreText;
	public Button		unlockButton;
	public Button		restoreButton;
	public Button		playButton;
	public Button		backButton;

	// Use this for initialization
	void Start () 
	{
		rectTransform = GetComponent <RectTransform>();
		screenMid = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
		// Cards must exist before PutTheFirst runs half a second later, because it reads them by
		// child index and measures their positions.
		PutAllCostumes();
		Invoke("PutTheFirst" , 0.5f);
		unlockButton.onClick.AddListener(PurchaseCostume);		
		playButton.onClick.AddListener(PlayChosenHero);	
		restoreButton.onClick.AddListener(RestorePurchases);
		backButton.onClick.AddListener(BackToMenu);
		unlockButton.gameObject.SetActive(false);
		playButton.gameObject.SetActive(true);
		// The store is connected before prices are read; a costume whose product info comes back
		// null keeps its previous priceReal.
		TG_InAppManager.instance.Connect();
		PutPriceInAllCostume();

		TG_GoogleAnalyticManager.instance.TrackScreen("Hero Selection Screen");	
		Dictionary<string , string> appsFlyerParam = new Dictionary<string, string>();
		appsFlyerParam.Add("Screen" , "Hero Selection Screen");
		TG_Appflyer.instance.TrackRichEvent("Game Screen" , appsFlyerParam);
		// chosenIndex is still 0 here, so the buttons are set for the first costume until
		// PutTheFirst selects the saved one.
		RefreshCostume();
	}

	void BackToMenu()
	{
		TG_SoundManager.instance.playClickSound();
		SceneManager.LoadScene("InGame");
	}
	
	/// <summary>
	/// Escape (which Unity also reports for the Android back key) or Z returns to the InGame scene.
	/// </summary>
	void ListenToInput()
	{
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
		{
			BackToMenu();			
		}
	}

	void RestorePurchases()
	{
		TG_SoundManager.instance.playClickSound();
		TG_InAppManager.instance.RestoreTransactions();
	}

	void PlayChosenHero()
	{
		TG_SoundManager.instance.playClickSound();
		// The chosen costume is stored on the manager before the fade starts, so it is set before
		// the InGame scene is loaded.
		TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes[chosenIndex];
		TG_Transition.instance.sceneName = "InGame";
		TG_Transition.instance.FadeIn();			

		TG_GoogleAnalyticManager.instance.TrackEvent("Hero Chosen" , "" + TG_CostumeManager.instance.selectedCostume.name , "" + TG_CostumeManager.instance.selectedCostume.id);			
		Dictionary<string , string> heroChosenParam = new Dictionary<string, string>();
		heroChosenParam.Add("Category" , "Hero Chosen");
		heroChosenParam.Add("Name" , "" + TG_CostumeManager.instance.selectedCostume.name);
		heroChosenParam.Add("ID" , "" + TG_CostumeManager.instance.selectedCostume.id);
		TG_Appflyer.instance.TrackRichEvent("Hero Chosen" , heroChosenParam);
	}

	/// <summary>
	/// Starts a store purchase only when the centred costume is locked; on an unlocked costume only
	/// the click sound plays.
	/// </summary>
	void PurchaseCostume()
	{
		TG_SoundManager.instance.playClickSound();
		TG_Costume currentCostume = TG_CostumeManager.instance.allCostumes[chosenIndex];
		if(currentCostume != null)
		{
			if(currentCostume.isLocked)
			{
				TG_InAppManager.instance.PurchaseProduct(currentCostume.inappID);	
			}
		}
	}

	/// <summary>
	/// Redraws every card from its isLocked flag and keeps unlockedCostumes in step with those
	/// flags. Locked costumes are removed and unlocked ones are added only if absent, so this
	/// method adds no duplicates. Only the centred card of an unlocked costume leaves pose mode.
	/// The centred card's lock state picks the visible button, and the method ends by rewriting the
	/// texts and saving.
	/// </summary>
	public void RefreshCostume()
	{
		int totalHero = TG_CostumeManager.instance.allCostumes.Count;
		int index = 0;

		for(index = 0 ; index < totalHero ; index ++)
		{
			TG_Costume costume = TG_CostumeManager.instance.allCostumes[index];

			if(costume.isLocked)
			{
				transform.GetChild(index).GetComponentInChildren<SpriteRenderer>().material = lockedMaterial;
				transform.GetChild(index).GetComponent<TG_HeroSelection>().baseLocked.SetActive(true);
				transform.GetChild(index).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(false);
				transform.GetChild(index).GetComponentInChildren<Animator>().SetBool("poseMode" , true);

				if(index == chosenIndex)
				{
					unlockButton.gameObject.SetActive(true);
					playButton.gameObject.SetActive(false);	
				}

				if(TG_CostumeManager.instance.unlockedCostumes.Contains(costume))
				{
					TG_CostumeManager.instance.unlockedCostumes.Remove(costume);
				}
			}
			else
			{
				transform.GetChild(index).GetComponentInChildren<SpriteRenderer>().material = unlockedMaterial;
				transform.GetChild(index).GetComponent<TG_HeroSelection>().baseLocked.SetActive(false);
				transform.GetChild(index).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(true);
				transform.GetChild(index).GetComponentInChildren<Animator>().SetBool("poseMode" , true);

				if(index == chosenIndex)
				{
					unlockButton.gameObject.SetActive(false);
					playButton.gameObject.SetActive(true);
					transform.GetChild(index).GetComponentInChildren<Animator>().SetBool("poseMode" , false);
				}

				if(!TG_CostumeManager.instance.unlockedCostumes.Contains(costume))
				{
					TG_CostumeManager.instance.unlockedCostumes.Add(costume);
				}
			}
		}
		PutChosenHero();
		TG_SaveLoad.Save();
	}

	/// <summary>
	/// Writes the centred costume's texts. An unlocked costume gets its description from its
	/// localisation term; a locked one shows "???". The page text is one-based, so chosenIndex 2 of
	/// 7 costumes gives "3/7".
	/// </summary>
	void PutChosenHero()
	{
		TG_Costume costume = TG_CostumeManager.instance.allCostumes[chosenIndex];

		heroNameText.text = costume.name;
		if(!costume.isLocked)
			heroDescText.GetComponent<I2.Loc.Localize>().SetTerm(costume.languageID);
		else
			heroDescText.text = "???";

		unlockPriceText.text = costume.priceReal;
		pageNumberText.text = "" + (chosenIndex+1) + "/" + TG_CostumeManager.instance.allCostumes.Count;
	}

	/// <summary>
	/// Reads only touches. The last touch in this frame's list that began, ended or was cancelled
	/// decides the flag; touches that are held or moving leave it unchanged.
	/// </summary>
	void CheckIsClicked()
	{
		for(int index = 0 ; index < Input.touchCount ; index ++)
		{
			if(Input.GetTouch(index).phase == TouchPhase.Began)
			{
				isClicked = true;
			}
			else if(Input.GetTouch(index).phase == TouchPhase.Ended || Input.GetTouch(index).phase == TouchPhase.Canceled)
			{
				isClicked = false;
			}
		}	
	}

	void PutAllCostumes()
	{
		List<TG_Costume> allCostumes = TG_CostumeManager.instance.allCostumes;

		int count = allCostumes.Count;
		for(int index = 0 ; index < count ; index ++)
		{
			TG_Costume costume = allCostumes[index];
			GameObject newCostumeSelection = Instantiate(costume.costumeSelectionPrefab);

			newCostumeSelection.transform.SetParent(transform, false);
		}		
	}

	/// <summary>
	/// Copies each costume's localized store price into priceReal and writes the centred costume's
	/// price straight into the price text.
	/// </summary>
	public void PutPriceInAllCostume()
	{
		List<TG_Costume> allCostumes = TG_CostumeManager.instance.allCostumes;

		int count = allCostumes.Count;
		for(int index = 0 ; index < count ; index ++)
		{
			TG_Costume costume = allCostumes[index];
			UM_InAppProduct inappProduct = TG_InAppManager.instance.GetProductInfo(costume.inappID);
			if(inappProduct != null)
			{
				costume.priceReal = inappProduct.LocalizedPrice;
				if(index == chosenIndex)
				{
					unlockPriceText.text = costume.priceReal;
				}
			}
		}
	}

	/// <summary>
	/// Finds the container x that would centre the first card and the last card, by shifting the
	/// current container x by each card's offset from the screen middle. Example: with middle x 0,
	/// container x 10 and first card x -4, minX is 14. It needs at least one child.
	/// </summary>
	void GetMinMaxPosX()
	{
		RectTransform childTransform = transform.GetChild(0).GetComponent<RectTransform>(); ;
		float distance = screenMid.x - childTransform.position.x;
		Vector3 position = rectTransform.position;
		position.x += distance;

		minX = position.x;

		childTransform = transform.GetChild(transform.childCount-1).GetComponent<RectTransform>(); ;
		distance = screenMid.x - childTransform.position.x;
		position = rectTransform.position;
		position.x += distance;

		maxX = position.x;
	}

	/// <summary>
	/// Clamps the container between maxX and minX and stops the ScrollRect's inertia when an end is
	/// hit; while both bounds are still 0, this pins x at 0.
	/// </summary>
	void LimitPos()
	{
		Vector3 position = rectTransform.position;
		if(position.x < maxX)
		{
			position.x = maxX;
			rectTransform.position = position;
			scrollRect.StopMovement();
		}
		if(position.x > minX)
		{
			position.x = minX;
			rectTransform.position = position;
			scrollRect.StopMovement();
		}
	}

	/// <summary>
	/// Picks the card nearest the screen middle by horizontal distance; on a tie the lower index
	/// wins, because the test is strict. When that card changes, the old one shrinks and goes back
	/// to pose mode, the new one grows, and the buttons and texts update.
	/// </summary>
	void FindClosestAndZoomIt()
	{
		int childCount = transform.childCount;
		float shortestDistance = Mathf.Infinity;
		RectTransform closestRT;
		int closestIndex = 0;

		for(int index = 0 ; index < childCount ; index ++)
		{
			RectTransform childTransform = transform.GetChild(index).GetComponent<RectTransform>();
			float distance = screenMid.x- childTransform.position.x;
			float absDistance = Mathf.Abs(distance);
			if(absDistance<shortestDistance)
			{
				shortestDistance = absDistance;
				closestRT = childTransform;
				closestIndex = index;
			}
		}

		if(chosenIndex != closestIndex)
		{
			chosenIndex = closestIndex;
			if(prevIndex >= 0 && prevIndex != chosenIndex )
			{
				transform.GetChild(prevIndex).DOScale(minScale , 0.2f);
					transform.GetChild(prevIndex).GetComponentInChildren<Animator>().SetBool("poseMode" , true);
			}
				chosenIndex = closestIndex;
				transform.GetChild(chosenIndex).DOScale(maxScale , 0.2f);
			prevIndex = closestIndex;

			TG_Costume costume = TG_CostumeManager.instance.allCostumes[chosenIndex];
			if(!costume.isLocked)
				{
					transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().SetBool("poseMode" , false);
					unlockButton.gameObject.SetActive(false);
					playButton.gameObject.SetActive(true);
				}

			else
				{
					unlockButton.gameObject.SetActive(true);
					playButton.gameObject.SetActive(false);
				}
			
			PutChosenHero();				
		}

		// Snapping starts only when |velocity.x| is at most 50 and no touch is held. Example:
		// middle x 0, chosen card at x 2.5, container at x 8 gives distance -2.5 and a tween
		// target of 5.5.
		if(Mathf.Abs(scrollRect.velocity.x)<=50 && !isClicked)
		{
			scrollRect.StopMovement();

			RectTransform childTransform = transform.GetChild(chosenIndex).GetComponent<RectTransform>();
			float distance = screenMid.x - childTransform.position.x;
			Vector3 position = rectTransform.position;
			position.x += distance;

			// A distance of 0 means the card is already centred; animIndex keeps a new tween from
			// being started every frame for the same card.
			if(distance != 0 && animIndex != chosenIndex)
			{
				rectTransform.DOMoveX(position.x , 0.2f);		
				animIndex = chosenIndex;
			}
		}
		else
		{
			// Any fresh drag or fast fling cancels a running snap tween so that it does not fight
			// the ScrollRect, and lets the card snap again once it is let go.
			rectTransform.DOKill();
			animIndex = -1;
		}
	}

	void Update()
	{
		CheckIsClicked();
		// Clamping runs before the search, so the search measures positions already inside the
		// bounds.
		LimitPos();

		if(ready)
		{			
			FindClosestAndZoomIt();
		}		
		
		ListenToInput();
	}

	/// <summary>
	/// Centres the given card with a 0.2 s container tween whose completion sets ready, enlarges
	/// the card, takes it out of pose mode and shows the matching button. prevIndex is left at this
	/// card so a later search can shrink it.
	/// </summary>
	void GoTo(int index)
	{
		if(prevIndex >= 0 && prevIndex != chosenIndex )
		{
			transform.GetChild(prevIndex).DOScale(minScale , 0.2f);
			transform.GetChild(prevIndex).GetComponentInChildren<Animator>().SetBool("poseMode" , false);
		}
		chosenIndex = index;

		RectTransform childTransform = transform.GetChild(chosenIndex).GetComponent<RectTransform>();

		float distance = screenMid.x - childTransform.position.x;
		Vector3 position = rectTransform.position;
		position.x += distance;

		rectTransform.DOMoveX(position.x , 0.2f).OnComplete(MakeReadyTrue);

		transform.GetChild(chosenIndex).DOScale(maxScale , 0.2f);
		transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().SetBool("poseMode" , false);
		prevIndex = index;

		TG_Costume costume = TG_CostumeManager.instance.allCostumes[chosenIndex];
		if(!costume.isLocked)
			{
				unlockButton.gameObject.SetActive(false);
				playButton.gameObject.SetActive(true);
			}

		else
			{
				unlockButton.gameObject.SetActive(true);
				playButton.gameObject.SetActive(false);
			}
	}

	void MakeReadyTrue()
	{
		ready = true;
	}

	/// <summary>
	/// Puts every card in pose mode with the locked or unlocked material and base, computes the
	/// scroll bounds from the laid-out cards, then selects and centres the card of the costume
	/// whose id matches selectedCostume. The child count must not exceed the costume count, since
	/// each child indexes allCostumes.
	/// </summary>
	void PutTheFirst()
	{		
		int childCount = transform.childCount;
		for(int index = 0 ; index < childCount ; index ++)
		{			
			Animator animator = transform.GetChild(index).GetComponentInChildren<Animator> ();
			animator.SetBool("poseMode" , true);
			TG_Costume costume = TG_CostumeManager.instance.allCostumes[index];

			if(!costume.isLocked)
			{
				transform.GetChild(index).GetComponentInChildren<SpriteRenderer>().material = unlockedMaterial;		
				transform.GetChild(index).GetComponent<TG_HeroSelection>().baseLocked.SetActive(false);	
				transform.GetChild(index).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(true);							
			}
			else
			{
				transform.GetChild(index).GetComponentInChildren<SpriteRenderer>().material = lockedMaterial;	
				transform.GetChild(index).GetComponent<TG_HeroSelection>().baseLocked.SetActive(true);	
				transform.GetChild(index).GetComponent<TG_HeroSelection>().baseUnlocked.SetActive(false);						
			}
		}

		GetMinMaxPosX();		
		chosenIndex = TG_CostumeManager.instance.FindIndexCostumeWithID(TG_CostumeManager.instance.selectedCostume.id);

		PutChosenHero();

		GoTo(chosenIndex);
	}
}
