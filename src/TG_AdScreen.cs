/*
 * Runs the reward screen that follows an ad. Show, or RunGift after a yellow flash, starts a chain
 * of tween callbacks: ShowWhite, then DelayWhite, then ScaleBonus, then HideWhite. The chain
 * flashes a white overlay, then picks a random bonus, credits it to the shared statistics, saves
 * and reports it. Play and next stay hidden during the chain, and next reappears only once the
 * bonus is paid. The coin label copies the wallet every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class TG_AdScreen : MonoBehaviour {
  public List<int> bonusCoins;
  public Text bonusCoinText;
  public GameObject white;
  public Image checkerBG;
  public RectTransform coinObject;
  public Button play;
  public Button next;
  public Text coinText;
  public Image whiteImage;
  public ParticleSystem particle;

  private bool gotBonus = false;
  public int heroLayerOrder;
// Use this for initialization
  void Start () {
    this.coinText.text = string.Empty + TG_Statistic.instance.coinWallet;
    play.onClick.AddListener(Restart);
    next.onClick.AddListener(this.Hide);
  }
  void ListenToInput() {
    if (TG_StaticVars.instance == null) {
      return;
    }

    // Keys are ignored while the settings screen is shown on top of this one.
    if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy) {
      return;
    }
    if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Z)) {
      this.Hide();
    }
  }
  void Update () {
    this.coinText.text = string.Empty + TG_Statistic.instance.coinWallet;
    // The next button becomes active only after ScaleBonus has paid out, so Escape or Z cannot cut
    // the animation short.
    if (next.gameObject.activeInHierarchy) {
      this.ListenToInput();
    }
  }


  void Restart() {
    TG_SoundManager.instance.playClickSound();
    // Play does not load the scene directly; it hands the in-game scene name to the transition and
    // lets its fade start the load.
    TG_Transition.instance.sceneName = TG_GameManager.instance.inGameScene;
    TG_Transition.instance.FadeIn();
  }


  public void Show() {
    gotBonus = false;
    this.gameObject.SetActive(true);
    this.ShowWhite();
  }

  public void Hide() {
    TG_SoundManager.instance.playClickSound();
    this.gameObject.SetActive(false);
  }

  public void RunGift() {
    play.gameObject.SetActive(false);
    next.gameObject.SetActive(false);
    white.SetActive(false);
    coinObject.gameObject.SetActive(false);
    
       // Ten yoyo loops of 0.15 s flash the background to yellow and back for 1.5 s before the
       // white flash; DelayWhite later forces it to plain white.
       checkerBG.DOColor(new Color(1, 1, 0), 0.15f).SetLoops(10, LoopType.Yoyo).OnComplete(ShowWhite);
  }

  void ShowWhite() {
    play.gameObject.SetActive(false);
    next.gameObject.SetActive(false);
    white.SetActive(true);
    Color whiteColor = this.whiteImage.color;
    whiteColor.a = 0;
    whiteImage.color = whiteColor;
    whiteImage.DOFade(1f, 0.2f).OnComplete(this.DelayWhite);
  }

  void DelayWhite() {
    this.whiteImage.DOFade(0f, 0.2f).OnComplete(this.ScaleBonus);
    checkerBG.color = new Color(1, 1, 1, 1);

  }

  void ScaleBonus() {

    // bonusCoins needs at least one entry. The int overload of Random.Range excludes the upper
    // bound, so three entries give an index of 0, 1 or 2.
    int randomIndex = UnityEngine.Random.Range(0, bonusCoins.Count);
    int bonusCoin = bonusCoins[randomIndex];
    this.bonusCoinText.text = string.Empty +  bonusCoin;
    // The bonus goes to both the spendable wallet and the lifetime total, and TG_SaveLoad.Save
    // below persists them.
    TG_Statistic.instance.coinWallet += bonusCoin;
    TG_Statistic.instance.coinTotal += bonusCoin;
    gotBonus = true;
   
    // Starting near zero scale lets the coin pop up to double size with a bounce over 0.5 s.
    coinObject.localScale = new Vector3(0.01f, 0.01f, 1f);
    coinObject.gameObject.SetActive(true);
    coinObject.DOScale(2f, 0.5f).SetEase(Ease.OutBounce);
    particle.Play();
    // This second fade ends in HideWhite, which deactivates the overlay object.
    whiteImage.DOFade(0f, 0.2f).OnComplete(this.HideWhite);
    next.gameObject.SetActive(true);
    TG_SaveLoad.Save();

    // The same event goes to two analytics services, with the amount as the numeric value and
    // again as a string field.
    TG_GoogleAnalyticManager.instance.TrackEvent("Bonus Coin After Ad", "After Ad", "Earn Cash", bonusCoin);
    Dictionary<string, string> textDic = new Dictionary<string, string>();
    textDic.Add("Category", "Bonus Coin After Ad");
    textDic.Add("Action", "After Ad");
    textDic.Add("Label", "Earn Cash");
    textDic.Add("Bonus Coin", string.Empty + bonusCoin);
    TG_Appflyer.instance.TrackRichEvent("Bonus Coin After Ad", textDic);
  }

  void ShowName() {
   
      
  }

  void HideWhite() {
    white.SetActive(false);
  }
}
