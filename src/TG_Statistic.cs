/*
 * Keeps per-run and lifetime counters behind a static instance. Each frame it adds the player's x
 * movement since TG_StaticVars' LateUpdate to distanceCurrent. This happens only while the game
 * has started and the tutorial is off; otherwise distanceCurrent is reset to 0. InitCurrent clears
 * the per-run counters and recomputes the destination.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class TG_Statistic : MonoBehaviour
{
	public static TG_Statistic instance;

	public float destinationInitial = 100;

	[HideInInspector]
	public int jumpTimes;//amount of jumps executed
	public int jumpTimesCurrent;//for current stats we don't stort amount of jumps executed

	[HideInInspector]
	public float distanceCurrent;
	[HideInInspector]
	public float distanceLast;
	[HideInInspector]
	public float distanceTotal;//discountinue plan
	public float distanceBest;

	public float destinationCurrent;
	[HideInInspector]
	public float destinationCounter;

	public int coinCurrent;
	public int coinTotal;//discountinue plan
	public int coinWallet;

	public int enemyKilledTotal;
	public int enemyKilledCurrent;

	public int getPowerUpTotal;
	public int getPowerUpCurrent;

	public int enemyKilledCountToGetNewHero;
	public int enemyNeededToBeKilledToGetNewHero;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(instance);
		}

		instance = this;
	}

	public void InitCurrent()
	{
		distanceCurrent = 0f;
		coinCurrent = 0;
		enemyKilledCurrent = 0;
		jumpTimesCurrent = 0;
		getPowerUpCurrent = 0;

		CalculateCurrentDestination();
	}

	public void CalculateCurrentDestination()
	{
		// Each counter step adds half the initial value; with 100 and a counter of 2, this gives
		// 100 + 2 × 100 × 0.5 = 200.
		destinationCurrent = destinationInitial + destinationCounter * destinationInitial * 0.5f;
	}

	private void UpdateDistanceCurrent()
	{
		if (TG_StaticVars.instance == null || TG_StaticVars.instance.player == null)
		{
			return;
		}

		if (TG_StaticVars.instance.gameStarted && !TG_StaticVars.instance.tutorialOn)
		{
			// Backward movement is negative and lowers the distance.
			float dist = TG_StaticVars.instance.player.transform.position.x - TG_StaticVars.instance.prevPlayerPos.x;

			distanceCurrent += dist;
		}
		else
		{
			distanceCurrent = 0f;
		}

	}

	void Start()
	{
	}

	void Update()
	{
		UpdateDistanceCurrent ();
	}
}
