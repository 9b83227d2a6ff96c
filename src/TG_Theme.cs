using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level theme: the prefabs the generators and background layers pick from.
/// </summary>
public class TG_Theme : MonoBehaviour {

	public string id;

	public List<TG_BuildingParts> groundPrefabs;
	public List<GameObject> fencePrefabs;
	public List<GameObject> bgObjectPrefabs;
	public List<GameObject> obstaclePrefabs;
	public List<GameObject> cloudPrefabs;
	public List<GameObject> foregroundPrefabs;
	public List<GameObject> building0ParallaxPrefab;
	public List<GameObject> building1ParallaxPrefab;
	public List<GameObject> building2ParallaxPrefab;
}
