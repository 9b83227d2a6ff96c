/*
 * Only holds a TG_UIAnimations reference for the power-up UI.
 */
using UnityEngine;
using DG.Tweening;

public class TG_PowerUpUI : MonoBehaviour {

	public TG_UIAnimations uiAnimation;
}
