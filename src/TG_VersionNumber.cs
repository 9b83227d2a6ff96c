/*
 * Shows the application version, prefixed with "v", in a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_VersionNumber : MonoBehaviour {


	[SerializeField]
	private Text versionText;

	// Use this for initialization
	void Start () {
		versionText.text = "v" + Application.version;
	}
}
