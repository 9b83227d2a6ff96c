/*
 * Keeps the missile warning sign near the right edge of the screen at the living hero's height,
 * following the hero every frame.
 */
using UnityEngine;

public class TG_MissileSign : MonoBehaviour {
  private Camera camera;
  // Use this for initialization
  void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
       if (camera == null) {
        camera = Camera.main;
      }
      if (TG_PlayerManager.instance.mainCharControl != null) {
        if (TG_PlayerManager.instance.mainCharControl.dead == false) {
          Vector3 heroPos = TG_PlayerManager.instance.mainCharControl.transform.position;
          Vector3 heroViewportPos = camera.WorldToViewportPoint (heroPos);
          // Taking 2 off the viewport z puts the sign two units nearer the camera than the hero.
          this.transform.position = camera.ViewportToWorldPoint (new Vector3 (0.95f, heroViewportPos.y, heroViewportPos.z-2f));
        }
      }
	}
}
