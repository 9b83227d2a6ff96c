/*
 * Keeps inactive GameObjects for reuse, grouped in lists keyed by object name, with each list
 * capped at maxSize. Pooled objects are parked under poolerParent, and they are handed out oldest
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_ObjectPooler : MonoBehaviour {

	public static TG_ObjectPooler instance;
	
	public GameObject poolerParent;//parent of all objects in the pooler
	[HideInInspector]
	public Dictionary<string, List<GameObject>> pooler;// dictionary of lists, lists are for each prefab, key is prefab's name
	
	public int maxSize = 500;// maxSize for the list of each prefab
		
	void Awake () {
		if (instance != null) {
			Destroy (instance);
		}
		instance = this;
		
		pooler = new Dictionary<string, List<GameObject>> ();
	}
	
	/// <summary>
	/// Drops every list, but the pooled objects stay as children of poolerParent.
	/// </summary>
	public void Reset () {
		pooler = new Dictionary<string, List<GameObject>> ();
	}
	
	/// <summary>
	/// Always deactivates and reparents go first; when its name's list already holds maxSize
	/// objects, go is destroyed and false is returned.
	/// </summary>
	public bool SaveGameObject (GameObject go) {
		go.SetActive (false);
		go.transform.SetParent (poolerParent.transform, false);
		List<GameObject> list = null;
		
		if (pooler.TryGetValue (go.name, out list)) {
			if (list.Count < maxSize) {
				list.Add (go);
			}else{
				Destroy (go);
				return false;
			}
		}else{
			list = new List <GameObject> ();
			list.Add (go);
			pooler.Add (go.name, list);
		}
		return true;
	}
	
	/// <summary>
	/// Returns null for an unknown name or an empty list; otherwise it removes index 0, activates
	/// it and moves it to the scene root.
	/// </summary>
	public GameObject GetGameObject (string name){
		List<GameObject> list = null;
		
		if (pooler.TryGetValue (name, out list)) {
			if (list.Count > 0) {
				GameObject go = list[0];
				list.RemoveAt(0);
				go.SetActive(true);
				go.transform.SetParent(null, false);
				return go;
			}else{
				return null;
			}
		}else{
			return null;
		}
	}
}
