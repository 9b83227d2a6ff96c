// Stand-in for the DOTween tweening plug-in (DG.Tweening): tweens run each frame through DOTween.ManualUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);
	/// <summary>
	/// Only five of the plug-in's eases exist here, and OutQuad is the default for every tween, as
	/// in the plug-in.
	/// </summary>
	public enum Ease { Linear, OutQuad, OutBack, InBounce, OutBounce }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }

	/// <summary>A running tween. Start values are read when it starts (after its delay).</summary>
	public class Tweener
	{
		internal object target;
		internal bool active = true, paused;
		readonly Func<Action<float>> begin;
		Action<float> apply;
		float duration, delay, time;
		int loops = 1;
		LoopType loopType;
		Ease ease = Ease.OutQuad;
		bool unscaled;
		TweenCallback onComplete, onUpdate;

		internal Tweener(object target, float duration, Func<Action<float>> begin)
		{
			this.target = target; this.duration = duration; this.begin = begin;
			DOTween.tweens.Add(this);
		}

		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tweener OnUpdate(TweenCallback action) { onUpdate = action; return this; }
		public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops == 0 ? 1 : loops; this.loopType = loopType; return this; }
		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
		public Tweener SetDelay(float delay) { this.delay = delay; return this; }
		public Tweener SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }

		/// <summary>Stops the tween; with complete it first jumps to the end and calls OnComplete.</summary>
		public void Kill(bool complete = false)
		{
			if (!active) return;
			active = false;
			DOTween.tweens.Remove(this);
			if (!complete) return;
			if (apply == null) apply = begin();
			apply(Value(0, true));
			if (onComplete != null) onComplete();
		}

		internal void Step(float dt, float unscaledDt)
		{
			time += unscaled ? unscaledDt : dt;
			if (time < delay) return;
			if (apply == null) apply = begin();
			float pos = time - delay;
			bool done = loops > 0 && pos >= duration * loops;
			apply(Value(pos, done));
			if (onUpdate != null) onUpdate();
			if (done && active)
			{
				active = false;
				DOTween.tweens.Remove(this);
				if (onComplete != null) onComplete();
			}
		}

		// Eased progress 0..1 at a position in time; Yoyo runs odd loops backwards.
		float Value(float pos, bool done)
		{
			int loop; float t;
			if (done || duration <= 0) { loop = Math.Max(loops, 1) - 1; t = 1; }
			else { loop = (int)(pos / duration); t = pos / duration - loop; }
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
			return Eased(ease, t);
		}

		static float Eased(Ease e, float t)
		{
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.OutBack: t -= 1; return t * t * (2.70158f * t + 1.70158f) + 1;
				case Ease.OutBounce: return Bounce(t);
				case Ease.InBounce: return 1 - Bounce(1 - t);
				default: return -t * (t - 2);
			}
		}

		static float Bounce(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();

		/// <summary>Stand-in host hook: the host advances every tween once per frame.</summary>
		public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
		{
			// The plug-in's ManualUpdate moves only tweens set to manual updating, but this one
			// steps every active, unpaused tween, and the host calls it once each frame.
			foreach (Tweener t in tweens.ToArray())
			{
				if (!t.active || t.paused) continue;
				// Like the plug-in's safe mode: a tween whose target was destroyed just stops.
				if (t.target is UnityEngine.Object o && o == null) { t.Kill(); continue; }
				t.Step(deltaTime, unscaledDeltaTime);
			}
		}

		public static void KillAll()
		{
			foreach (Tweener t in tweens.ToArray()) t.Kill();
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return new Tweener(setter.Target, duration, () =>
			{
				int from = getter();
				return v => setter((int)Math.Round(from + (endValue - from) * v));
			});
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
	}

	public static class DOVirtual
	{
		public static Tweener DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			return new Tweener(callback.Target, delay, () => v => { }).SetUpdate(ignoreTimeScale).OnComplete(callback);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float from = target.color.a;
				return v => { Color c = target.color; c.a = from + (endValue - from) * v; target.color = c; };
			});
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Color from = target.color;
				return v => target.color = new Color(from.r + (endValue.r - from.r) * v, from.g + (endValue.g - from.g) * v, from.b + (endValue.b - from.b) * v, from.a + (endValue.a - from.a) * v);
			});
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return v => target.localScale = DOTween.Lerp(from, endValue, v);
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.localPosition;
				return v => target.localPosition = DOTween.Lerp(from, endValue, v);
			});
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float from = target.position.x;
				return v => { Vector3 p = target.position; p.x = from + (endValue - from) * v; target.position = p; };
			});
		}

		/// <summary>Fast takes the shorter way round on each axis; FastBeyond360 goes the whole way.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.eulerAngles, diff = endValue - from;
				if (mode == RotateMode.Fast)
					diff = new Vector3(Wrap(diff.x), Wrap(diff.y), Wrap(diff.z));
				return v => target.eulerAngles = from + diff * v;
			});
		}

		static float Wrap(float d) { d %= 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

		/// <summary>Kills the tweens of this component, and those of the DOTweenAnimations on its object.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			int n = 0;
			foreach (Tweener t in DOTween.tweens.ToArray())
				if (t.active && (t.target == (object)target || t.target == (object)target.gameObject)) { t.Kill(complete); n++; }
			return n;
		}
	}

	public enum DOTweenAnimationType { None, Fade, Scale, LocalMove }

	/// <summary>
	/// A tween set up on an object (in the scene): fades its Graphic's alpha to endValueFloat, or scales /
	/// moves (local) it to endValueV3, or (None) only waits. It runs from the current value when played.
	/// </summary>
	public class DOTweenAnimation : MonoBehaviour
	{
		/// <summary>
		/// The plug-in's component can build its tween at start-up and play it by itself. This one
		/// has no start-up code, so nothing moves until DOPlay, DORestart or a by-id call. Only
		/// None, Fade, Scale and LocalMove exist, out of the plug-in's many animation types.
		/// </summary>
		public string id = "";
		public DOTweenAnimationType animationType;
		public float duration = 1, delay, endValueFloat;
		public Vector3 endValueV3;
		public int loops = 1;
		public LoopType loopType;
		public Ease easeType = Ease.OutQuad;
		public bool isIndependentUpdate;
		public UnityEvent onComplete = new UnityEvent();
		[NonSerialized] Tweener tween;
		[NonSerialized] Vector3 startValue;

		Vector3 Get()
		{
			if (animationType == DOTweenAnimationType.Fade) return new Vector3(GetComponent<Graphic>().color.a, 0, 0);
			if (animationType == DOTweenAnimationType.Scale) return transform.localScale;
			return animationType == DOTweenAnimationType.LocalMove ? transform.localPosition : Vector3.zero;
		}

		void Set(Vector3 v)
		{
			if (animationType == DOTweenAnimationType.Fade) { Graphic g = GetComponent<Graphic>(); Color c = g.color; c.a = v.x; g.color = c; }
			else if (animationType == DOTweenAnimationType.Scale) transform.localScale = v;
			else if (animationType == DOTweenAnimationType.LocalMove) transform.localPosition = v;
		}

		void Begin(bool forward)
		{
			if (tween != null) tween.Kill();
			Vector3 end = animationType == DOTweenAnimationType.Fade ? new Vector3(endValueFloat, 0, 0) : endValueV3;
			tween = new Tweener(gameObject, duration, () =>
			{
				Vector3 from = Get(), to = forward ? end : startValue;
				if (forward) startValue = from;
				return v => Set(DOTween.Lerp(from, to, v));
			}).SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType).SetUpdate(isIndependentUpdate);
			if (forward) tween.OnComplete(onComplete.Invoke);
		}

		/// <summary>Resumes a paused tween, or starts one when none is running.</summary>
		public void DOPlay()
		{
			if (tween != null && tween.active) tween.paused = false;
			else Begin(true);
		}

		public void DORestart() { Begin(true); }

		/// <summary>Plays back to the value this animation last started from; no onComplete.</summary>
		public void DOPlayBackwards() { Begin(false); }

		public void DOTogglePause() { if (tween != null && tween.active) tween.paused = !tween.paused; }

		public void DOPlayById(string id) { foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>()) if (a.id == id) a.DOPlay(); }

		public void DORestartById(string id) { foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>()) if (a.id == id) a.DORestart(); }
	}
}
