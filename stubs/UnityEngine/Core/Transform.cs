// Stand-in for Unity's Transform and RectTransform (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Transform parent { get => par; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (!(t.par is null)) t = t.par; return t; } }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() { for (int i = 0; i < kids.Count; i++) yield return kids[i]; }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position { get { World(out var p, out _, out _); return p; } set => lp = par is null ? value : par.InverseTransformPoint(value); }
		public Quaternion rotation { get { World(out _, out var r, out _); return r; } set => lr = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale { get { World(out _, out _, out var s); return s; } }
		public Vector3 forward => rotation * Vector3.forward;

		// World position, rotation and scale through the parent chain.
		void World(out Vector3 p, out Quaternion r, out Vector3 s)
		{
			if (par is null) { p = lp; r = lr; s = ls; return; }
			par.World(out var pp, out var pr, out var ps);
			p = pp + pr * Vector3.Scale(ps, lp); r = pr * lr; s = Vector3.Scale(ps, ls);
		}
		public Vector3 TransformPoint(Vector3 p) { World(out var wp, out var wr, out var ws); return wp + wr * Vector3.Scale(ws, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			World(out var wp, out var wr, out var s);
			var v = Quaternion.Inverse(wr) * (p - wp);
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}

		public void SetParent(Transform p) => SetParent(p, true);
		/// <summary>
		/// Nothing here stops a transform from being parented to itself or to one of its
		/// descendants, which Unity refuses. Such a cycle would leave root and World looping
		/// without end.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (IsNull(p)) p = null;
			if (ReferenceEquals(p, par)) return;
			bool wasActive = go.activeInHierarchy;
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			if (!(par is null)) par.kids.Remove(this);
			par = p;
			par?.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var s = par is null ? Vector3.one : par.lossyScale;
				ls = new Vector3(s.x != 0 ? wsc.x / s.x : wsc.x, s.y != 0 ? wsc.y / s.y : wsc.y, s.z != 0 ? wsc.z / s.z : wsc.z);
			}
			if (wasActive != go.activeInHierarchy) Host.RefreshTree(go);
		}

		public void Rotate(float x, float y, float z) => lr = lr * Quaternion.Euler(x, y, z);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) { var d = worldPosition - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d); }
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// This reads and writes the local position's x and y directly. In Unity, anchoredPosition
		/// is measured from the anchor reference point to the pivot, so the two agree only when the
		/// anchors and pivot sit at the parent's origin.
		/// </summary>
		public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }

		// Takes the place of a plain Transform (AddComponent<RectTransform>), keeping hierarchy and values.
		internal RectTransform Replace(Transform old)
		{
			go = old.go; lp = old.lp; lr = old.lr; ls = old.ls; par = old.par; kids = old.kids;
			foreach (var k in kids) k.par = this;
			if (!(par is null)) par.kids[par.kids.IndexOf(old)] = this;
			go.comps[go.comps.IndexOf(old)] = this;
			old.destroyed = true;
			return this;
		}
	}
}
