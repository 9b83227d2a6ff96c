/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;
[System.Serializable]
public class TG_Tags : MonoBehaviour


{
	void Start ()
	{

	}
	
	void Update ()
	{
	
	}
}
