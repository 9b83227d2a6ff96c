/*
 * Drives one runner character, either as the leader that reads touches and sets the pace or as a
 * follower that trails the character it follows and replays its jumps. Each frame Update picks
 * flying or running. The leader jumps through JumpMobile and TutorialUpdate, while followers read
 * the x positions that the followed controller recorded in jumpPosX and jumpBigPosX. Followers
 * also copy that controller's bike, drone, plane and fly flags by calling the matching on or off
 * methods. Collisions cost a power-up, kill the leader through GotHit, or only make a follower
 * invincible, and falls below the world floor are handled in CheckFallAndDie. Init must run first,
 * since it creates the jump lists and caches the Rigidbody, flicker and audio components.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TG_CharacterController : MonoBehaviour {

	public TG_Theme theme;
	public GameObject balloonChatGameObject;
	public Text balloonChatText;

	/// <summary>
	/// Current horizontal speed. The leader writes it into its velocity each frame and raises it by
	/// hAccelerateSpeed per second, up to hSpeedMax, once the game has started outside the
	/// tutorial. Followers copy it from the controller they follow.
	/// </summary>
	public float hSpeed;
	public float hSpeedMax;
	public float hAccelerateSpeed;
	public float vSpeed;
	/// <summary>
	/// Upward velocity Jump uses instead of vSpeed while planeOn is set.
	/// </summary>
	public float planeVSpeed; 
	public bool grounded;

	/// <summary>
	/// Jumps allowed before landing resets jumpCounter; with 2 that is one jump from the ground
	/// plus one in the air.
	/// </summary>
	public int jumpMaxNum = 2;

	public float groundDetectRadius;
	public LayerMask groundMask;

	public Rigidbody rigidBody;
	public Animator animator;
	public GameObject groundDetector;
	bool lookRight = true;

	/// <summary>
	/// Jumps since the last reset in CheckGrounded; Jump plays the double-jump trigger whenever it
	/// is above 0.
	/// </summary>
	private int jumpCounter;
	public bool dead;
	/// <summary>
	/// Seconds spent dead; CheckDying destroys the object once it reaches deadAfterXSec.
	/// </summary>
	private float deadCounter;
	private float deadAfterXSec = 5f;
	public bool isMoving = true;

	/// <summary>
	/// X positions where Jump fired, in order. Followers read index 0 and remove it once they
	/// replay it, so the list acts as a queue, and each entry is consumed by whichever reader
	/// reaches it first.
	/// </summary>
	public List<float> jumpPosX;
	/// <summary>
	/// Same queue for JumpBig, kept apart so followers replay the matching jump height.
	/// </summary>
	public List<float> jumpBigPosX;

	[HideInInspector]
	public bool leader;

	public bool invincible;
	public float invincibleTime = 2f;
	/// <summary>
	/// Seconds of invincibility so far; reset to 0 only when it reaches invincibleTime, so a second
	/// MakeInvincible during the window does not extend it.
	/// </summary>
	public float invincibleTimeCounter;

	public GameObject whoToFollow;
	/// <summary>
	/// Read by the follower code without its own null check, so followers need it set before Update
	/// runs.
	/// </summary>
	public TG_CharacterController whoToFollowController;
	[HideInInspector]
	public TG_Costume costume;

	public GameObject triggerCollider;

	public GameObject particleTrailIndividual;
	public GameObject particleTrailBike;
	public GameObject particleTrailPlane;

	[HideInInspector]
	public TG_SpriteFlickers spriteFlickers;

	/// <summary>
	/// False until a follower first catches up in AlwaysMove, AlwaysFly or BackToPlace. Until then
	/// it replays no jumps, and on catching up it drops queued jump positions that lie behind it.
	/// </summary>
	private bool alreadyFollow;

	public AudioSource audioSource;

	public Animator bike;
	public TG_Drone drone;
	public Animator plane;

	public bool bikeOn;
	public bool droneOn;
	public bool planeOn;
	public bool flyOn;

	/// <summary>
	/// Lets the step 3 jump hint show at most once.
	/// </summary>
	private bool ableToGoToTutorialJump = true;

	/// <summary>
	/// Lets step 5 schedule Tutorial5 only once.
	/// </summary>
	private bool didTheJumpAndGrounded = false;

	public TG_BlobProjector blobProjector;

	/// <summary>
	/// Keeps the die sound to one play across GotHit and CheckFallAndDie; Init clears it.
	/// </summary>
	private bool diedSoundPlayed = false;

	public float stuckTime;
	/// <summary>
	/// Position at the end of the previous CheckStuck, so the distance it checks is per frame.
	/// </summary>
	public Vector3 lastPos;


	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Resets per-life state and caches components; the final MakeParticleOn call only has an
	/// effect if leader is already true.
	/// </summary>
	public void Init()
	{
		diedSoundPlayed = false;

		jumpPosX = new List<float>();
		jumpBigPosX = new List<float>();

		rigidBody = GetComponent<Rigidbody> ();
		spriteFlickers = GetComponent<TG_SpriteFlickers> ();
		audioSource = GetComponent<AudioSource> ();
		MakeParticleOn(true,false,false);
	}

	/// <summary>
	/// Leader only. Time adds up while the character moves under 0.03 units per frame (about 1.8
	/// units per second at 60 fps), and after one second it is lifted by one unit to free it.
	/// </summary>
	void CheckStuck()
	{
		if (leader)
		{
			float dist = Vector3.Distance(transform.position, lastPos);
			if (dist < 0.03f)
			{
				stuckTime += Time.deltaTime;
			}
			else
			{
				stuckTime = 0;
			}

			if (stuckTime >= 1.0f)
			{
				var pos = transform.position;
				pos.y++;
				transform.position = pos;
				stuckTime = 0;
				Debug.Log("auto jump");
			}
			lastPos = transform.position;
		}
	}


	// Update is called once per frame
	void Update () {

		if (dead == false)
		{

			// Flying replaces jumping, the ground check and AlwaysMove completely.
			if (flyOn)
			{
				AlwaysFly ();
			}
			else
			{
				if (leader)
				{
					JumpMobile ();
				}
				else
				{
					CheckLeaderJump();
				}

				CheckGrounded ();

				AlwaysMove ();

				if (animator != null)
				{
					animator.SetFloat ("vSpeed", rigidBody.velocity.y);
				}
			}
		}

		CheckStuck();

		CheckFallAndDie ();
		CheckDying ();

		TutorialFunction ();
	}
		
	/// <summary>
	/// Leader only. For tutorial steps 0 to 2, the hint for that step shows once the leader is
	/// within range of the tutorial enemy, coin or obstacle: 5 units, 5 units and 2.5 units.
	/// </summary>
	void TutorialFunction()
	{
		if (leader) {
			if (TG_StaticVars.instance.tutorialOn) {
				float distance = 0;
				if (TG_StaticVars.instance.tutorialStep == 0)
				{
					if (TG_StaticVars.instance.enemyTutorial != null)
					{
						distance = Vector3.Distance(transform.position, TG_StaticVars.instance.enemyTutorial.position);

						if (distance <= 5) {
							TG_StaticVars.instance.tutorialScreen.ShowTapEnemy (false);
						}
					}
				}
				else if (TG_StaticVars.instance.tutorialStep == 1)
				{
					if (TG_StaticVars.instance.coinTutorial != null)
					{
						distance = Vector3.Distance(transform.position, TG_StaticVars.instance.coinTutorial.position);

						if (distance <= 5) {
							TG_StaticVars.instance.tutorialScreen.ShowTapCoin (false);
						}
					}
				}
				else if (TG_StaticVars.instance.tutorialStep == 2)
				{
					if (TG_StaticVars.instance.obsTutorial != null)
					{
						distance = Vector3.Distance(transform.position, TG_StaticVars.instance.obsTutorial.position);

						if (distance <= 2.5f) {
							TG_StaticVars.instance.tutorialScreen.ShowTapObstacle (false);
						}
					}
				}
				else if (TG_StaticVars.instance.tutorialStep == 3)
				{
					// Probes straight down from one unit ahead of the leader to spot a gap.
					if (ableToGoToTutorialJump) {
						Vector3 pos = transform.position;
						pos.x++;

						Vector3 probeEnd = pos;
						probeEnd.y -= 200; //big just to make sure !

						// True when ground is found; the hint shows only when nothing lies within
						// 200 units below the probe point.
						bool groundAhead = Physics.Linecast (pos, probeEnd, TG_StaticVars.instance.layerMaskGround);

						if (groundAhead == false)
						{
							TG_StaticVars.instance.tutorialScreen.ShowTapJump (false);
							ableToGoToTutorialJump = false;
						}
					}
				}
				else if (TG_StaticVars.instance.tutorialStep == 5)
				{
					// Waits for the first landing in step 5 and then shows the final hint 0.6 s
					// later.
					if (grounded == true && didTheJumpAndGrounded == false)
					{
						didTheJumpAndGrounded = true;
						Invoke("Tutorial5",0.6f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Called by name through Invoke from TutorialFunction, so renaming it silently breaks the
	/// call.
	/// </summary>
	void Tutorial5()
	{
		TG_StaticVars.instance.tutorialScreen.ShowTapFinished(false);
	}

	/// <summary>
	/// Called by name through Invoke from TutorialUpdate step 3.
	/// </summary>
	void Tutorial4()
	{
		TG_StaticVars.instance.tutorialScreen.ShowTapJump2(false);
	}

	/// <summary>
	/// After deadAfterXSec (5 s) of being dead, stops sideways motion, shows the challenges screen
	/// if no players remain, and destroys the object. It also ends invincibility after
	/// invincibleTime, stopping the flicker.
	/// </summary>
	void CheckDying()
	{
		if (dead)
		{
			deadCounter += Time.deltaTime;

			if (deadCounter >= deadAfterXSec)
			{
				Vector3 pp = rigidBody.velocity;
				pp.x = 0;
				rigidBody.velocity = pp;

				if (TG_PlayerManager.instance.allPlayers.Count <= 0)
				{
					TG_StaticVars.instance.challengesScreen.FadeIn(true);
				}

				GameObject.Destroy(gameObject);
			}
		}

		if (invincible)
		{
			invincibleTimeCounter += Time.deltaTime;

			if (invincibleTimeCounter >= invincibleTime)
			{
				invincibleTimeCounter = 0;
				invincible = false;
				spriteFlickers.StopFlicker();
			}
		}
	}

	/// <summary>
	/// Relies on spriteFlickers cached by Init.
	/// </summary>
	public void MakeInvincible()
	{
		invincible = true;
		spriteFlickers.StartFlicker();
	}

	void FixedUpdate()
	{
	}

	/// <summary>
	/// Does nothing until TG_ObjectPooler exists. The kill line is 10 world units scaled by
	/// TG_GameManager.scale below the lowest world y: with a minimum of -5 and scale 1, the
	/// character falls out below -15.
	/// </summary>
	void CheckFallAndDie()
	{
		if (TG_ObjectPooler.instance == null) {
			return;
		}

		Vector3 playerPos = transform.position;

		if (playerPos.y < TG_StaticVars.instance.worldMinYAccordingToPlayer - 10 * TG_GameManager.instance.scale)
		{
			Vector3 pp = rigidBody.velocity;
			pp.x = 0;
			rigidBody.velocity = pp;

			if (dead == false)
			{
				// A living leader leaves allPlayers before ChangeRole, hands its speed to the new
				// mainPlayer and points the camera at the handover. Destroy takes effect at the
				// end of the frame, so the count check below still runs.
				if (leader)
				{
					if (!diedSoundPlayed) {
						TG_SoundManager.instance.playDieSound ();
						diedSoundPlayed = true;
					}

					TG_PlayerManager.instance.allPlayers.Remove (gameObject);
					TG_PlayerManager.instance.ChangeRole ();
					TG_PlayerManager.instance.mainPlayer.GetComponent<TG_CharacterController> ().hSpeed = hSpeed;

					Camera.main.GetComponent<TG_CameraFollowTarget> ().leaderLastPosX = transform.position.x;
					Camera.main.GetComponent<TG_CameraFollowTarget> ().changingTarget = true;

					GameObject.Destroy (gameObject);

					if (TG_PlayerManager.instance.allPlayers.Count <= 0)
					{
						TG_PlayerManager.instance.PutPowerUpOff();

						TG_StaticVars.instance.challengesScreen.FadeIn(true);
					}
				}
				else
				{
					// Scheduled once, though the follower stays below the limit for many frames.
					if (!IsInvoking ("BackToPlace")) {
						Invoke ("BackToPlace", 1.5f);
					}
				}
			}
			else
			{
				// Already dead here means GotHit has removed it from allPlayers, so the leader
				// only needs the sound, the end-screen check and destruction. Dead followers are
				// left to CheckDying.
				if (leader)
				{
					if (!diedSoundPlayed) {
						TG_SoundManager.instance.playDieSound ();
						diedSoundPlayed = true;
					}

					if (TG_PlayerManager.instance.allPlayers.Count <= 0)
					{
						TG_PlayerManager.instance.PutPowerUpOff();
						TG_StaticVars.instance.challengesScreen.FadeIn(true);
					}

					GameObject.Destroy (gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Puts a fallen follower back 1.5 units behind its target at the target's height, copies its
	/// speed and makes it invincible. Setting alreadyFollow lets jump replay resume at once.
	/// </summary>
	void BackToPlace()
	{
		float offset = 1.5f;

		Vector3 pp = transform.position;

		alreadyFollow = true;

		pp.x = whoToFollowController.transform.position.x - offset;
		pp.y = whoToFollowController.transform.position.y;

		transform.position = pp;

		hSpeed = whoToFollowController.hSpeed;

		MakeInvincible();
	}

	/// <summary>
	/// Replays the followed character's queued jumps. Once this character's x reaches the front
	/// entry, it is snapped back to exactly that x so the arc lines up, then it jumps and the entry
	/// is removed. For example, an entry of 12.0 and a follower at 12.3 give a snap to 12.0 and a
	/// Jump. At most one entry per list is used each frame.
	/// </summary>
	void CheckLeaderJump()
	{
		if (leader == false && whoToFollow != null)
		{
			if (whoToFollowController.jumpPosX.Count > 0)
			{
				float posX = whoToFollowController.jumpPosX[0];

				if (whoToFollowController.jumpPosX.Count > 0)
				{
					if (transform.position.x >= posX)
					{
						if (alreadyFollow) {
							Vector3 pos = transform.position;
							pos.x = posX;
							transform.position = pos;

							// Jump adds this position to this character's own jumpPosX, so the
							// next character in the chain can replay it in turn.
							Jump ();
							whoToFollowController.jumpPosX.RemoveAt (0);
						}
					}
				}
			}

			if (whoToFollowController.jumpBigPosX.Count > 0)
			{
				float posX = whoToFollowController.jumpBigPosX[0];

				if (whoToFollowController.jumpBigPosX.Count > 0)
				{
					if (transform.position.x >= posX)
					{
						if (alreadyFollow) {
							Vector3 pos = transform.position;
							pos.x = posX;
							transform.position = pos;

							JumpBig ();
							whoToFollowController.jumpBigPosX.RemoveAt (0);
						}
					}
				}
			}

		} else {
			
			// Same replay, reached when whoToFollow is null or this is the leader but the
			// controller reference is still set.
			if (whoToFollowController != null) {
				if (whoToFollowController.jumpPosX.Count > 0) {
					float posX = whoToFollowController.jumpPosX [0];

					if (whoToFollowController.jumpPosX.Count > 0) {
						if (transform.position.x >= posX) {
							if (alreadyFollow) {
								Vector3 pos = transform.position;
								pos.x = posX;
								transform.position = pos;

								Jump ();
								whoToFollowController.jumpPosX.RemoveAt (0);
							}
						}
					}
				}
			}

			if (whoToFollowController != null) {
				if (whoToFollowController.jumpBigPosX.Count > 0) {
					float posX = whoToFollowController.jumpBigPosX [0];

					if (whoToFollowController.jumpBigPosX.Count > 0) {
						if (transform.position.x >= posX) {
							if (alreadyFollow) {
								Vector3 pos = transform.position;
								pos.x = posX;
								transform.position = pos;

								JumpBig ();
								whoToFollowController.jumpBigPosX.RemoveAt (0);
							}
						}
					}
				}
			}

		}
	}

	/// <summary>
	/// Keeps horizontal velocity and replaces vertical velocity with vSpeed, or with planeVSpeed on
	/// the plane. It records the take-off x for followers and counts the jump. Sounds play only for
	/// the leader.
	/// </summary>
	void Jump()
	{
		Vector3 pp = rigidBody.velocity;

		if (jumpCounter > 0)
		{
			animator.SetTrigger ("doubleJump");

			if (leader) {
				TG_SoundManager.instance.playJumpDoubleSound ();
			}
		}
		else 
		{
			if (leader) {
				TG_SoundManager.instance.playJumpSound ();
			}
		}
		animator.SetBool("ground", false);

		if (planeOn == true)
		{
			pp.y = planeVSpeed;
			plane.SetTrigger("flipWings");
			// On the plane, every flap by the main character adds 0.5 to the power-up time
			// counter.
			if (TG_PlayerManager.instance.mainCharControl == this) {
				TG_PlayerManager.instance.powerUpTimeCounter = TG_PlayerManager.instance.powerUpTimeCounter + 0.5f;
			}
		}
		else 
		{
			pp.y = vSpeed;
		}

		rigidBody.velocity = pp;

		TG_StaticVars.instance.gameStarted = true;
		grounded = false;

		jumpPosX.Add(transform.position.x);

		jumpCounter++;

		TG_Statistic.instance.jumpTimes++;
		TG_Statistic.instance.jumpTimesCurrent++;
	}

	/// <summary>
	/// Fixed upward velocity of 50 with no animation or sound; its x goes into jumpBigPosX so
	/// followers replay a big jump there.
	/// </summary>
	void JumpBig()
	{
		Vector3 pp = rigidBody.velocity;

		pp.y = 50;

		rigidBody.velocity = pp;

		TG_StaticVars.instance.gameStarted = true;
		grounded = false;

		jumpBigPosX.Add(transform.position.x);

		jumpCounter++;

		TG_Statistic.instance.jumpTimes++;
		TG_Statistic.instance.jumpTimesCurrent++;
	}

	/// <summary>
	/// Handles new touches while the character is on the ground, has jumps left, or is on the plane
	/// (no limit). A touch over UI ends the whole loop, so later touches in that frame are ignored.
	/// A touch acts only once the menu bar has finished showing, and the jump itself happens inside
	/// TutorialUpdate.
	/// </summary>
	public void JumpMobile()
	{
		for (int i = 0; i < Input.touchCount; ++i) {
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				if (grounded == true || jumpCounter < jumpMaxNum || planeOn == true) {
					if (EventSystem.current.IsPointerOverGameObject (Input.GetTouch (i).fingerId)) {
						return;
					}

					if (TG_StaticVars.instance.mainMenuBar.showComplete) {
						if (!TG_StaticVars.instance.mainMenuBar.hiding) {
							TG_StaticVars.instance.mainMenuBar.Hide ();
						}

						TG_StaticVars.instance.gameStarted = true;
						TutorialUpdate();
					}
				}
			}
		}
	}

	/// <summary>
	/// Outside the tutorial a tap is a plain jump. Inside it, a tap counts only when
	/// tutorialAbleToContinue is set. While NextTutorial returns true the tap is used up. Otherwise
	/// the step advances, time scale returns to 1, the flag clears and the blind hides. Steps 2 to
	/// 4 also jump.
	/// </summary>
	void TutorialUpdate()
	{
		if (TG_StaticVars.instance.tutorialOn == false)
		{
			Jump ();
		}
		else
		{
			if (TG_StaticVars.instance.tutorialStep == 0)
			{
				if (TG_StaticVars.instance.tutorialAbleToContinue)
				{
					if (TG_StaticVars.instance.tutorialScreen.NextTutorial ()) {

					} else {
						TG_StaticVars.instance.tutorialStep += 1;
						Time.timeScale = 1;
						TG_StaticVars.instance.tutorialAbleToContinue = false;
						TG_StaticVars.instance.tutorialScreen.HideBlind ();
					}
				}
			}
			else if (TG_StaticVars.instance.tutorialStep == 1)
			{
				if (TG_StaticVars.instance.tutorialAbleToContinue)
				{
					if (TG_StaticVars.instance.tutorialScreen.NextTutorial ()) {

					} else {
						TG_StaticVars.instance.tutorialStep += 1;
						Time.timeScale = 1;
						TG_StaticVars.instance.tutorialAbleToContinue = false;
						TG_StaticVars.instance.tutorialScreen.HideBlind ();
					}
				}
			}
			else if (TG_StaticVars.instance.tutorialStep == 2)
			{
				if (TG_StaticVars.instance.tutorialAbleToContinue)
				{
					if (TG_StaticVars.instance.tutorialScreen.NextTutorial ()) {

					} else {
						TG_StaticVars.instance.tutorialStep += 1;
						Time.timeScale = 1;
						TG_StaticVars.instance.tutorialAbleToContinue = false;
						Jump ();
						TG_StaticVars.instance.tutorialScreen.HideBlind ();
					}
				}
			}
			else if (TG_StaticVars.instance.tutorialStep == 3)
			{
				if (TG_StaticVars.instance.tutorialAbleToContinue)
				{
					if (TG_StaticVars.instance.tutorialScreen.NextTutorial ()) {

					} else {
						// Shows the second jump hint 0.6 s after this step's jump.
						Invoke("Tutorial4",0.6f);
						TG_StaticVars.instance.tutorialStep += 1;
						Time.timeScale = 1;
						TG_StaticVars.instance.tutorialAbleToContinue = false;
						Jump ();
						TG_StaticVars.instance.tutorialScreen.HideBlind ();
					}
				}
			}
			else if (TG_StaticVars.instance.tutorialStep == 4)
			{
				if (TG_StaticVars.instance.tutorialAbleToContinue)
				{
					if (TG_StaticVars.instance.tutorialScreen.NextTutorial ()) {

					} else {
						TG_StaticVars.instance.tutorialStep += 1;
						Time.timeScale = 1;
						TG_StaticVars.instance.tutorialAbleToContinue = false;
						Jump ();
						TG_StaticVars.instance.tutorialScreen.HideBlind ();
					}
				}
			}
			else if (TG_StaticVars.instance.tutorialStep == 5)
			{
				if (TG_StaticVars.instance.tutorialAbleToContinue)
				{
					if (TG_StaticVars.instance.tutorialScreen.NextTutorial ()) {

					} else {
						TG_StaticVars.instance.tutorialStep++;
						Time.timeScale = 1;
						TG_StaticVars.instance.tutorialAbleToContinue = false;
						TG_StaticVars.instance.tutorialScreen.HideBlind ();

						// Last step: hides the tutorial screen and clears tutorialOn in both
						// singletons, so later taps go straight to Jump.
						TG_StaticVars.instance.tutorialScreen.gameObject.SetActive(false);

						TG_GameManager.instance.tutorialOn = false;
						TG_StaticVars.instance.tutorialOn = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets screenCaptured once for the leader after the game starts; skipped while TG_Statistic is
	/// missing.
	/// </summary>
	void LateUpdate()
	{
		if (TG_Statistic.instance == null) {
			return;
		}

		if (leader == true) {
			if (TG_StaticVars.instance.gameStarted == true && TG_StaticVars.instance.screenCaptured == false) {
				TG_StaticVars.instance.screenCaptured = true;
			}
		}
	}

	/// <summary>
	/// Splits the screen. Touches at or left of the middle jump and the rest attack; on a 1080 px
	/// wide screen, x 540 jumps and x 541 attacks. UI touches and a menu bar that is not fully
	/// shown block input, as in JumpMobile.
	/// </summary>
	public void JumpOrAttack()
	{
		for (int i = 0; i < Input.touchCount; ++i) {
			if (Input.GetTouch(i).phase == TouchPhase.Began) {
				if (EventSystem.current.IsPointerOverGameObject (Input.GetTouch (i).fingerId)) {
					return;
				}

				if (TG_StaticVars.instance.mainMenuBar.showComplete) {
					if (!TG_StaticVars.instance.mainMenuBar.hiding) {
						TG_StaticVars.instance.mainMenuBar.Hide ();
					}

					if (Input.GetTouch (i).position.x <= Screen.width * 0.5f) {
						// Jump itself counts the jump.
						if (grounded == true || jumpCounter < jumpMaxNum ) {
							Jump ();
						}
					} else {
						Attack ();
					}

					TG_StaticVars.instance.gameStarted = true;
				}
			}
		}
	}

	/// <summary>
	/// Same jump rule as touch input, without the UI, menu or tutorial checks.
	/// </summary>
	public void JumpUI()
	{
		if (grounded == true || jumpCounter < jumpMaxNum)
		{
			Jump();
		}
	}

	/// <summary>
	/// Axis input scaled by deltaTime: hSpeed 600 at 60 fps gives 10 units per second. Its jump
	/// sets velocity directly instead of calling Jump, so no position is queued for followers.
	/// </summary>
	void ControlPlatformer()
	{
		float hAxis = Input.GetAxisRaw("Horizontal");
		Vector3 pp = rigidBody.velocity;

		if (hAxis != 0)
		{
			pp.x = hSpeed * hAxis * Time.deltaTime;
			rigidBody.velocity = pp;

			if (hAxis > 0 && lookRight == false)
			{
				Flip ();
				lookRight = true;
			}
			else if (hAxis < 0 && lookRight == true)
			{
				Flip ();
				lookRight = false;
			}
		}
		else
		{
			pp.x = 0;
			rigidBody.velocity = pp;
		}

		if (grounded == true || jumpCounter < jumpMaxNum)
		{
			if (Input.GetButtonDown ("Jump"))
			{
				animator.SetBool("ground", false);
				pp.y = vSpeed;
				rigidBody.velocity = pp;

				jumpCounter++;
			}
		}
	}

	public void Attack()
	{
		animator.SetTrigger ("attack");
	}

	/// <summary>
	/// Grounded means any groundMask collider overlaps the detector sphere. The jump count resets
	/// only while vertical velocity is at most 1, so the sphere still touching ground at take-off
	/// does not refill the jumps. Landing also sets isMoving again.
	/// </summary>
	void CheckGrounded()
	{
		Collider[] col = Physics.OverlapSphere (groundDetector.transform.position, groundDetectRadius, groundMask);

		if(col != null && col.Length > 0)
		{
			grounded = true;
		}
		else
		{
			grounded = false;
		}

		// reset jump jump if hit ground
		if (col != null && col.Length > 0)
		{
			if (rigidBody.velocity.y <= 1f) {
				jumpCounter = 0;
			}
		}

		if (animator != null)
		{
			animator.SetBool("ground", grounded);
		}

		if (isMoving == false && grounded == true)
		{
			isMoving = true;
		}
	}

	/// <summary>
	/// Editor-only preview of the ground sphere; finds the detector by tag if none is assigned.
	/// </summary>
	void OnDrawGizmosSelected() 
	{
		if (groundDetector == null) {
			groundDetector = GameObject.FindGameObjectWithTag ("GroundDetector");
		}

		Gizmos.color = Color.red;
		Gizmos.DrawSphere(groundDetector.transform.position, groundDetectRadius);
	}

	/// <summary>
	/// Gravity is off. The leader flies level at twice hSpeedMax. Followers catch up as in
	/// AlwaysMove but also take the target's height each frame, and they copy its fly flag.
	/// </summary>
	void AlwaysFly()
	{
		rigidBody.useGravity = false;

		if (leader == true)
		{
			Vector3 velo = rigidBody.velocity;
			velo.x = hSpeedMax*2;
			velo.y = 0;
			rigidBody.velocity = velo;
		}
		else
		{
			float offset = 1.5f;

			Vector3 pp = transform.position;

			// The follower waits until its target is at least 1.5 units ahead. With the target at
			// 10 and the follower at 9 the gap is 1, so it waits.
			if (whoToFollowController.transform.position.x - pp.x < offset && alreadyFollow == false)
			{
				hSpeed = 0;
			}
			else
			{
				if (alreadyFollow == false)
				{
					if (whoToFollowController.jumpPosX.Count > 0)
					{
						float posX = whoToFollowController.jumpPosX[0];

						// Drops queued jumps behind the follower so it never jumps at spots it has
						// already passed.
						while (posX < transform.position.x)
						{
							whoToFollowController.jumpPosX.RemoveAt(0);

							if (whoToFollowController.jumpPosX.Count > 0)
							{
								posX = whoToFollowController.jumpPosX[0];
							}
							else
							{
								break;
							}
						}
					}

					if (whoToFollowController.jumpBigPosX.Count > 0)
					{
						float posX = whoToFollowController.jumpBigPosX[0];

						while (posX < transform.position.x)
						{
							whoToFollowController.jumpBigPosX.RemoveAt(0);

							if (whoToFollowController.jumpBigPosX.Count > 0)
							{
								posX = whoToFollowController.jumpBigPosX[0];
							}
							else
							{
								break;
							}
						}
					}
				}

				alreadyFollow = true;

				// Only ever pulls the follower forward to 1.5 behind the target: with the target
				// at 20, a follower at 17 moves to 18.5, while one at 19 stays.
				float newPosX = whoToFollowController.transform.position.x - offset;
				if (newPosX > pp.x)
				{
					pp.x = newPosX;
				}
				pp.y = whoToFollowController.transform.position.y;

				transform.position = pp;

				hSpeed = whoToFollowController.hSpeedMax*2;
			}

			if (whoToFollowController.flyOn && flyOn == false)
			{
				FlyOn();
			}
			else if (whoToFollowController.flyOn == false && flyOn == true)
			{
				FlyOff();
			}
		}
	}

	/// <summary>
	/// Gravity is on. The leader's velocity x follows hSpeed while isMoving. Followers have their x
	/// placed directly, not driven by their velocity.
	/// </summary>
	void AlwaysMove()
	{
		rigidBody.useGravity = true;

		if (leader == true)
		{
			if (isMoving) {
				Vector3 velo = rigidBody.velocity;
				velo.x = hSpeed;
				rigidBody.velocity = velo;
			}

			if (TG_StaticVars.instance != null) {
				if (TG_StaticVars.instance.gameStarted == true) {
					if (TG_StaticVars.instance.tutorialOn == false) {
						hSpeed += hAccelerateSpeed * Time.deltaTime;
						if (hSpeed > hSpeedMax) {
							hSpeed = hSpeedMax;
						}
					}
				}
			}

			if (animator != null) {
				animator.SetFloat ("hSpeed", Mathf.Abs (hSpeed));
				// Run animation rate scales with speed: an hSpeed of 15 plays at 1.5.
				animator.SetFloat ("runAnimSpeedMult", Mathf.Abs (hSpeed)/10);
			}
		}
		else
		{
			float offset = 1.5f;

			Vector3 pp = transform.position;

			if (whoToFollowController.transform.position.x - pp.x < offset && alreadyFollow == false)
			{
				hSpeed = 0;
			}
			else
			{
				if (alreadyFollow == false)
				{
					if (whoToFollowController.jumpPosX.Count > 0)
					{
						float posX = whoToFollowController.jumpPosX[0];

						while (posX < transform.position.x)
						{
							whoToFollowController.jumpPosX.RemoveAt(0);

							if (whoToFollowController.jumpPosX.Count > 0)
							{
								posX = whoToFollowController.jumpPosX[0];
							}
							else
							{
								break;
							}
						}
					}

					if (whoToFollowController.jumpBigPosX.Count > 0)
					{
						float posX = whoToFollowController.jumpBigPosX[0];

						while (posX < transform.position.x)
						{
							whoToFollowController.jumpBigPosX.RemoveAt(0);

							if (whoToFollowController.jumpBigPosX.Count > 0)
							{
								posX = whoToFollowController.jumpBigPosX[0];
							}
							else
							{
								break;
							}
						}
					}
				}

				alreadyFollow = true;

				float newPosX = whoToFollowController.transform.position.x - offset;
				if (newPosX > pp.x)
				{
					pp.x = newPosX;
				}

				transform.position = pp;

				hSpeed = whoToFollowController.hSpeed;

				if (animator != null) 
				{
					animator.SetFloat ("hSpeed", Mathf.Abs (whoToFollowController.hSpeed));
					animator.SetFloat ("runAnimSpeedMult", Mathf.Abs (whoToFollowController.hSpeed)/10);
				}
			}

			// Followers copy each power-up flag of the character they follow, turning their own on
			// or off when it differs.
			if (whoToFollowController.bikeOn && bikeOn == false)
			{
				PowerupBikeOn();
			}
			else if (whoToFollowController.bikeOn == false && bikeOn == true)
			{
				PowerupBikeOff();
			}

			if (whoToFollowController.droneOn && droneOn == false)
			{
				PowerupDroneOn();
			}
			else if (whoToFollowController.droneOn == false && droneOn == true)
			{
				PowerupDroneOff();
			}

			if (whoToFollowController.planeOn && planeOn == false)
			{
				PowerupPlaneOn();
			}
			else if (whoToFollowController.planeOn == false && planeOn == true)
			{
				PowerupPlaneOff();
			}

			if (whoToFollowController.flyOn && flyOn == false)
			{
				FlyOn();
			}
			else if (whoToFollowController.flyOn == false && flyOn == false)
			{
				FlyOff();
			}
		}

		// Bike or plane replaces the plain trail, and the plane's ground trail shows only while
		// grounded.
		if (bikeOn == true || planeOn == true)
		{
			bool addPlaneFoot = false;
			if (planeOn == true && grounded == true)
			{
				addPlaneFoot = true;
			}
			MakeParticleOn(false, bikeOn, addPlaneFoot);
		}
		else 
		{
			MakeParticleOn(true, false,false);
		}
	}

	/// <summary>
	/// Doubles hSpeedMax each time it runs and jumps hSpeed to it at once, e.g. 20 becomes 40, then
	/// sets the power-up time to 10.
	/// </summary>
	public void PowerupBikeOn()
	{
		animator.SetBool("bike", true);
		hSpeedMax = hSpeedMax * 2;
		hSpeed = hSpeedMax;

		TG_SoundManager.instance.playMotorSound ();

		if (bike != null) {
			bike.gameObject.SetActive (true);
		}

		bikeOn = true;

		TG_PlayerManager.instance.powerUpTime = 10;
	}

	public void PowerupBikeOff()
	{
		animator.SetBool("bike", false);

		TG_SoundManager.instance.stopMotorSound ();

		if (bike != null) {
			bike.gameObject.SetActive (false);
		}

		bikeOn = false;
	}

	/// <summary>
	/// The leader also does a big jump, which queues one for followers to replay.
	/// </summary>
	public void PowerupPlaneOn()
	{
		animator.SetBool("plane", true);

		if (plane != null) {
			plane.gameObject.SetActive (true);
		}
		planeOn = true;

		TG_PlayerManager.instance.powerUpTime = 10;

		if (leader == true) {
			JumpBig ();
		}
	}

	public void PowerupPlaneOff()
	{
		animator.SetBool("plane", false);

		if (plane != null) {
			plane.gameObject.SetActive (false);
		}
		planeOn = false;
	}

	/// <summary>
	/// The drone sets a longer power-up time of 20.
	/// </summary>
	public void PowerupDroneOn()
	{
		if (drone != null) {
			drone.gameObject.SetActive (true);
			drone.FadeIn ();
		}

		TG_PlayerManager.instance.powerUpTime = 20;

		droneOn = true;
	}

	public void PowerupDroneOff()
	{
		if (drone != null) {
			drone.FadeOut ();
		}
		droneOn = false;
	}

	/// <summary>
	/// Update checks flyOn each frame to switch to AlwaysFly.
	/// </summary>
	public void FlyOn()
	{
		flyOn = true;
		animator.SetBool("fly", true);
	}

	public void FlyOff()
	{
		flyOn = false;
		animator.SetBool("fly", false);
	}

	/// <summary>
	/// Followers never change trails. The plain and bike trails toggle only when their state
	/// differs. The plane trail is activated and replayed on every call with plane true, and
	/// stopped, but left active, otherwise.
	/// </summary>
	public void MakeParticleOn(bool individual, bool bike = false, bool plane = false)
	{
		if (leader == false)
		{
			return;
		}

		if (individual == true && particleTrailIndividual != null) 
		{
			if (particleTrailIndividual.activeInHierarchy == false)
			{
				particleTrailIndividual.SetActive(true);
			}
		}
		else 
		{
			if (particleTrailIndividual != null) {
				if (particleTrailIndividual.activeInHierarchy) {
					particleTrailIndividual.SetActive (false);
				}
			}
		}

		if (bike == true && particleTrailBike != null) 
		{
			if (particleTrailBike.activeInHierarchy == false)
			{
				particleTrailBike.SetActive(true);
			}
		}
		else 
		{
			if (particleTrailBike != null) {
				if (particleTrailBike.activeInHierarchy) {
					particleTrailBike.SetActive (false);
				}
			}
		}

		if (plane == true && particleTrailPlane != null) 
		{
			particleTrailPlane.SetActive(true);
			particleTrailPlane.GetComponent<TG_ParticlePlane> ().PlayParticle ();
		}
		else 
		{
			if (particleTrailPlane != null) {
				if (particleTrailPlane.activeInHierarchy) {
					particleTrailPlane.GetComponent<TG_ParticlePlane>().StopParticle ();
				}
			}
		}
	}

	/// <summary>
	/// Mirrors the sprite by negating x scale; callers keep lookRight in step.
	/// </summary>
	void Flip()
	{
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}

	/// <summary>
	/// Checks each contact point by tag. Enemies are hit only with a power-up on or while flying.
	/// Obstacles, barrels and missiles hurt unless the character is on the bike or flying. The
	/// leader, when not invincible, loses the plane if it has one and dies otherwise, while
	/// followers only turn invincible. Clearing canHit makes several contacts on one object count
	/// once.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		foreach (ContactPoint contact in collision.contacts)
		{
			if (contact.otherCollider.tag == "Enemy") 
			{
				if (TG_PlayerManager.instance.powerUpOn == true || flyOn == true) {

					TG_EnemyController enemyCont = contact.otherCollider.gameObject.GetComponentInParent<TG_EnemyController>();

					if (enemyCont != null) {
						if (enemyCont.canHit) {
							enemyCont.GotHit ();
							enemyCont.canHit = false;

							TG_SoundManager.instance.playPunchSound ();
						}
					}
				}
			}
			else if (contact.otherCollider.tag == "Obstacle") 
			{
				TG_ObstacleController obsCont = contact.otherCollider.gameObject.GetComponentInParent<TG_ObstacleController> ();
				if (obsCont.canHit) {
					obsCont.GotHit ();

					if (bikeOn == false && flyOn == false) {
						if (leader == true) {
							if (invincible == false) {
								if (planeOn == true) {
									TG_PlayerManager.instance.PutPowerUpOff ();
								} else {
									GotHit ();
								}
							}
						} else {
							MakeInvincible ();
						}
					}

					obsCont.canHit = false;

					TG_SoundManager.instance.playHitObstacleSound ();
				}
			}
			else if (contact.otherCollider.tag == "Barrel") 
			{
				TG_BarrelRigidBody barrelRigid = contact.otherCollider.gameObject.GetComponentInParent<TG_BarrelRigidBody> ();
				if (barrelRigid.canHit) {
					barrelRigid.GotHit ();

					if (bikeOn == false && flyOn == false) {
						if (leader == true) {
							if (invincible == false) {
								if (planeOn == true) {
									TG_PlayerManager.instance.PutPowerUpOff ();
								} else {
									GotHit ();
								}
							}
						} else {
							MakeInvincible ();
						}
					}

					barrelRigid.canHit = false;

					TG_SoundManager.instance.playHitObstacleSound ();
				}
			}
			else if (contact.otherCollider.tag == "Missile") 
			{
				// Unlike the other tags, the missile component must be on the touched collider's
				// own object.
				TG_Missile missile = contact.otherCollider.gameObject.GetComponent<TG_Missile> ();
				if (missile.canHit) {
					missile.GotHit ();

					if (bikeOn == false && flyOn == false) {
						if (leader == true) {
							if (invincible == false) {
								if (planeOn == true) {
									TG_PlayerManager.instance.PutPowerUpOff ();
								} else {
									GotHit ();
								}
							}
						} else {
							MakeInvincible ();
						}
					}

					missile.canHit = false;

					TG_SoundManager.instance.playHitObstacleSound ();
				}
			}
		}
	}

	/// <summary>
	/// Turning off the trigger collider stops further trigger contacts while the body plays out its
	/// death.
	/// </summary>
	void SetDead(bool isDead)
	{
		dead = isDead;
		animator.SetBool("dead", isDead);
		if (triggerCollider != null) {
			triggerCollider.SetActive (false);
		}
	}

	/// <summary>
	/// Launches the body: Unity's integer Random.Range excludes its max, so x is 5 to 9, y 20 to 29
	/// and z -10 to 9. A z of -1 to 1 is pushed to 8 or -8 at random so it visibly flies sideways.
	/// It then marks itself dead, leaves allPlayers and, as leader, hands its speed and camera to
	/// the next player. The object is destroyed later by CheckDying or CheckFallAndDie.
	/// </summary>
	public void GotHit()
	{
		if (leader == true && TG_SoundManager.instance != null) {
			if (!diedSoundPlayed) {
				TG_SoundManager.instance.playDieSound ();
				diedSoundPlayed = true;
			}
		}

		if (rigidBody != null) {
			rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

			Vector3 forceDir = new Vector3 ();
			forceDir.x = Random.Range (5, 10);
			forceDir.y = Random.Range (20, 30);
			forceDir.z = Random.Range (-10, 10);

			if (forceDir.z >= -1 && forceDir.z <= 1) {
				if (Random.Range (0, 2) == 0) {
					forceDir.z = 8;
				} else {
					forceDir.z = -8;
				}
			}

			rigidBody.velocity = forceDir;

			Vector3 torqueMove = new Vector3 ();
			torqueMove.x = Random.Range (-1000.0f, 1000.0f);
			torqueMove.y = Random.Range (-1000.0f, 1000.0f);
			torqueMove.z = Random.Range (-1000.0f, 1000.0f);
			rigidBody.AddTorque (torqueMove, ForceMode.Impulse);
		}

		SetDead(true);

		if (TG_PlayerManager.instance != null) {
			TG_PlayerManager.instance.allPlayers.Remove (gameObject);
			TG_PlayerManager.instance.ChangeRole ();

			if (leader == true) {
				if (TG_PlayerManager.instance.mainPlayer != null) {
					TG_PlayerManager.instance.mainPlayer.GetComponent<TG_CharacterController> ().hSpeed = hSpeed;
				}

				TG_CameraFollowTarget cameraFollowTarget = Camera.main.GetComponent<TG_CameraFollowTarget> ();

				if (cameraFollowTarget != null) {
					cameraFollowTarget.leaderLastPosX = transform.position.x;
					cameraFollowTarget.changingTarget = true;
				}
			}
		}
	}
		
}
