using UnityEngine;

/// <summary>
/// Data of one flying bat; TG_BugsTrail moves it and counts its lifetime down.
/// </summary>
public class TG_Bat : MonoBehaviour
{
	public float speed;
	public float lifetime;
	public Vector3 direction;
}
