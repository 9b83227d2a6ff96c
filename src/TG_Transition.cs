/*
 * Singleton full-screen image that fades in, loads sceneName, and then fades back out.
 * SetUpdate(true) makes both tweens run on unscaled time, so a transition still completes while
 * the game is paused with timeScale 0. Start fades in as soon as the object exists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_Transition : MonoBehaviour {
	public static TG_Transition instance;

	Image image;
	public float fadeDuration;
	public string sceneName;
	void Awake()
	{
		
		// A newer instance replaces the older static reference and destroys that earlier
		// component.
		if (instance != null) {
			Destroy (instance);
		}
		instance = this;
		image = GetComponent<Image> ();
	}

	void Start () {
		FadeIn ();
	}
	public void FadeIn()
	{
		image.enabled = true;
		image.DOFade (1, fadeDuration).OnComplete(ChangeScene).SetUpdate(true);
	}
	public void ChangeScene()
	{
		LoadScene ();
		FadeOut ();
		Time.timeScale = 1f;
		TG_SoundManager.instance.stopMotorSound ();
	}
	public void FadeOut()
	{
		image.enabled = true;
		image.DOFade (0, fadeDuration).OnComplete(Disable).SetUpdate(true);
	}
	public void Disable()
	{
		image.enabled = false;
	}
	public void LoadScene()
	{
		Application.LoadLevel(sceneName);
	}
}
