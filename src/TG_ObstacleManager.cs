/*
 * A single shared instance holding the obstacle count range and prefab lists; a later Awake
 * replaces the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_ObstacleManager : MonoBehaviour {
	public static TG_ObstacleManager instance;
	public int minTotal;
	public int maxTotal;
	public List<GameObject> prefabs;
	public List<GameObject> prefabsAir;

	// Use this for initialization
	void Awake(){
		if(instance != null){
			Destroy(instance);
		}
		instance = this;
	}
}
