// Stand-in for Unity's Object.Instantiate: deep copy of a hierarchy with references remapped to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static T Instantiate<T>(T original, Transform parent, bool worldSpace, Vector3? pos, Quaternion rot) where T : Object
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var o = original.ShallowCopy(); o.name = original.name + "(Clone)"; return (T)o; }
			if (Object.IsNull(parent)) parent = null;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			GameObject root;
			Host.suspend++;
			try
			{
				root = Copy(src, map, pairs);
				root.name = src.name + "(Clone)";
				Transform t = root.transform, st = src.transform;
				Vector3 wp = pos ?? st.position;
				Quaternion wr = pos.HasValue ? rot : st.rotation;
				if (parent != null) { t.par = parent; parent.kids.Add(t); }
				if (pos.HasValue || parent == null || worldSpace) { t.position = wp; t.rotation = wr; }
				foreach (var (s, d) in pairs) CopyFields(s, d, map);
			}
			finally { Host.suspend--; }
			Host.RefreshTree(root);
			return original is GameObject ? (T)(Object)root : (T)map[original];
		}

		static GameObject Copy(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var st = s.transform;
			var d = new GameObject(s.name, st is RectTransform ? new[] { typeof(RectTransform) } : null) { tag = s.tag, layer = s.layer };
			d.self = s.self;
			var dt = d.transform;
			map[s] = d; map[st] = dt;
			dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
			foreach (var c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				d.Attach(n);
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var k in st.kids)
			{
				var kt = Copy(k.go, map, pairs).transform;
				kt.par = dt;
				dt.kids.Add(kt);
			}
			return d;
		}

		// User scripts: public and [SerializeField] fields; stand-ins (this assembly): all fields; never [NonSerialized].
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var r)) return r;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (stub || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) list.Add(f);
			}
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(object s, object d, Dictionary<object, object> map)
		{
			foreach (var f in Fields(s.GetType())) f.SetValue(d, Value(f.GetValue(s), map));
		}

		static object Value(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			var t = v.GetType();
			if (t.IsValueType || v is string || v is MemberInfo) return v;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Object) return v;
			// Unity does not serialize delegate fields, so its clones lose them. Here each handler
			// is copied, and one whose target lies inside the copied hierarchy is rebound to that
			// target's copy.
			if (v is Delegate del)
			{
				Delegate r = null;
				foreach (var x in del.GetInvocationList())
					r = Delegate.Combine(r, x.Target != null && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(t, nt, x.Method) : x);
				return r;
			}
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && t.IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (var x in l) n.Add(Value(x, map));
				return n;
			}
			// Unity does not serialize dictionaries, so a clone made by Unity starts without their
			// contents. Here they are copied entry by entry, with keys and values remapped like
			// any other reference.
			if (v is IDictionary dict && t.IsGenericType)
			{
				var n = (IDictionary)Activator.CreateInstance(t);
				map[v] = n;
				foreach (DictionaryEntry e in dict) n[Value(e.Key, map)] = Value(e.Value, map);
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}
}
