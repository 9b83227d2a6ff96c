using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The "+coins" label of the challenges screen: shows at a position, grows, then hides.
/// </summary>
public class TG_CoinChallengeBonus : MonoBehaviour
{
	public Text coinText;

	public void Appear(Vector3 position, float duration, int coins)
	{
		gameObject.SetActive(true);
		transform.position = position;
		coinText.text = "+" + coins;
		transform.localScale = Vector3.zero;
		transform.DOScale(1f, duration).SetUpdate(true).OnComplete(Hide);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
