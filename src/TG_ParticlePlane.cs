/*
 * Starts and stops the fire and smoke effects together, using the fire system's playing state to
 * decide.
 */
using UnityEngine;

public class TG_ParticlePlane : MonoBehaviour {

  public ParticleSystem fire;
  public ParticleSystem smoke;
  public void PlayParticle() {
    if (!fire.isPlaying) {
      fire.Play();
      smoke.Play();
    }
  }

  public void StopParticle() {
    if (fire.isPlaying) {
      fire.Stop();
      smoke.Stop();    }
  }
}
