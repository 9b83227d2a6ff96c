using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class TG_Updater : MonoBehaviour
{
    public static TG_Updater instance;

    public List<GameObject> grounds;

    void Awake()
    {
        // The latest Awake wins: an earlier instance is destroyed and replaced, and grounds
        // restarts empty.
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
        grounds = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
