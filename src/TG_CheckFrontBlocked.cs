/*
 * Reacts when a character's front trigger touches a Ground-tagged collider: the character stops
 * moving, an active plane power-up is ended and crash particles play at the trigger. A follower
 * that has hit part of a building whose organizer has a roof is then lifted onto that roof.
 */
using UnityEngine;

public class TG_CheckFrontBlocked : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ground")
        {
            // The trigger sits below the character, so the lookup starts at its parent and climbs
            // the hierarchy from there.
            TG_CharacterController charControl = transform.parent.GetComponentInParent<TG_CharacterController>();
            if (charControl != null)
            {
                charControl.isMoving = false;

                if (charControl.planeOn)
                {
                    TG_PlayerManager.instance.PutPowerUpOff();
                }
                TG_StaticVars.instance.PlayCrashParticleSystem(transform.position);
            }

            //when hitting a wall, climb to the top
            if (charControl != null && !charControl.leader && other.transform != null && other.transform.parent != null)
            {
                TG_BuildingOrganizer bo = other.transform.parent.GetComponentInParent<TG_BuildingOrganizer>();
                if (bo != null)
                {
                    if (bo.roof != null)
                    {
                        GameObject roof = bo.roof;
                        Transform charRoot = transform.parent.transform.parent.transform;
                        Vector3 pos = charRoot.position;
                        // charRoot is the trigger's grandparent. Example: a roof at y 5 and a
                        // sprite 2 units tall give y = 5 + 0.1 + 1 = 6.1, so the sprite's centre
                        // sits half its height plus 0.1 above the roof.
                        pos.y = roof.transform.position.y + 0.1f + charRoot.GetComponentInChildren<SpriteRenderer>().bounds.size.y * 0.5f;
                        charRoot.position = pos;
                    }
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Ground")
        {
          
        }
    }

}
