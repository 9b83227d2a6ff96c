/*
 * Plays the fire-trail particles on each frame the character is grounded and stops them while it
 * is airborne.
 */
using UnityEngine;

public class TG_FireTrail : MonoBehaviour
{

    public TG_CharacterController charControl;
    public ParticleSystem particleFireTrail;

    void Update()
    {
        if (charControl.grounded)
        {
            particleFireTrail.Play();

        }
        else
        {
            particleFireTrail.Stop();
        }
    }

}
