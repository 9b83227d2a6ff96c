using UnityEngine;

public class TG_DontDestroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Keeps this object through scene loads, so placing it in a scene that is reloaded makes
		// another copy each time.
		GameObject.DontDestroyOnLoad (gameObject);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
