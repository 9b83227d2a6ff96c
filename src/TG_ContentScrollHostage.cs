/*
 * Runs a carousel of hostage cards that centres, clamps and snaps in the same way as the costume
 * carousel, but has no purchase buttons. A card's Animator is enabled when it is centred and its
 * hostage is unlocked, and disabled when it leaves the centre. Cards are created in allHostages
 * order, so card i stands for allHostages[i]. The first centring waits half a second and selects
 * the last unlocked hostage; after that, Show re-allows the rescued label half a second after it
 * is called. Closing either loads the InGame scene or, when differentScene is false, hides the
 * label and fades out the hostage screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ArabicSupport;
using DG.Tweening;

public class TG_ContentScrollHostage : MonoBehaviour {

	private RectTransform rectTransform;
	private Vector2 screenMid;
	private int chosenIndex;
	[HideInInspector]public float minX;
	[HideInInspector]public float maxX;
	private int prevIndex = -1;
	private int animIndex = -1;
	public float minScale=200f , maxScale = 400f;
	public ScrollRect scrollRect;
	private bool ready;
	public Material unlockedMaterial;
	public Material lockedMaterial;
	private bool isClicked;
	public Text 		heroNameText;
	public Text 		heroDescText;
	public Text			pageNumberText;
	public Button		backButton;
	public Text			rescuedText;
	/// <summary>
	/// Gates the rescued label: PutChosenHero turns it on for an unlocked hostage only while this
	/// is true.
	/// </summary>
	private bool canShowRescueText;
	/// <summary>
	/// Set at the end of PutTheFirst; until then Show does nothing.
	/// </summary>
	private bool putTheFirstDone;
	/// <summary>
	/// When true, closing loads the InGame scene; otherwise it fades out the hostage screen held by
	/// TG_StaticVars.
	/// </summary>
	public bool differentScene;

	// Use this for initialization
	void Start () 
	{
		rectTransform = GetComponent <RectTransform>();
		screenMid = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f));
		// Cards must exist before PutTheFirst runs half a second later, because it reads them by
		// child index.
		PutAllHostages();	
		DOVirtual.DelayedCall(0.5f, PutTheFirst);
		backButton.onClick.AddListener(Hide);			
	}

	public void Show()
	{
		if(putTheFirstDone)
		{
			DOVirtual.DelayedCall(0.5f, EnableRescueText);
		}
	}

	void EnableRescueText()
	{
		canShowRescueText = true;
		PutChosenHero();
	}

	void Hide()
	{
		if(differentScene)
		{
			SceneManager.LoadScene("InGame");
		}
		else
		{
			// Clearing the flag here keeps the label hidden until Show allows it again.
			canShowRescueText = false;
			rescuedText.gameObject.SetActive(false);
			TG_StaticVars.instance.hostageSelectionScreen.FadeOut();
		}		
	}

	void ListenToInput()
	{
		if(differentScene)
		{
			if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
			{
				Hide();			
			}            
		}
		else
		{
			// In the shared scene, back input is ignored when the static holder is missing or the
			// settings screen is open, so a single key press does not close this screen under the
			// settings.
			if(TG_StaticVars.instance == null)
				return;
			if(TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy)
				return;

			if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
			{
				Hide();			
			}            
		}
	}

	/// <summary>
	/// A locked hostage always hides the label. An unlocked one can only show it, never hide it, so
	/// the label stays up until a locked card, Hide or nothing else turns it off.
	/// </summary>
	void PutChosenHero()
	{
		TG_Hostage hostage = TG_HostageManager.instance.allHostages[chosenIndex];

		heroNameText.text = hostage.name;

		if(!hostage.isLocked)
		{
			heroDescText.GetComponent<I2.Loc.Localize>().SetTerm(hostage.languageID);
			if(canShowRescueText)
			{
				rescuedText.gameObject.SetActive(true);
			}
		}
		else
		{
			heroDescText.text = "???";
			rescuedText.gameObject.SetActive(false);
		}
		pageNumberText.text = "" + (chosenIndex+1) + "/" + TG_HostageManager.instance.allHostages.Count;
	}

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

	/// <summary>
	/// Gives each card's character and both bases the hostage screen's heroLayerOrder as their
	/// sorting order; TG_StaticVars.instance must be set when this runs.
	/// </summary>
	void PutAllHostages()
	{
		List<TG_Hostage> allHostages = TG_HostageManager.instance.allHostages;

		int count = allHostages.Count;
		for(int index = 0 ; index < count ; index ++)
		{
			TG_Hostage hostage = allHostages[index];
			GameObject newHostageSelection = Instantiate(hostage.hostageSelectionPrefab);
			newHostageSelection.transform.SetParent(transform, false);
			TG_HeroSelection heroSelection = newHostageSelection.GetComponent<TG_HeroSelection>();

			heroSelection.character.GetComponent<SpriteRenderer> ().sortingOrder = TG_StaticVars.instance.hostageSelectionScreen.heroLayerOrder;
			heroSelection.baseLocked.GetComponent<SpriteRenderer> ().sortingOrder = TG_StaticVars.instance.hostageSelectionScreen.heroLayerOrder;
			heroSelection.baseUnlocked.GetComponent<SpriteRenderer> ().sortingOrder = TG_StaticVars.instance.hostageSelectionScreen.heroLayerOrder;
		}
	}

	/// <summary>
	/// minX centres the first card and maxX centres the last; LimitPos keeps the container x
	/// between them.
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
	/// When the nearest card changes, the card leaving the centre shrinks and its Animator is
	/// turned off, and the new card grows and animates only if its hostage is unlocked.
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
					transform.GetChild(prevIndex).GetComponentInChildren<Animator>().enabled = false;
			}
				chosenIndex = closestIndex;
				transform.GetChild(chosenIndex).DOScale(maxScale , 0.2f);

			TG_Hostage hostage = TG_HostageManager.instance.allHostages[chosenIndex];
			if(hostage.isLocked)
			{
				transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().enabled = false;
			}			
			else
			{
				transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().enabled = true;
			}

			prevIndex = closestIndex;			
			PutChosenHero();				
		}

		// Snaps once per chosen card when |velocity.x| is at most 50 and no touch is held; any
		// faster scroll or held touch kills the tween and resets animIndex.
		if(Mathf.Abs(scrollRect.velocity.x)<=50 && !isClicked)
		{
			scrollRect.StopMovement();

			RectTransform childTransform = transform.GetChild(chosenIndex).GetComponent<RectTransform>();
			float distance = screenMid.x - childTransform.position.x;
			Vector3 position = rectTransform.position;
			position.x += distance;

			if(distance != 0 && animIndex != chosenIndex)
			{
				rectTransform.DOMoveX(position.x , 0.2f);		
				animIndex = chosenIndex;
			}
		}
		else
		{
			rectTransform.DOKill();
			animIndex = -1;
		}
	}

	void Update()
	{
		CheckIsClicked();
		LimitPos();

		if(ready)
		{			
			FindClosestAndZoomIt();
		}		
		
		ListenToInput();
	}

	/// <summary>
	/// Unlike the per-frame search, this leaves the previous card's Animator untouched; PutTheFirst
	/// has already disabled them all before calling it.
	/// </summary>
	void GoTo(int index)
	{
		if(prevIndex >= 0 && prevIndex != chosenIndex )
		{
			transform.GetChild(prevIndex).DOScale(minScale , 0.2f);
		}
		chosenIndex = index;

		RectTransform childTransform = transform.GetChild(chosenIndex).GetComponent<RectTransform>();

		float distance = screenMid.x - childTransform.position.x;
		Vector3 position = rectTransform.position;
		position.x += distance;

		// MakeItReady runs when this tween ends, which lets Update start the per-frame search.
		rectTransform.DOMoveX(position.x , 0.2f).OnComplete(MakeItReady);

		transform.GetChild(chosenIndex).DOScale(maxScale , 0.2f);
		TG_Hostage hostage = TG_HostageManager.instance.allHostages[index];
		if(hostage.isLocked)
		{
			transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().enabled = false;
		}			
		else
		{
			transform.GetChild(chosenIndex).GetComponentInChildren<Animator>().enabled = true;
		}
		prevIndex = index;
	}

	void MakeItReady()
	{
		ready = true;
	}

	/// <summary>
	/// Disables every Animator first, so only the centred card of an unlocked hostage animates
	/// afterwards.
	/// </summary>
	void PutTheFirst()
	{		
		int childCount = transform.childCount;
		for(int index = 0 ; index < childCount ; index ++)
		{			
			Animator animator = transform.GetChild(index).GetComponentInChildren<Animator> ();
			animator.enabled = false;
			TG_Hostage hostage = TG_HostageManager.instance.allHostages[index];

			if(!hostage.isLocked)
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
		// The index of the last unlocked hostage, as found by the manager, becomes chosenIndex.
		TG_Hostage lastUnlockedHostage = TG_HostageManager.instance.FindLastUnlockedHostage();
		chosenIndex = TG_HostageManager.instance.FindIndexHostage(lastUnlockedHostage);
		// Allowed from the start, so the first centred unlocked hostage shows the rescued label
		// right away.
		canShowRescueText = true;

		PutChosenHero();

		GoTo(chosenIndex);

		putTheFirstDone = true;
	}
}
