using UnityEngine;

/// <summary>
/// Blinks the sprites under this object every interval seconds until StopFlicker.
/// </summary>
public class TG_SpriteFlickers : MonoBehaviour
{
	public float interval = 0.1f;

	private SpriteRenderer[] sprites;
	private bool flickering;
	private bool visible = true;
	private float counter;

	public void StartFlicker()
	{
		// Already blinking: the hidden sprites would not be found again, so the set is kept.
		if (flickering)
		{
			return;
		}
		sprites = GetComponentsInChildren<SpriteRenderer>();
		flickering = true;
		counter = 0;
	}

	public void StopFlicker()
	{
		if (flickering)
		{
			flickering = false;
			SetVisible(true);
		}
	}

	void Update()
	{
		if (flickering)
		{
			counter += Time.deltaTime;
			if (counter >= interval)
			{
				counter = 0;
				SetVisible(!visible);
			}
		}
	}

	void SetVisible(bool show)
	{
		visible = show;
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] != null)
			{
				sprites[i].enabled = show;
			}
		}
	}
}
