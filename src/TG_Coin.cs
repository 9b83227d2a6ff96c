using UnityEngine;

/// <summary>
/// A coin; collected once by the leader's trigger collider, made collectable again by Reset.
/// </summary>
public class TG_Coin : MonoBehaviour
{
	private bool collected;

	public void Reset()
	{
		collected = false;
		gameObject.SetActive(true);
	}

	public void Collect()
	{
		if (collected)
		{
			return;
		}
		collected = true;

		TG_Statistic.instance.coinCurrent++;
		TG_Statistic.instance.coinWallet++;
		TG_Statistic.instance.coinTotal++;

		// Stays a child of its group, which hands it back to the pool later.
		gameObject.SetActive(false);
	}
}
