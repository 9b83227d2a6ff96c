// Stand-in for Unity's ParticleSystem, AudioSource/AudioClip and Animator, plus their per-frame timers (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
	// Nothing is emitted; while its object is active it plays from Play (or, with playOnAwake, from the start) until Stop.
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		bool playing, stopped;
		public bool isPlaying => gameObject.activeInHierarchy && (playing || playOnAwake && !stopped);
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in Family(withChildren)) { p.playing = true; p.stopped = false; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Family(withChildren)) { p.playing = false; p.stopped = true; } }
		ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
	}

	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}

	// Plays on real (unscaled) time: a clip plays for its length unless looping.
	public class AudioSource : Behaviour
	{
		// Stand-in only: the name of every clip heard (started by Play or PlayOneShot, not muted), in order.
		public static List<string> played = new List<string>();
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1;
		bool playing;
		double start, oneShotsEnd;

		public bool isPlaying => (playing && clip != null && (loop || ModulesTick.clock - start < clip.length)) || ModulesTick.clock < oneShotsEnd;
		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) return;
			playing = true;
			start = ModulesTick.clock;
			if (!mute) played.Add(clip.name);
		}
		public void Stop() { playing = false; oneShotsEnd = 0; }
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !isActiveAndEnabled) return;
			oneShotsEnd = System.Math.Max(oneShotsEnd, ModulesTick.clock + clip.length);
			if (!mute) played.Add(clip.name);
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		Dictionary<string, object> values;
		List<(string trigger, string method, float delay)> events;

		// Stand-in only: after SetTrigger(trigger), `method` is sent to this object after `delay` scaled seconds
		// (what an animation event on the triggered clip does).
		public void AddEvent(string trigger, string method, float delay) => (events ??= new List<(string, string, float)>()).Add((trigger, method, delay));

		void Set(string name, object v) => (values ??= new Dictionary<string, object>())[name] = v;
		T Get<T>(string name) => values != null && values.TryGetValue(name, out var v) && v is T t ? t : default;
		public void SetBool(string name, bool value) => Set(name, value);
		public void SetFloat(string name, float value) => Set(name, value);
		public void SetInteger(string name, int value) => Set(name, value);
		public bool GetBool(string name) => Get<bool>(name);
		public float GetFloat(string name) => Get<float>(name);
		public int GetInteger(string name) => Get<int>(name);
		public void ResetTrigger(string name) => Set(name, false);
		public void SetTrigger(string name)
		{
			Set(name, true);
			if (events == null || !isActiveAndEnabled) return;
			foreach (var e in events) if (e.trigger == name) ModulesTick.pending.Add((this, e.method, e.delay));
		}
	}

	// Called by the host each frame after the tweens: animator events, cross-fades, the audio clock.
	internal static class ModulesTick
	{
		internal static double clock;
		internal static List<(Animator a, string method, float left)> pending = new List<(Animator, string, float)>();
		internal static List<UI.Graphic> fading = new List<UI.Graphic>();

		internal static void Tick(float dt, float unscaledDt)
		{
			clock += unscaledDt;
			var due = new List<(Animator a, string method, float left)>();
			for (int i = pending.Count - 1; i >= 0; i--)
			{
				var e = pending[i];
				e.left -= dt;
				if (e.left > 0) pending[i] = e;
				else { pending.RemoveAt(i); due.Insert(0, e); }
			}
			foreach (var e in due)
				if (e.a != null && e.a.isActiveAndEnabled) e.a.gameObject.SendMessage(e.method, null, SendMessageOptions.DontRequireReceiver);
			foreach (var g in fading.ToArray()) if (g == null || g.Fade(dt, unscaledDt)) fading.Remove(g);
		}
	}
}
