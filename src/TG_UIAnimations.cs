/*
 * Plays groups of DOTweenAnimation components by id, with tweens and tweens2 as separate groups.
 * Each fade first activates the object so its tweens can run. FadeOut with a positive delay arms a
 * countdown that Update advances using unscaledDeltaTime. The countdown therefore keeps running
 * while time is paused, but only while the object is active, because Update does not run on
 * inactive objects.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic; 

public class TG_UIAnimations : MonoBehaviour {
	public List<DOTweenAnimation> tweens;
	public List<DOTweenAnimation> tweens2;
	float currTime = 0f;
	bool invokeUsed = false;
	float invokeDelay = 0f;
	void Start () {
	
	}
	public void RestartAll(List<DOTweenAnimation> doTweens)
	{
		
		int tweenSize = doTweens.Count;
		for (int i = 0; i < tweenSize; i++) {
			doTweens[i].DORestart ();
		}
	}
	public void ReverseAll(List<DOTweenAnimation> doTweens)
	{
		
		int tweenSize = doTweens.Count;
		for (int i = 0; i < tweenSize; i++) {
			doTweens[i].DOPlayBackwards ();
		}
	}
	public void RestartAllByID(string id , List<DOTweenAnimation> doTweens , bool disableWhenComplete = false)
	{
		int tweenSize = doTweens.Count;
		for (int i = 0; i < tweenSize; i++) {
			doTweens[i].DORestartById (id);
		}
	}
	public void FadeIn()
	{
		gameObject.SetActive (true);
		RestartAllByID ("fadeIn", tweens);
	}
	public void FadeOut(float delay = 0)
	{
		if (delay <= 0) {
			gameObject.SetActive (true);
			RestartAllByID ("fadeOut", tweens);
		} else {
			// A second delayed call restarts the countdown with the new delay; for example,
			// FadeOut(0.5) fires 0.5 real seconds after the latest call.
			currTime = 0f;
			invokeUsed = true;
			invokeDelay = delay;
		}
	}
	void Update()
	{
		if (invokeUsed) {
			currTime += Time.unscaledDeltaTime;
			if (currTime >= invokeDelay) {
				currTime = 0f;
				gameObject.SetActive (true);
				RestartAllByID ("fadeOut", tweens);
				invokeUsed = false;
			}
		}
	}
	void FadeOutDelay()
	{
		gameObject.SetActive (true);
		RestartAllByID ("fadeOut", tweens);
	}
	public void FadeIn2()
	{
		gameObject.SetActive (true);
		RestartAllByID ("fadeIn", tweens2);
	}
	public void FadeOut2()
	{
		gameObject.SetActive (true);
		RestartAllByID ("fadeOut", tweens2);
	}
	public void DisableGameObject()
	{
		gameObject.SetActive (false);
	}
}
