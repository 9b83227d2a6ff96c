using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A challenge: counts one statistic over runs until it reaches nextCounter. Its description,
/// font and size come from a localised template text, so they follow the current language.
/// </summary>
public class TG_Challenge : MonoBehaviour {

	public enum Statistic { Distance, Coins, Enemies, Jumps, PowerUps }

	public string id;
	public Statistic statistic;
	public int nextCounter;
	public int bonusCoin;
	public string achievementID;
	public Text descriptionTemplate;

	[HideInInspector]
	public int currentCounter;
	[HideInInspector]
	public bool completed;

	public string description { get { return descriptionTemplate.text; } }
	public Font font { get { return descriptionTemplate.font; } }
	public int fontSize { get { return descriptionTemplate.fontSize; } }

	/// <summary>
	/// This run's value of the counted statistic, from TG_Statistic's current fields.
	/// </summary>
	public int CurrentRunValue(){
		TG_Statistic s = TG_Statistic.instance;
		switch(statistic){
		case Statistic.Distance: return Mathf.FloorToInt(s.distanceCurrent);
		case Statistic.Coins: return s.coinCurrent;
		case Statistic.Enemies: return s.enemyKilledCurrent;
		case Statistic.Jumps: return s.jumpTimesCurrent;
		default: return s.getPowerUpCurrent;
		}
	}

	/// <summary>
	/// Reports this challenge's achievement (only while signed in).
	/// </summary>
	public void SubmitAchievementComplete(){
		TG_MobileManager.instance.UnlockAchievement(achievementID);
	}
}
