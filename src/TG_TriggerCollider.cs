using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the leader's triggerCollider: keeps what is inside for the punch, starts the attack on
/// enemies, collects coins and picks up power-ups.
/// </summary>
public class TG_TriggerCollider : MonoBehaviour
{
	public List<Collider> objectsInside = new List<Collider>();

	private TG_CharacterController charControl;

	void Start()
	{
		charControl = GetComponentInParent<TG_CharacterController>();
	}

	void Update()
	{
		// Pooled objects leave without a trigger exit, so they are dropped here.
		objectsInside.RemoveAll(col => col == null || !col.gameObject.activeInHierarchy);
	}

	void OnTriggerEnter(Collider other)
	{
		if (!objectsInside.Contains(other))
		{
			objectsInside.Add(other);
		}

		if (other.tag == "Enemy")
		{
			TG_EnemyController enemy = other.GetComponentInParent<TG_EnemyController>();
			if (enemy != null && enemy.canHit && !charControl.dead)
			{
				charControl.Attack();
			}
		}
		else if (other.tag == "Coin")
		{
			TG_Coin coin = other.GetComponentInParent<TG_Coin>();
			if (coin != null)
			{
				coin.Collect();
			}
			objectsInside.Remove(other);
		}
		else if (other.tag == "PowerUp")
		{
			// A second power-up is left where it is while one is running.
			if (TG_PlayerManager.instance.powerUpOn)
			{
				return;
			}
			TG_Statistic.instance.getPowerUpCurrent++;
			TG_Statistic.instance.getPowerUpTotal++;
			objectsInside.Remove(other);
			other.gameObject.SetActive(false);
			TG_PlayerManager.instance.ShowPowerUpUI();
		}
	}

	void OnTriggerExit(Collider other)
	{
		objectsInside.Remove(other);
	}
}
