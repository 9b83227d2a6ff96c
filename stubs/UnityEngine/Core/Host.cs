// Stand-in for Unity's player loop: scenes, frames, life cycle, destroy queue (the host's own API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static bool QuitRequested;
		public static string CurrentScene;
		public static string PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
		public static List<string> Log = new List<string>();
		public static List<string> Errors = new List<string>();   // exceptions caught in scripts' callbacks

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(float at, Object obj)> destroyQueue = new List<(float, Object)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static int suspend;
		static bool inStep, loading, dirty;
		static string pending;

		internal sealed class Timer { internal MonoBehaviour b; internal string method; internal float due, rate; }

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void LoadScene(string name)
		{
			// Outside a frame the scene is built at once, and inside one it is built at the end of
			// that frame. Unity's LoadScene finishes only in a later frame.
			pending = name;
			if (!inStep && !loading) ApplyLoads();
		}

		public static void Reset()
		{
			pending = null;
			suspend = 0;
			foreach (var g in objects.ToArray()) if (!g.destroyed) DestroyGO(g, true);
			objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear();
			Input.Clear();
			Time.Reset();
			QuitRequested = false; CurrentScene = null; dirty = false;
			Log.Clear(); Errors.Clear();
			DG.Tweening.DOTween.KillAll();
		}

		public static void Wait(float seconds)
		{
			int n = (int)Math.Round(seconds * 60);
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		public static void Tap(Vector2 position, bool overUI = false)
		{
			int i = Input.queue.FindLastIndex(f => f.touches.Count > 0) + 1;
			Input.At(i).Add(new Touch { fingerId = 0, position = position, phase = TouchPhase.Began }, overUI);
			Input.At(i + 1).Add(new Touch { fingerId = 0, position = position, phase = TouchPhase.Ended }, overUI);
		}

		public static void Key(KeyCode key) => Input.At(0).keys.Add(key);

		public static void Step()
		{
			if (inStep) return;
			inStep = true;
			try
			{
				Time.Advance();
				Input.NextFrame();
				for (int i = 0; i < behaviours.Count; i++)
				{
					var b = behaviours[i];
					if (b.on && !b.started && !b.destroyed) { b.started = true; Call(b, b.M.Start); }
				}
				// Physics steps once per frame by that frame's delta, unlike Unity's fixed
				// timestep, which can run zero or several times a frame. No script's FixedUpdate
				// is ever called, because Methods binds none.
				Guard(() => Physics.Simulate(Time.deltaTime));
				RunPhase(m => m.Update);
				RunInvokes();
				RunCoroutines(false);
				Guard(() => DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime));
				Guard(() => ModulesTick.Tick(Time.deltaTime, Time.unscaledDeltaTime));
				RunPhase(m => m.LateUpdate);
				RunPhase(m => m.OnGUI);
				RunCoroutines(true);
				RunDestroys();
				ApplyLoads();
				if (dirty)
				{
					dirty = false;
					objects.RemoveAll(g => g.destroyed);
					behaviours.RemoveAll(b => b.destroyed);
				}
			}
			finally { inStep = false; }
		}

		static readonly List<MonoBehaviour> phase = new List<MonoBehaviour>();

		// As Unity, a behaviour enabled during a phase joins it from the next frame.
		static void RunPhase(Func<Methods, Action<MonoBehaviour>> pick)
		{
			phase.Clear();
			foreach (var b in behaviours) if (b.on && b.started && !b.destroyed) phase.Add(b);
			foreach (var b in phase) if (b.on && !b.destroyed) Call(b, pick(b.M));
		}

		static void RunInvokes()
		{
			if (invokes.Count == 0) return;
			var due = invokes.Where(e => e.due <= Time.time).OrderBy(e => e.due).ToList();
			foreach (var e in due)
			{
				if (!invokes.Contains(e)) continue;
				if (e.rate > 0) e.due += e.rate; else invokes.Remove(e);
				if (Object.IsNull(e.b)) invokes.Remove(e);
				else if (!CallByName(e.b, e.method, null)) Debug.LogError("Trying to Invoke method: " + e.b.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			int n = coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				var c = coroutines[i];
				if (Object.IsNull(c.owner)) c.done = true;
				else if (!c.done && c.Ready(endOfFrame)) c.Advance();
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunDestroys()
		{
			while (true)
			{
				var due = destroyQueue.FindAll(d => d.at <= Time.time);
				if (due.Count == 0) return;
				destroyQueue.RemoveAll(d => d.at <= Time.time);
				foreach (var d in due) DestroyNow(d.obj);
			}
		}

		static void ApplyLoads()
		{
			while (pending != null)
			{
				var name = pending;
				pending = null;
				if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: not registered"); continue; }
				loading = true;
				try
				{
					foreach (var g in objects.ToArray())
						if (!g.destroyed && g.transform.par == null && !g.kept) DestroyGO(g, true);
					CurrentScene = name;
					int first = behaviours.Count;
					suspend++;
					try { build(); } finally { suspend--; }
					int n = behaviours.Count;
					for (int i = first; i < n; i++) Refresh(behaviours[i]);
				}
				finally { loading = false; }
			}
		}

		internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((Time.time + t, obj));

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject g) DestroyGO(g, true);
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b) Finish(b);
				c.destroyed = true;
				c.go.comps.Remove(c);
				dirty = true;
			}
			else o.destroyed = true;
		}

		static void Finish(MonoBehaviour b)
		{
			if (b.on) { b.on = false; Call(b, b.M.OnDisable); }
			if (b.awoken && !b.destroyed) Call(b, b.M.OnDestroy);
		}

		static void DestroyGO(GameObject g, bool detach)
		{
			if (g.destroyed || g.dying) return;
			g.dying = true;
			var cs = g.comps.ToArray();
			foreach (var c in cs) if (c is MonoBehaviour b && b.on) { b.on = false; Call(b, b.M.OnDisable); }
			foreach (var k in g.transform.kids.ToArray()) DestroyGO(k.go, false);
			foreach (var c in cs) { if (c is MonoBehaviour b) Finish(b); c.destroyed = true; }
			g.destroyed = true;
			dirty = true;
			var p = g.transform.par;
			if (detach && p != null) { p.kids.Remove(g.transform); g.transform.par = null; }
		}

		// Brings a behaviour's life cycle in line with its object's state (Awake, OnEnable, OnDisable).
		internal static void Refresh(Component c)
		{
			if (suspend > 0 || !(c is MonoBehaviour b) || b.destroyed) return;
			if (!b.go.activeInHierarchy)
			{
				if (coroutines.Count > 0) foreach (var co in coroutines) if (ReferenceEquals(co.owner, b)) co.done = true;
				if (b.on) { b.on = false; Call(b, b.M.OnDisable); }
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, b.M.Awake);
				if (b.destroyed || !b.go.activeInHierarchy) return;
			}
			bool want = b.enabled;
			if (want != b.on) { b.on = want; Call(b, want ? b.M.OnEnable : b.M.OnDisable); }
		}

		internal static void RefreshTree(GameObject g)
		{
			if (suspend > 0 || g.destroyed) return;
			foreach (var c in g.comps.ToArray()) Refresh(c);
			foreach (var k in g.transform.kids.ToArray()) RefreshTree(k.go);
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			Errors.Add(e.ToString());
			Debug.LogError(e);
		}

		static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }

		static void Call(MonoBehaviour b, Action<MonoBehaviour> a)
		{
			if (a == null) return;
			try { a(b); } catch (Exception e) { Report(e); }
		}

		static readonly Dictionary<(Type, string), MethodInfo> named = new Dictionary<(Type, string), MethodInfo>();

		// Calls a method by name as SendMessage and Invoke do; false when the script has none.
		internal static bool CallByName(MonoBehaviour b, string method, object arg)
		{
			var key = (b.GetType(), method);
			if (!named.TryGetValue(key, out var mi))
			{
				for (var t = b.GetType(); mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
					mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				named[key] = mi;
			}
			if (mi == null) return false;
			try
			{
				var ps = mi.GetParameters();
				object[] args = null;
				if (ps.Length == 1) args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				if (mi.Invoke(b, args) is IEnumerator e) b.StartCoroutine(e);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		internal sealed class Methods
		{
			/// <summary>
			/// Only these eight messages are bound and called by the loop. Other Unity messages,
			/// such as FixedUpdate or OnApplicationQuit, never reach a script through it.
			/// </summary>
			internal Action<MonoBehaviour> Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
			static readonly Dictionary<Type, Methods> cache = new Dictionary<Type, Methods>();

			internal static Methods Of(Type type)
			{
				if (cache.TryGetValue(type, out var m)) return m;
				m = new Methods
				{
					Awake = Bind(type, "Awake"), OnEnable = Bind(type, "OnEnable"), Start = Bind(type, "Start"),
					Update = Bind(type, "Update"), LateUpdate = Bind(type, "LateUpdate"), OnGUI = Bind(type, "OnGUI"),
					OnDisable = Bind(type, "OnDisable"), OnDestroy = Bind(type, "OnDestroy"),
				};
				return cache[type] = m;
			}

			static Action<MonoBehaviour> Bind(Type type, string name)
			{
				MethodInfo mi = null;
				for (var t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
					mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (mi == null) return null;
				if (mi.ReturnType == typeof(void))
					return (Action<MonoBehaviour>)typeof(Methods).GetMethod(nameof(Open), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(mi.DeclaringType).Invoke(null, new object[] { mi });
				return b => { if (mi.Invoke(b, null) is IEnumerator e) b.StartCoroutine(e); };
			}

			static Action<MonoBehaviour> Open<T>(MethodInfo mi) { var d = mi.CreateDelegate<Action<T>>(); return b => d((T)(object)b); }
		}
	}
}
