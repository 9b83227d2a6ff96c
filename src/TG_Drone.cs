/*
 * Slides the drone in to its parent's local origin from a start point at the player's world
 * height, and back out to that point before deactivating it.
 */
using UnityEngine;
using DG.Tweening;

public class TG_Drone : MonoBehaviour {
	private Vector3 localMaxPos;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public void FadeIn() {
    Vector3 pos = this.transform.position;
    pos.y = TG_StaticVars.instance.worldHeightAccordingToPlayer;
    this.transform.position = pos;
    localMaxPos = this.transform.localPosition;
    this.transform.DOLocalMove(new Vector3(), 1f);
  }

  public void FadeOut() {
    // localMaxPos holds a value only after FadeIn has stored it.
    this.transform.DOLocalMove(localMaxPos, 1f).OnComplete(DisableGameObject);
    
  }
  void DisableGameObject() {
    this.gameObject.SetActive(false);
  }

}
