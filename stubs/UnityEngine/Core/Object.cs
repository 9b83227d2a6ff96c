// Stand-in for Unity's Object, GameObject, Component and Behaviour (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get => objName; set => objName = value; }

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && IsNull(this);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.QueueDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (!IsNull(go)) go.transform.root.gameObject.kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, false, null, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, false, null, default);
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Instantiate(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Instantiate(original, parent, true, position, rotation);

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (var go in Host.objects)
				if (!go.destroyed && go.activeInHierarchy)
				{
					if (go is T g) r.Add(g);
					foreach (var c in go.comps) if (c is T t) r.Add(t);
				}
			return r.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, kept, dying;
		public Transform transform { get; private set; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transform = rect ? new RectTransform() : new Transform();
			transform.go = this;
			comps.Add(transform);
			Host.objects.Add(this);
			if (components != null) foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (var t = transform; !ReferenceEquals(t, null); t = t.par) if (!t.go.self) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (self == value || destroyed) return;
			self = value;
			Host.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform)) return transform = ((RectTransform)Activator.CreateInstance(type)).Replace(transform);
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Host.Refresh(c);
			return c;
		}
		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour b) Host.behaviours.Add(b);
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
		public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in comps) if (c is T t && !c.destroyed) r.Add(t); return r.ToArray(); }
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		/// <summary>
		/// With includeInactive false, Unity returns nothing when the starting object itself is
		/// inactive. This stub always checks the starting object's own components, whatever its
		/// state. Only children are filtered, by activeSelf, which through the recursion matches
		/// their activity below the start.
		/// </summary>
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var t = GetComponent<T>();
			if (t != null) return t;
			foreach (var k in transform.kids)
				if (includeInactive || k.go.self) { t = k.go.GetComponentInChildren<T>(includeInactive); if (t != null) return t; }
			return default;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var r = new List<T>(); Collect(r, includeInactive); return r.ToArray(); }
		/// <summary>
		/// As in GetComponentInChildren, the starting object's components are always collected.
		/// Unity skips them when includeInactive is false and that object is inactive.
		/// </summary>
		void Collect<T>(List<T> r, bool inactive)
		{
			foreach (var c in comps) if (c is T t && !c.destroyed) r.Add(t);
			foreach (var k in transform.kids) if (inactive || k.go.self) k.go.Collect(r, inactive);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; !ReferenceEquals(t, null); t = t.par) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		/// <summary>
		/// This is a plain string comparison, so a tag that is not defined simply compares unequal
		/// in this stub, while Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string t) => tag == t;
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (var c in comps.ToArray())
					if (c is MonoBehaviour b && !b.destroyed) found |= Host.CallByName(b, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name) { foreach (var g in Host.objects) if (g.name == name && g.activeInHierarchy) return g; return null; }
		public static GameObject FindGameObjectWithTag(string tag) { foreach (var g in Host.objects) if (g.tag == tag && g.activeInHierarchy) return g; return null; }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public bool CompareTag(string t) => go.tag == t;
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled { get => on; set { if (on == value) return; on = value; Host.Refresh(this); } }
		public bool isActiveAndEnabled => on && !destroyed && go.activeInHierarchy;
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
