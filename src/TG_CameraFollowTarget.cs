using UnityEngine;

/// <summary>
/// On the main camera: follows the leader in x at the offset it had when first set, eases over to
/// a new leader, and moves closer while the tutorial zooms in.
/// </summary>
public class TG_CameraFollowTarget : MonoBehaviour
{
	public static TG_CameraFollowTarget instance;

	public GameObject target;
	public float posForegroundY;
	public float posForegroundZ;
	public float leaderLastPosX;
	public bool changingTarget;

	public float changeTargetSpeed = 5f;
	public float zoomInDistance = 10f;
	public float zoomSpeed = 20f;//units per real second

	private bool offsetSet;
	private float offsetX;
	private float initZ;
	private float zoomShift;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}
		instance = this;

		initZ = transform.position.z;
	}

	void LateUpdate()
	{
		Vector3 pos = transform.position;

		if (target != null)
		{
			float targetX = target.transform.position.x;
			if (!offsetSet)
			{
				offsetX = pos.x - targetX;
				offsetSet = true;
			}

			// Eases from where the lost leader was to the new one, then follows it directly.
			if (changingTarget)
			{
				leaderLastPosX = Mathf.Lerp(leaderLastPosX, targetX, changeTargetSpeed * Time.deltaTime);
				if (Mathf.Abs(targetX - leaderLastPosX) < 0.05f)
				{
					changingTarget = false;
				}
				targetX = leaderLastPosX;
			}
			pos.x = targetX + offsetX;
		}

		// Real time, since the tutorial pauses the game while it zooms in.
		bool zoomIn = TG_StaticVars.instance != null && TG_StaticVars.instance.zoomIn;
		zoomShift = Mathf.MoveTowards(zoomShift, zoomIn ? zoomInDistance : 0f, zoomSpeed * Time.unscaledDeltaTime);
		pos.z = initZ + zoomShift;
		transform.position = pos;

		if (TG_StaticVars.instance != null && TG_StaticVars.instance.ForegroundParent != null)
		{
			Transform foreground = TG_StaticVars.instance.ForegroundParent.transform;
			Vector3 fgPos = foreground.position;
			fgPos.y = posForegroundY;
			fgPos.z = posForegroundZ + zoomShift;
			foreground.position = fgPos;
		}
	}
}
