using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds every challenge and the three current ones (slots), kept across scenes.
/// </summary>
public class TG_ChallengeManager : MonoBehaviour {

	public static TG_ChallengeManager instance;

	public List<TG_Challenge> allChallenges;
	[HideInInspector]
	public TG_Challenge[] currentChallenges;

	void Awake(){
		if(instance != null) Destroy(instance); instance = this;

		currentChallenges = new TG_Challenge[3];
		for(int i = 0; i < currentChallenges.Length; i++) GetChallenge(i);
	}

	/// <summary>
	/// Puts a random challenge that is neither completed nor current into slot i. When none is
	/// left, the completed ones start again from 0.
	/// </summary>
	public void GetChallenge(int i){
		List<TG_Challenge> free = FreeChallenges(false);
		if(free.Count == 0) free = FreeChallenges(true);
		if(free.Count > 0) currentChallenges[i] = free[Random.Range(0, free.Count)];
	}

	List<TG_Challenge> FreeChallenges(bool restartCompleted){
		List<TG_Challenge> free = new List<TG_Challenge>();
		for(int i = 0; i < allChallenges.Count; i++){
			TG_Challenge c = allChallenges[i];
			if(System.Array.IndexOf(currentChallenges, c) >= 0) continue;
			if(restartCompleted && c.completed){
				c.completed = false;
				c.currentCounter = 0;
			}
			if(!c.completed) free.Add(c);
		}
		return free;
	}

	public TG_Challenge GetChallengeInfo(int i){
		return currentChallenges[i];
	}

	/// <summary>
	/// Adds this run's value to slot i's challenge; it is completed once it reaches its target.
	/// </summary>
	public TG_Challenge CheckChallengeCompleted(int i){
		TG_Challenge c = currentChallenges[i];
		c.currentCounter += c.CurrentRunValue();
		if(c.currentCounter >= c.nextCounter) c.completed = true;
		ReassignCounter(c);
		return c;
	}

	public void ChallengeSkip(int i){
		currentChallenges[i].currentCounter = 0;
	}

	public TG_Challenge FindChallengeByID(string id){
		for(int i = 0; i < allChallenges.Count; i++){
			if(allChallenges[i].id == id) return allChallenges[i];
		}
		return null;
	}

	/// <summary>
	/// Keeps the counter within 0..nextCounter; a completed challenge sits at nextCounter.
	/// </summary>
	public void ReassignCounter(TG_Challenge c){
		c.currentCounter = c.completed ? c.nextCounter : Mathf.Clamp(c.currentCounter, 0, c.nextCounter);
	}
}
