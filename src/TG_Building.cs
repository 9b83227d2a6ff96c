using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data on each building root made by TG_BuildingCreator. Positions are world x and y of the
/// roof top: posStart its left edge, posEnd its right edge, posMid its centre.
/// </summary>
public class TG_Building : MonoBehaviour
{
	/// <summary>
	/// Obstacles placed on this roof; they sit under ObjectParent, not under the building.
	/// </summary>
	public List<GameObject> obstacles = new List<GameObject>();

	public Vector2 posStart;
	public Vector2 posEnd;
	public Vector2 posMid;

	public bool insideBuilding;
}
