using UnityEngine;

public class TG_ChangeScene : MonoBehaviour {
	public string sceneName;
	public bool loadOnStart = false;

	public void LoadSceneWithName(string sceneName)
	{
		this.sceneName = sceneName;
		LoadScene ();
	}
	public void LoadScene()
	{
		// sceneName must match a scene that is in the build.
		Application.LoadLevel(sceneName);
	}
	// Use this for initialization
	void Start () {
		// loadOnStart lets this object load a scene as soon as it starts.
		if (loadOnStart) {
			LoadScene ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
