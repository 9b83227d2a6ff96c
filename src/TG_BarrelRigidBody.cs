using UnityEngine;

/// <summary>
/// A barrel thrown by an enemy: rolls at its throw speed, is knocked away when hit (as
/// TG_ObstacleController.GotHit) and goes back to the pool off screen or deadAfterXSec after a hit.
/// </summary>
public class TG_BarrelRigidBody : MonoBehaviour
{
	public bool canHit = true;
	public float deadAfterXSec = 2f;

	private Rigidbody rigidBody;
	private bool dead;
	private float deadCounter;
	private float speedX;

	void Awake()
	{
		rigidBody = GetComponent<Rigidbody>();
	}

	public void Throw(Vector3 velocity)
	{
		canHit = true;
		dead = false;
		deadCounter = 0;
		speedX = velocity.x;
		rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rigidBody.angularVelocity = Vector3.zero;
		rigidBody.velocity = velocity;
	}

	void Update()
	{
		Vector3 pt = Camera.main.WorldToViewportPoint(transform.position);
		if (pt.x < -0.2f || pt.y < -0.2f)
		{
			TG_ObjectPooler.instance.SaveGameObject(gameObject);
			return;
		}

		if (dead)
		{
			deadCounter += Time.deltaTime;
			if (deadCounter >= deadAfterXSec)
			{
				TG_ObjectPooler.instance.SaveGameObject(gameObject);
			}
		}
		else
		{
			// Keeps rolling toward the heroes whatever the roof's friction.
			Vector3 vel = rigidBody.velocity;
			vel.x = speedX;
			rigidBody.velocity = vel;
		}
	}

	public void GotHit()
	{
		TG_EnemyController.KnockAway(rigidBody);
		dead = true;

		TG_StaticVars.instance.PlayCrashParticleSystem(transform.position);
	}
}
