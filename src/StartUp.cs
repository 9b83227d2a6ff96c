using UnityEngine;

[System.Serializable]
public class StartUp : MonoBehaviour
{

	
	// Use this for initialization
	void Start()
	{
        // The key is set before the id is read and printed on the next line.
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY_HERE"); 
        print("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());
    }
	
	// Update is called once per frame
	void Update()
	{
	}


}
