/*
 * Runs a tutorial in the main character's speech balloon, showing the Text objects of one array
 * one message at a time while time is frozen. Each message is typed out letter by letter by a
 * coroutine. A tap during typing completes the current text at once, a tap after typing shows the
 * next message, and a tap once the last message is complete ends the step. NextTutorial picks the
 * array from StaticVars.tutorialStep. currentCounter, currentSize, lastText and corotineFinished
 * carry the progress from one call to the next.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TG_TutorialScreen : MonoBehaviour {
	public GameObject[] tapEnemy;
	public GameObject[] tapObstacle;
	public GameObject[] tapCoin;
	public GameObject[] tapJump;
	public GameObject[] tapJump2;
	public GameObject[] tapFinished;
	/// <summary>
	/// Index of the message currently shown in the active array; currentSize is that array's
	/// length.
	/// </summary>
	public int currentCounter;
	public int currentSize;
	string lastText = "";
	Coroutine animateCourotine;
	bool corotineFinished = false;
	
	public bool NextTutorial()
	{
		bool stillShowing = true;
		// The steps map in order to enemy, coin, obstacle, jump, jump2 and finished; any other
		// step value returns true without doing anything.
		if (TG_StaticVars.instance.tutorialStep == 0) {
			stillShowing = ShowTapEnemy (true);
			// If reach end, return and let's finish this tutorial screen
			if (!stillShowing) {
				return false;
			}
		} else if (TG_StaticVars.instance.tutorialStep == 1) {
			stillShowing = ShowTapCoin (true);
			// If reach end, return and let's finish this tutorial screen
			if (!stillShowing) {
				return false;
			}
		} else if (TG_StaticVars.instance.tutorialStep == 2) {
			stillShowing = ShowTapObstacle (true);
			// If reach end, return and let's finish this tutorial screen
			if (!stillShowing) {
				return false;
			}
		} else if (TG_StaticVars.instance.tutorialStep == 3) {
			stillShowing = ShowTapJump (true);
			// If reach end, return and let's finish this tutorial screen
			if (!stillShowing) {
				return false;
			}
		} else if (TG_StaticVars.instance.tutorialStep == 4) {
			stillShowing = ShowTapJump2 (true);
			// If reach end, return and let's finish this tutorial screen
			if (!stillShowing) {
				return false;
			}
		} else if (TG_StaticVars.instance.tutorialStep == 5) {
			stillShowing = ShowTapFinished (true);
			// If reach end, return and let's finish this tutorial screen
			if (!stillShowing) {
				return false;
			}
		}
		return true;
	}
	public bool ShowTap(bool forced ,GameObject[] objs)
	{
		// An unforced call only acts when no balloon is showing; otherwise it returns true and
		// changes nothing.
		if (!TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.activeInHierarchy || forced) {
			TG_StaticVars.instance.tutorialPaused = true;
			HideAll ();
			Text balloonChatText = TG_PlayerManager.instance.mainCharControl.balloonChatText;
			// An unforced call with no balloon open starts a step: it resets the counter to 0,
			// shows the finger icon and fades the blind in.
			if (!forced && !TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.activeInHierarchy) {
				currentCounter = 0;
				currentSize = objs.Length;
				TG_StaticVars.instance.fingerTap.parent.gameObject.SetActive (true);
				TG_StaticVars.instance.tutorialBlind.GetComponent<DG.Tweening.DOTweenAnimation> ().DORestartById ("fadeIn");
			} else {
				currentCounter += 1;
				// When the counter passes the last message: if typing is done, the step ends with
				// false; if not, the tap completes the last text, the counter is moved back onto
				// the last index, and the go icon is shown.
				if (currentCounter >= currentSize) {
					if (corotineFinished) {
						TG_StaticVars.instance.tutorialPaused = false;
						// Need to finished tutorial screen here
						return false;
					} else {
						if (animateCourotine != null) {
							StopCoroutine (animateCourotine);
						}
						balloonChatText.text = lastText;
						corotineFinished = true;
						currentCounter -= 1;
						TG_StaticVars.instance.fingerTap.gameObject.SetActive (false);
						TG_StaticVars.instance.goTap.gameObject.SetActive (true);
						return true;
					}

				}
			}
			// Time is frozen here, so the typing coroutine has to wait on real time.
			objs [currentCounter].SetActive (true);
			Time.timeScale = 0f;
			TG_StaticVars.instance.tutorialAbleToContinue = true;
			TG_StaticVars.instance.fingerTap.gameObject.SetActive (false);
			TG_StaticVars.instance.goTap.gameObject.SetActive (false);
			TG_StaticVars.instance.zoomIn = true;
			TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.SetActive (true);
			Text text = objs [currentCounter].GetComponent<Text> ();
			balloonChatText.text = text.text;
			balloonChatText.font = text.font;
			balloonChatText.fontSize = text.fontSize;
			if (animateCourotine != null) {
				StopCoroutine (animateCourotine); 
				if (corotineFinished) {
					corotineFinished = false;
					animateCourotine = StartCoroutine (AnimateText (balloonChatText));
				} else {
					balloonChatText.text = lastText;
					corotineFinished = true;
					currentCounter -= 1;
					TG_StaticVars.instance.fingerTap.gameObject.SetActive (true);
					TG_StaticVars.instance.goTap.gameObject.SetActive (false);
				}
			} else {
				corotineFinished = false;
				animateCourotine = StartCoroutine (AnimateText (balloonChatText));
			}
		
		}
		return true;


	}
	public bool ShowTapEnemy(bool forced = false)
	{
		return ShowTap (forced, tapEnemy);
	}
	public bool ShowTapObstacle(bool forced = false)
	{
		return ShowTap (forced, tapObstacle);
	}
	public bool ShowTapCoin(bool forced = false)
	{
		return ShowTap (forced, tapCoin);
	}
	public bool ShowTapJump(bool forced = false)
	{
		return ShowTap (forced, tapJump);
	}
	public bool ShowTapJump2(bool forced = false)
	{
		return ShowTap (forced, tapJump2);
	}
	public bool ShowTapFinished(bool forced = false)
	{
		return ShowTap (forced, tapFinished);
	}


	/// <summary>
	/// Captures the full text into lastText so an interrupted animation can be completed. At the
	/// end, the go icon is shown if this is the last message (counter ≥ size − 1), and the finger
	/// icon otherwise.
	/// </summary>
	IEnumerator AnimateText(Text text )
	{
		string strComplete = text.text;
		lastText = strComplete;
		int i = 0;
		text.text = "";
	
		while (i < strComplete.Length) {
			TG_SoundManager.instance.playTextSound ();
			text.text += strComplete [i++];

			yield return WaitForRealSeconds (0.01f);
		}
		corotineFinished = true;
		if (currentCounter >= currentSize - 1) {
			TG_StaticVars.instance.fingerTap.gameObject.SetActive (false);
			TG_StaticVars.instance.goTap.gameObject.SetActive (true);
		} else {
			TG_StaticVars.instance.fingerTap.gameObject.SetActive (true);
			TG_StaticVars.instance.goTap.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// Polls realtimeSinceStartup each frame, so the wait is unaffected by timeScale 0, unlike
	/// WaitForSeconds.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float delay)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + delay)
		{
			yield return null;
		}
	}
	public void HideArray(GameObject[] objs)
	{
		for (int i = objs.Length - 1; i >= 0; i--) {
			objs [i].SetActive (false);
		}
	}
	public void HideAll()
	{
		HideArray (tapEnemy);
		HideArray (tapObstacle);
		HideArray (tapCoin);
		HideArray (tapJump);
		HideArray (tapJump2);
		HideArray (tapFinished);	
		TG_StaticVars.instance.fingerTap.gameObject.SetActive (false);
		TG_StaticVars.instance.goTap.gameObject.SetActive (false);

	}
	public void HideBlind()
	{
		TG_StaticVars.instance.fingerTap.gameObject.SetActive (true);
		TG_StaticVars.instance.tutorialBlind.GetComponent<DG.Tweening.DOTweenAnimation> ().DORestartById ("fadeOut");
		TG_StaticVars.instance.zoomIn = false;
		TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.SetActive (false);
		HideAll ();
	}
}
