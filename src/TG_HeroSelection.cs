/*
 * Controls a hero preview prefab: it toggles the locked and unlocked bases and drives the child
 * Animator through named parameters. SetAnimator fetches that Animator again whenever the cached
 * one is null.
 */
using UnityEngine;

public class TG_HeroSelection : MonoBehaviour 
{
	public GameObject character;
	public GameObject baseLocked;
	public GameObject baseUnlocked;

	private Animator animator;

	void Awake()
	{
		animator = GetComponentInChildren<Animator>();	
	}

	private void SetAnimator()
	{
		if(animator == null)
		{
			animator = GetComponentInChildren<Animator>();
			
		}
	}
	
	public void ForResultScreen()
	{
		baseLocked.SetActive(false);
		baseUnlocked.SetActive(false);

		// Hides both bases and starts the run animation two seconds later through a name-based
		// Invoke.
		Invoke("MakeItRun", 2);
	}

	public void PoseMode()
	{
		SetAnimator();
		animator.SetBool("poseMode", true);
	}
	
	void MakeItRun()
	{
		SetAnimator();
		animator.SetFloat("hSpeed", 5);

		animator.SetBool("ground", true);
	}

	void AttackEveryXSec()
	{
		SetAnimator();
		animator.SetTrigger("attack");
		// Reschedules itself, so once called it fires the attack trigger every 5 seconds from then
		// on.
		Invoke("AttackEveryXSec", 5);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
