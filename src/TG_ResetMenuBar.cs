/*
 * Keeps one static instance of a reset bar that starts hidden, can fade its first child Image in
 * and reloads the InGame scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_ResetMenuBar : MonoBehaviour {
	public static TG_ResetMenuBar instance;
	void Awake()
	{
		if(instance != null)
			Destroy(instance);
		
		instance = this;
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	}

	public void RestartGame()
	{
		Application.LoadLevel("InGame");
	}

	public void FadeIn()
	{
		gameObject.SetActive(true);
		GetComponentInChildren<Image>().CrossFadeAlpha(1,0.5f,true);
	}
}
