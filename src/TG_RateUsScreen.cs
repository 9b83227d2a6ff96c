/*
 * Runs a star-rating popup: Show activates it with every full star hidden and fades it in, and
 * each answer hides it and records the result in TG_MobileManager's rate fields. A rating of four
 * or more opens the store rating page. Any rating sets rateDone, No clears rateCanShow, and Later
 * keeps it set, which decides whether the result screen's counter can raise the popup again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_RateUsScreen : MonoBehaviour {

	public GameObject[] starsEmpty;
	public GameObject[] starsFull;

	public Button no;
	public Button later;

	TG_UIAnimations uiAnimation;

	bool fadingOut = false;

	// Use this for initialization
	void Start () {
        no.onClick.AddListener(NoRate);
        later.onClick.AddListener(LaterRate);
	}

	int FindStarIndex(GameObject star)
	{
		int size = starsEmpty.Length;
		for(int i=0; i<size; i++)
		{
			if(starsEmpty[i] == star)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Clears every full star, then lights the first size of them; starsFull must have at least as
	/// many entries as starsEmpty, and size must not exceed that count.
	/// </summary>
	public void FillStarUntil(int size)
	{
		int count = starsEmpty.Length;
		for (int i = 0; i < count; i++)
		{
			starsFull[i].SetActive(false);
		}
		for (int i = 0; i < size; i++)
		{
			starsFull[i].SetActive(true);
		}
	}

	public void StarSelected(int size)
	{
        int count = starsEmpty.Length;
        for (int i = 0; i < count; i++)
        {
            starsFull[i].SetActive(false);
        }
        for (int i = 0; i < size; i++)
        {
            starsFull[i].SetActive(true);
        }

        if(size >= 4)
		{
			MNAndroidNative.RedirectStoreRatingPage (TG_MobileManager.instance.androidURL);
		}

		TG_MobileManager.instance.rateDone = true;
		TG_MobileManager.instance.rateCounter = 0;
		Hide ();
	}

	void HideStars()
	{
		int count = starsEmpty.Length;
		for (int i = 0; i < count; i++)
		{
			starsFull[i].SetActive(false);
		}
	}

	void NoRate()
	{
		Hide ();
		TG_MobileManager.instance.rateDone = false;
		TG_MobileManager.instance.rateCanShow = false;
		TG_MobileManager.instance.rateCounter = 0;
	}

	void LaterRate()
	{
		Hide ();
		TG_MobileManager.instance.rateDone = false;
		TG_MobileManager.instance.rateCanShow = true;
		TG_MobileManager.instance.rateCounter = 0;
	}

	public void Hide()
	{
		// The flag blocks repeat fade-outs until the delayed call clears it 0.7 s later; timeScale
		// is set back to 1 so game time runs at normal speed again.
		if (!fadingOut)
		{
			uiAnimation.FadeOut(0);
			fadingOut = true;
			DOVirtual.DelayedCall(0.7f,FadingOutMakeFalse);
			Time.timeScale = 1;
		}
	}

	public void Show()
	{
		uiAnimation = GetComponent<TG_UIAnimations>();
		gameObject.SetActive(true);
		HideStars ();
		uiAnimation.FadeIn();
	}

	void ListenToInput()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z))
		{
			Hide();
		}
	}

	void FadingOutMakeFalse()
	{
		fadingOut = false;
	}

	// Update is called once per frame
	void Update () {
		ListenToInput();
	}
}
