/*
 * Resolves hits when Punch runs: it takes the colliders listed by a child TG_TriggerCollider, and
 * for each tagged Enemy whose parent TG_EnemyController has canHit set, it calls GotHit, clears
 * canHit and plays the punch sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_AnimationEvent : MonoBehaviour
{

    Animator animator;
    TG_CharacterController charControl;
    // Use this for initialization
    void Start ()
    {
        animator = GetComponent<Animator>();
        charControl = GetComponentInParent<TG_CharacterController>();
    }

    public void Punch()
    {
        TG_TriggerCollider triggerCollider = gameObject.GetComponentInChildren<TG_TriggerCollider>();
        if (triggerCollider == null)
            return;
        List<Collider> inside = triggerCollider.objectsInside;
        int i = inside.Count;
        // Walks the list from the end, skipping null entries.
        while (i-- > 0)
        {
            Collider col = inside[i];
            if (col == null)
                continue;
            if (col.tag == "Enemy")
            {
                TG_EnemyController enemy = col.gameObject.GetComponentInParent<TG_EnemyController>();
                if (enemy != null && enemy.canHit)
                {
                    enemy.GotHit();
                    // While canHit stays false, later Punch calls skip this enemy, so one enemy
                    // takes at most one hit and one sound.
                    enemy.canHit = false;
                    TG_SoundManager.instance.playPunchSound();
                }
            }
        }
    }
}
