using UnityEngine;

/// <summary>
/// While enabled, the hero's x never goes below the largest x reached since Renew.
/// </summary>
public class TG_PosXLimiter : MonoBehaviour
{
	private float maxX;

	public void Renew()
	{
		maxX = transform.position.x;
	}

	void LateUpdate()
	{
		Vector3 pos = transform.position;
		if (pos.x < maxX)
		{
			pos.x = maxX;
			transform.position = pos;
		}
		else
		{
			maxX = pos.x;
		}
	}
}
