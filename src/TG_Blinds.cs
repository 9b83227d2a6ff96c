/*
 * Fades this object's Image in or out over fadeDuration with DOTween; fading out also disables the
 * Image at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_Blinds : MonoBehaviour {
	private Image image;
	public float fadeDuration;
	// Use this for initialization
	void Start () {
		image = this.GetComponent<Image>();
	}
	
	public void FadeIn () {

    // The Image is fetched lazily because FadeIn or FadeOut may be called before Start has run.
    if (image == null) {
      image = this.GetComponent<Image>();
    }
		image.enabled = true;
    image.DOFade(1f, fadeDuration).OnComplete(this.fadeInComplete);

	}

  public void fadeInComplete() {

  }

	public void FadeOut () {
    if (image == null) {
      image = this.GetComponent<Image>();
    }
		image.enabled = true;
      image.DOFade(0f, fadeDuration).OnComplete(this.Disable);
	}
  public void Disable() {
    image.enabled = false;
  }
}
