using UnityEngine;

/// <summary>
/// Keep parts of the building separate.
/// </summary>
public class TG_BuildingOrganizer : MonoBehaviour
{
	/// <summary>
	/// Set by CreateBuilding on every call, so pooled buildings point at their current roof.
	/// </summary>
	[HideInInspector]
	public GameObject roof;

}
