using UnityEngine;

/// <summary>
/// Game-wide settings kept across scenes.
/// </summary>
public class TG_GameManager : MonoBehaviour {

	public static TG_GameManager instance;

	public string inGameScene = "InGame";
	public bool tutorialOn = true;
	public bool mainMenuPlayed;
	/// <summary>
	/// World scale; the fall-out limit is 10 × scale below the view.
	/// </summary>
	public float scale = 1;

	void Awake(){
		if(instance != null) Destroy(instance); instance = this;
	}
}
