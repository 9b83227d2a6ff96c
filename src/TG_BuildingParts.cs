/*
 * Holds one theme's set of building pieces, chosen by index from the theme's ground prefabs;
 * interiors use floor in place of roof.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contains all building parts.
/// </summary>
public class TG_BuildingParts : MonoBehaviour
{
	public GameObject floor;

	public GameObject roof;
	public GameObject frontMid;
	public GameObject frontLeft;
	public GameObject sideLeft;
	public GameObject sideRight;
	public GameObject frontTop;
	public GameObject sideTopLeft;
	public GameObject sideTopRight;

	public List<GameObject> insideWalls;
}
