/*
 * Three AudioSources split the sound so each can be stopped or replaced on its own: musicSource
 * loops either the game or the menu clip, motorSource loops the motor clip, and effectSource plays
 * every short effect through PlayOneShot. Each play method only picks a source and a clip. Muting
 * acts on all three sources at once and keeps isSoundOn in step.
 */
using UnityEngine;

/// <summary>
/// Music, the motor loop and one-shot effects, kept across scenes.
/// </summary>
public class TG_SoundManager : MonoBehaviour {

	public static TG_SoundManager instance;

	public bool isSoundOn = true;

	public AudioSource musicSource;
	public AudioSource motorSource;
	public AudioSource effectSource;

	public AudioClip music;
	public AudioClip menuMusic;
	public AudioClip motorSound;
	public AudioClip clickSound;
	public AudioClip dieSound;
	public AudioClip hitObstacleSound;
	public AudioClip jumpSound;
	public AudioClip jumpDoubleSound;
	public AudioClip missileSound;
	public AudioClip powerUpSound;
	public AudioClip punchSound;
	public AudioClip scoreCalcSound;
	public AudioClip textSound;

	void Awake(){
		if(instance != null) Destroy(instance); instance = this;
	}

	// The same clip already playing goes on rather than restarting.
	void PlayLoop(AudioSource source, AudioClip clip){
		// Switching musicSource from menuMusic to music fails this test and restarts with the new
		// clip; a stopped motor matches the clip but is not playing, so it starts again.
		if(source.clip == clip && source.isPlaying) return;
		source.clip = clip;
		source.loop = true;
		source.Play();
	}

	public void playMusic(){ PlayLoop(musicSource, music); }
	public void playMenuMusic(){ PlayLoop(musicSource, menuMusic); }
	public void playMotorSound(){ PlayLoop(motorSource, motorSound); }
	public void stopMotorSound(){ motorSource.Stop(); }

	/// <summary>
	/// PlayOneShot leaves effectSource.clip unset, so quick effects overlap rather than cut each
	/// other off.
	/// </summary>
	public void playClickSound(){ effectSource.PlayOneShot(clickSound); }
	public void playDieSound(){ effectSource.PlayOneShot(dieSound); }
	public void playHitObstacleSound(){ effectSource.PlayOneShot(hitObstacleSound); }
	public void playJumpSound(){ effectSource.PlayOneShot(jumpSound); }
	public void playJumpDoubleSound(){ effectSource.PlayOneShot(jumpDoubleSound); }
	public void playMissileSound(){ effectSource.PlayOneShot(missileSound); }
	public void playPowerUpSound(){ effectSource.PlayOneShot(powerUpSound); }
	public void playPunchSound(){ effectSource.PlayOneShot(punchSound); }
	public void playScoreCalcSound(){ effectSource.PlayOneShot(scoreCalcSound); }
	public void playTextSound(){ effectSource.PlayOneShot(textSound); }

	public void MuteAll(){ SetMute(true); }
	public void EnableAll(){ SetMute(false); }

	void SetMute(bool mute){
		musicSource.mute = mute;
		motorSource.mute = mute;
		effectSource.mute = mute;
		isSoundOn = !mute;
	}
}
