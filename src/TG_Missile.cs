using UnityEngine;

/// <summary>
/// Flies left at speed; explodes when it hits a hero and goes back to the pool when hit or off
/// the left of the screen.
/// </summary>
public class TG_Missile : MonoBehaviour
{
	public bool canHit = true;
	public float speed = 30f;

	public void Reset()
	{
		canHit = true;
	}

	void Update()
	{
		Vector3 pos = transform.position;
		pos.x -= speed * Time.deltaTime;
		transform.position = pos;

		if (Camera.main.WorldToViewportPoint(pos).x < -0.2f)
		{
			TG_ObjectPooler.instance.SaveGameObject(gameObject);
		}
	}

	public void GotHit()
	{
		TG_StaticVars.instance.PlayBoomParticleSystem(transform.position);
		TG_ObjectPooler.instance.SaveGameObject(gameObject);
	}
}
