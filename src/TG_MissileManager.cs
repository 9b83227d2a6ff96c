/*
 * Spawns missiles at the player in a repeating cycle. Once the run distance reaches a threshold, a
 * warning sign is taken from the pool after delayMissileSpawn seconds. After a further
 * delayMissileShow seconds the sign goes back to the pool and a missile appears just past the
 * right edge of the screen at the hero's height. Update switches between the two timers using
 * signCreated, and it tracks only one sign at a time through currentSign.
 */
using UnityEngine;

public class TG_MissileManager : MonoBehaviour {
	  public static TG_MissileManager instance;

  	public GameObject prefabMissile;
  	public GameObject prefabSign;

  	private float timeCounterMissileShow = 0f;
  	private float timeCounterMissileSpawn = 0f;

    public bool startMissileCountDown = false;
    private bool signCreated = false;
    private GameObject currentSign;
    private Camera camera;
	// Use this for initialization
	void Awake(){
		if(instance != null){
			Destroy(instance);
		}
		instance = this;
	}

  public void CreateSign () {
    string name = this.prefabSign.name;
    GameObject sign = TG_ObjectPooler.instance.GetGameObject (name);
    if (sign == null) {
      sign = Instantiate (prefabSign);
    }
    sign.name = name;

    // A sign taken from the pool is set back to its not-shooting state.
    sign.GetComponent<Animator> ().SetBool("shoot", false);
    currentSign = sign;
    timeCounterMissileShow = 0f;
    signCreated = true;
  }


  	public void CreateMissile() {
      string name = this.prefabMissile.name;
  		GameObject missile = TG_ObjectPooler.instance.GetGameObject(name);
  		if (missile == null) {
  			missile = Instantiate(prefabMissile);
  		}
  		missile.name = name;
  		missile.GetComponent<TG_Missile>().Reset();

      if (this.currentSign != null) {
        TG_ObjectPooler.instance.SaveGameObject (this.currentSign);
      }

      if (camera == null) {
        camera = Camera.main;
      }
      if (TG_PlayerManager.instance.mainCharControl != null) {
        Vector3 heroPos = TG_PlayerManager.instance.mainCharControl.transform.position;
        Vector3 heroViewportPos = camera.WorldToViewportPoint (heroPos);
        // A viewport x of 1.1 puts the missile just past the right edge, level with the hero on
        // screen and at the hero's distance from the camera.
        missile.transform.position = camera.ViewportToWorldPoint (new Vector3 (1.1f, heroViewportPos.y, heroViewportPos.z));
        TG_SoundManager.instance.playMissileSound ();
        
      }

  	}

	// Update is called once per frame
	void Update () {
    // Nothing advances while the game has not started, the hero is dead or missing, or the
    // tutorial is on; the timers keep their values meanwhile.
    if (TG_Statistic.instance != null && TG_StaticVars.instance != null && TG_StaticVars.instance.gameStarted && TG_PlayerManager.instance.mainCharControl != null && TG_PlayerManager.instance.mainCharControl.dead == false && TG_StaticVars.instance.tutorialOn == false) {
      if (TG_Statistic.instance.distanceCurrent >= TG_StaticVars.instance.startSpawningMissileAfterDist) {
        // Update never clears this flag, so the cycle keeps running once it has started.
        startMissileCountDown = true;

      }
      if (startMissileCountDown) {
        if (!signCreated) {
          timeCounterMissileSpawn += Time.deltaTime;
          if (timeCounterMissileSpawn >= TG_StaticVars.instance.delayMissileSpawn) {
            timeCounterMissileSpawn = 0f;
            CreateSign ();
          }
        }
        if (signCreated) {
          timeCounterMissileShow += Time.deltaTime;
          // The sign's shoot animation starts half a second before launch. With a delayMissileShow
          // of 2 it switches on at 1.5 s, and it is set again every frame until the missile fires.
          if (TG_StaticVars.instance.delayMissileShow - timeCounterMissileShow <= 0.5f) {
            if (currentSign != null && currentSign.GetComponent<Animator> () != null) {
              currentSign.GetComponent<Animator> ().SetBool ("shoot", true);
            }
          }
          if (timeCounterMissileShow >= TG_StaticVars.instance.delayMissileShow) {
            timeCounterMissileShow = 0f;
            CreateMissile ();
            signCreated = false;
          }
        }
      }
		}
	}
	
}
