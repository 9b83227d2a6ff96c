/*
 * Controls a pooled roof obstacle. It stays pinned in place until GotHit knocks it away with
 * random velocity and spin, and after deadAfterXSec it is straightened and returned to
 * TG_ObjectPooler. If it drifts off the left or bottom of the view, it is recycled on the next
 * check. Reset prepares a reused instance.
 */
using UnityEngine;

public class TG_ObstacleController : MonoBehaviour {

    public int jumpMaxNum = 2;
    public float hSpeed;
    public float hSpeedMax;
    public float hAccelerateSpeed;
    public float vSpeed;
    bool lookRight = true;
    public bool grounded;
    public float groundDetectRadius;
    public LayerMask groundMask;
    private Rigidbody rigidBody;
    private Animator animator;
    private GameObject groundDetector;
    private int jumpCounter;

    public bool dead;
    public float deadAfterXSec = 2f;
    private float deadCounter;

    private float initCounter;

    public GameObject fxHitPrefab;
    public Transform fxHitPos;
    public GameObject blobProjector;
    public bool canHit = true;
	// Use this for initialization
	void Start () {
    canHit = true;
    this.rigidBody = this.GetComponent<Rigidbody>();
    this.animator = this.GetComponentInChildren<Animator>();
    this.groundDetector = GameObject.FindGameObjectWithTag("GroundDetector");
	}
	

  public void Reset() {
    if (blobProjector != null) {
      blobProjector.SetActive(true);
    }
    canHit = true;
  }
	// Update is called once per frame
	void Update () {
    CheckOutsideViewPort();
    CheckDying() ;
    // For the first second physics moves the obstacle freely. After that its velocity is zeroed
    // every frame while it is not dead, so only a hit can move it.
    if (initCounter > 1f) {
      if (!dead) {
        this.rigidBody.velocity = new Vector3 ();
      }
    } else {
      initCounter += Time.deltaTime;
    }
	}

  void CheckOutsideViewPort() {
    if (!dead) {
      Vector3 pt = Camera.main.WorldToViewportPoint(this.transform.position);
      // The margin of 0.2 viewport units lets the obstacle leave the screen fully before it counts
      // as gone.
      if (pt.x < -0.2 ||  pt.y < -0.2) {
        dead = true;
        // Starting the counter at its limit makes CheckDying recycle the obstacle on its very next
        // check instead of waiting.
        deadCounter = deadAfterXSec;
      }
    }
  }

  void CheckDying() {
    if (dead) {
      deadCounter += Time.deltaTime;
      if (deadCounter >= deadAfterXSec) {
       dead = false;
         deadCounter = 0;
          SetDead(false);
          rigidBody.rotation = Quaternion.identity;
          rigidBody.constraints = RigidbodyConstraints.FreezeRotation;
          // Rotation and the full rotation freeze are restored before pooling, because GotHit
          // loosened the constraints.
          TG_ObjectPooler.instance.SaveGameObject (this.gameObject);
      }   
    }
  }

  void SetDead(bool isDead) {
    dead = isDead;
  }

  public void GotHit() {
    if (blobProjector != null) {
      blobProjector.SetActive(false);
    }
    // Freezing only X and Y rotation leaves spin about Z as the sole effect of the random torque
    // below.
    rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    Vector3 velocity;
    velocity = new Vector3 ();
    velocity.x = Random.Range (5, 10);
    velocity.y = Random.Range (20, 30);
    velocity.z = Random.Range (-10, 10);
    // Integer Random.Range gives z from -10 to 9. The values -1, 0 and 1 are replaced by plus or
    // minus 8, so the obstacle always flies clearly sideways.
    if (velocity.z >= -1 && velocity.z <= 1) {
      if (Random.Range (0, 2) == 0) {
        velocity.z = 8;
      } else {
        velocity.z = -8;
      }
    }
    rigidBody.velocity = velocity;
    Vector3 rot;
    rot = new Vector3 ();
    rot.x = Random.Range (-1000f, 1000f);
    rot.y = Random.Range (-1000f, 1000f);
    rot.z = Random.Range (-1000f, 1000f);
    rigidBody.AddTorque (rot, ForceMode.Impulse);

    SetDead(true);

    Instantiate (fxHitPrefab, fxHitPos.position, Quaternion.identity);

    TG_StaticVars.instance.PlayCrashParticleSystem (fxHitPos.position);
  }


}
