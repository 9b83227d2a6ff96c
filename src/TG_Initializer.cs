/*
 * Sets up the player manager, static values and current statistics, in that order, on Awake.
 */
using UnityEngine;

public class TG_Initializer : MonoBehaviour {

	void Awake () {
		TG_PlayerManager.instance.Init ();
		TG_StaticVars.instance.Init();
		TG_Statistic.instance.InitCurrent();
	}
}
