using UnityEngine;

/// <summary>
/// On a coin group: once the whole group is left of the view, its pooled coins go back to the
/// pool and the group is destroyed.
/// </summary>
public class TG_CoinsController : MonoBehaviour
{
	void Update()
	{
		Vector3 right = transform.position;
		int count = transform.childCount;
		for (int i = 0; i < count; i++)
		{
			right.x = Mathf.Max(right.x, transform.GetChild(i).position.x);
		}

		if (Camera.main.WorldToViewportPoint(right).x < -0.1f)
		{
			string coinName = TG_StaticVars.instance.coinPrefab.name;
			for (int i = count - 1; i >= 0; i--)
			{
				GameObject coin = transform.GetChild(i).gameObject;
				if (coin.name == coinName)
				{
					TG_ObjectPooler.instance.SaveGameObject(coin);
				}
			}
			Destroy(gameObject);
		}
	}
}
