/*
 * Drives one row of the challenge list: its check box, its completion animation and its skip
 * button. Both completing and skipping end by asking TG_ChallengeManager for a new challenge and
 * having the challenges screen refresh that slot.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_ChallengeItem : MonoBehaviour {
  

  public GameObject checkedBox;
  public GameObject uncheckedBox;
  public Text title;
  public Text currentProgress;
  public Slider slider;
  public Image whiteImage;
  public ParticleSystem ps;
  [HideInInspector]
  public int currentCounter = 0;

  public int index;
  public Button skipButton;
	// Use this for initialization
	void Start () {
    if (skipButton != null) {
      skipButton.onClick.AddListener(this.SkipChallenge);
      // The skip button starts out non-interactable.
      skipButton.interactable = false;
    }
	}
	
  void SkipChallenge() {
    TG_ChallengeManager.instance.ChallengeSkip(index);
    TG_ChallengeManager.instance.GetChallenge(index);
    TG_StaticVars.instance.challengesScreen.GetChallengeNext (index);
    TG_StaticVars.instance.challengesScreen.ChangeChallenge (index);
    // 3600 * 24 is 86400 seconds, one day, and it is stored as the game data's skip time.
    int timeSkip = 3600 * 24;
    TG_DataFunction.instance.gameData.skipTime = timeSkip;


  }
  public void Restart() {
    uncheckedBox.SetActive(true);
    checkedBox.SetActive(false);
  }
  public void CompleteAnimation() {
    Vector3 newScale = new Vector3(5, 5, 5);
    uncheckedBox.SetActive(false);
    checkedBox.SetActive(true);
    checkedBox.transform.localScale = newScale;
    // The check mark shrinks from five times its size to normal in 0.3 s. Particles and the coin
    // reward play only after that.
    checkedBox.transform.DOScale(new Vector3(1, 1, 1), 0.3f).OnComplete(this.PlayParticleSystem);
    this.PlayWhiteImage();
  }
  void PlayParticleSystem() {
    ps.Play();
    int index = TG_StaticVars.instance.challengesScreen.currentIndex;
    // The reward comes from currentChallenges at the screen's currentIndex, not from this item's
    // index field, and it appears at this row's position.
    TG_StaticVars.instance.challengesScreen.coinChallengeBonus.Appear(this.transform.position, 0.5f, TG_ChallengeManager.instance.currentChallenges[index].bonusCoin);
    // A one-second delay lets the reward show before the row's challenge is replaced.
    DOVirtual.DelayedCall(1, ChangeChallenge);
  }
  void PlayWhiteImage() {
    whiteImage.GetComponent<DOTweenAnimation>().DOPlayById("start");
  }


  public void ChangeChallenge() {
    

    int index = TG_StaticVars.instance.challengesScreen.currentIndex;
    TG_ChallengeManager.instance.GetChallenge(index);
    TG_StaticVars.instance.challengesScreen.GetChallengeNext (index);
    TG_StaticVars.instance.challengesScreen.ChangeChallenge(index);
  }
}
