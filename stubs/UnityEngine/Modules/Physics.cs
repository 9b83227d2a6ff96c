// Stand-in for Unity's 3D physics (engine not available here): axis-aligned boxes, gravity, push-out, contact messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	// Integrates velocity on scaled time; rotation is not simulated (angularVelocity is only kept).
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
		public float mass = 1;
		public RigidbodyConstraints constraints;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		/// <summary>
		/// Force and Acceleration scale by Time.deltaTime here, and Force and Impulse divide the
		/// torque by mass; Unity applies torque over the physics step and against the body's
		/// inertia tensor, not its mass.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.deltaTime : 1;
			angularVelocity += (mode == ForceMode.Force || mode == ForceMode.Impulse ? torque / mass : torque) * dt;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		// World box; rotation is ignored.
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, d = Vector3.Scale(s, size);
				return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(System.Math.Abs(d.x), System.Math.Abs(d.y), System.Math.Abs(d.z)));
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}

	public struct LayerMask
	{
		int mask;
		public int value { get => mask; set => mask = value; }
		public static implicit operator int(LayerMask m) => m.mask;
		public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float Touch = 0.01f, Eps = 1e-4f; // contact offset (resting bodies stay in contact); overlap tolerance

		class Box { public Collider c; public Rigidbody rb; public Vector3 min, max; public void Update() { var b = c.bounds; min = b.min; max = b.max; } }
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static bool Live(Collider c) => !Object.IsNull(c) && c.enabled && c.gameObject.activeInHierarchy;
		// Enabled colliders on active objects in the layer mask (walked down from the active roots).
		static List<Box> Boxes(int mask, bool bodies = false)
		{
			var r = new List<Box>();
			foreach (var g in Host.objects) if (g.transform.par == null) Walk(g.transform, mask, bodies, null, r);
			return r;
		}
		static void Walk(Transform t, int mask, bool bodies, Rigidbody rb, List<Box> r)
		{
			var g = t.go;
			if (g.destroyed || !g.self) return;
			if (bodies) { var own = g.GetComponent<Rigidbody>(); if (own != null) rb = own; }
			if ((mask & (1 << g.layer)) != 0)
				foreach (var c in g.comps)
					if (c is Collider k && !k.destroyed && k.enabled) { var b = new Box { c = k, rb = rb }; b.Update(); r.Add(b); }
			foreach (var kid in t.kids) Walk(kid, mask, bodies, rb, r);
		}

		// One step: integrate bodies, push them out of static/kinematic colliders, then send contact messages.
		public static void Simulate(float dt)
		{
			var boxes = Boxes(-1, true);
			// Only colliders with no body or a kinematic one stop a moving body, so two
			// non-kinematic bodies pass through each other here, unlike Unity, where they collide.
			var solid = boxes.FindAll(s => !s.c.isTrigger && (s.rb == null || s.rb.isKinematic));
			foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (rb.isKinematic) continue;
				Vector3 v = rb.velocity + (rb.useGravity ? gravity : Vector3.zero) * dt;
				var k = rb.constraints;
				if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
				if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
				if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
				rb.velocity = v;
				var own = boxes.FindAll(b => b.rb == rb && !b.c.isTrigger);
				// Moves one axis at a time (x, y, z); what the move runs into stops it on that axis.
				for (int i = 0; i < 3; i++)
				{
					float m = G(v, i) * dt;
					if (m == 0) continue;
					rb.transform.position += Axis(i, m);
					foreach (var a in own)
					{
						a.Update();
						foreach (var s in solid)
						{
							if (s.rb == rb || !Overlap(a.min, a.max, s.min, s.max, -Eps)) continue;
							float d = m > 0 ? G(s.min, i) - G(a.max, i) : G(s.max, i) - G(a.min, i);
							if (System.Math.Abs(d) > System.Math.Abs(m) + Eps) continue; // was inside already: PushOut below
							rb.transform.position += Axis(i, d);
							a.min += Axis(i, d); a.max += Axis(i, d);
							rb.velocity = v = v - Axis(i, G(v, i));
						}
					}
				}
				foreach (var a in own) { a.Update(); foreach (var s in solid) if (s.rb != rb) PushOut(rb, a, s); }
			}

			// Pairs that touch now (sweep along x).
			foreach (var b in boxes) b.Update();
			boxes.Sort((p, q) => p.min.x.CompareTo(q.min.x));
			var now = new HashSet<(Collider, Collider)>();
			var events = new List<(string, Box, Box)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count && boxes[j].min.x <= boxes[i].max.x + Touch; j++)
				{
					Box a = boxes[i], b = boxes[j];
					bool trigger = a.c.isTrigger || b.c.isTrigger; // triggers need overlap, solids only touch
					if (a.rb == b.rb || !Overlap(a.min, a.max, b.min, b.max, trigger ? -Eps : Touch)) continue;
					if (!trigger && !Dynamic(a.rb) && !Dynamic(b.rb)) continue;
					now.Add((a.c, b.c));
					if (!touching.Contains((a.c, b.c)) && !touching.Contains((b.c, a.c))) events.Add((trigger ? "OnTriggerEnter" : "OnCollisionEnter", a, b));
				}
			// Only pairs with a trigger get an exit message, and no Stay messages are sent; Unity
			// also sends OnCollisionExit, OnTriggerStay and OnCollisionStay.
			foreach (var p in touching)
				if (!now.Contains(p) && !now.Contains((p.Item2, p.Item1)) && Live(p.Item1) && Live(p.Item2) && (p.Item1.isTrigger || p.Item2.isTrigger))
					events.Add(("OnTriggerExit", new Box { c = p.Item1, rb = p.Item1.attachedRigidbody }, new Box { c = p.Item2, rb = p.Item2.attachedRigidbody }));
			touching = now;
			foreach (var (msg, a, b) in events) { Send(msg, a, b); Send(msg, b, a); }
		}

		static float G(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		static Vector3 Axis(int i, float f) => new Vector3(i == 0 ? f : 0, i == 1 ? f : 0, i == 2 ? f : 0);
		static bool Dynamic(Rigidbody rb) => rb != null && !rb.isKinematic;
		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float e) =>
			amin.x <= bmax.x + e && amax.x >= bmin.x - e && amin.y <= bmax.y + e && amax.y >= bmin.y - e && amin.z <= bmax.z + e && amax.z >= bmin.z - e;

		// A body left inside a collider (placed there) moves out along the axis of least penetration.
		static void PushOut(Rigidbody rb, Box a, Box s)
		{
			float best = float.MaxValue, sign = 0; int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float up = G(s.max, i) - G(a.min, i), down = G(a.max, i) - G(s.min, i);
				if (up <= Eps || down <= Eps) return;
				if (up < best) { best = up; axis = i; sign = 1; }
				if (down < best) { best = down; axis = i; sign = -1; }
			}
			Vector3 d = Axis(axis, best * sign), v = rb.velocity;
			rb.transform.position += d;
			if (G(v, axis) * sign < 0) rb.velocity = v - Axis(axis, G(v, axis));
			a.min += d; a.max += d;
		}

		// The message goes to the collider's object and to its body's object when that is another one.
		static void Send(string msg, Box self, Box other)
		{
			object arg = other.c;
			if (msg == "OnCollisionEnter")
			{
				Vector3 lo = Vector3.Max(self.min, other.min), hi = Vector3.Min(self.max, other.max), pen = hi - lo;
				int ax = pen.x < pen.y ? (pen.x < pen.z ? 0 : 2) : (pen.y < pen.z ? 1 : 2);
				Vector3 n = Axis(ax, G(self.min + self.max, ax) >= G(other.min + other.max, ax) ? 1 : -1);
				arg = new Collision { collider = other.c, contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = n, thisCollider = self.c, otherCollider = other.c } } };
			}
			GameObject g = self.c.gameObject;
			if (!Object.IsNull(g)) g.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			if (self.rb != null && self.rb.gameObject != g) self.rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			bool hit = false;
			foreach (var b in Boxes(layerMask))
			{
				float tmin = 0, tmax = maxDistance; int ax = -1;
				for (int i = 0; i < 3 && tmin <= tmax; i++)
				{
					float o = G(origin, i), di = G(dir, i);
					if (System.Math.Abs(di) < 1e-9f) { if (o < G(b.min, i) || o > G(b.max, i)) tmin = float.MaxValue; continue; }
					float t1 = (G(b.min, i) - o) / di, t2 = (G(b.max, i) - o) / di;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > tmin) { tmin = t1; ax = i; }
					if (t2 < tmax) tmax = t2;
				}
				// A ray starting inside a collider does not hit it.
				if (ax < 0 || tmin > tmax || (hit && tmin >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { point = origin + dir * tmin, normal = Axis(ax, G(dir, ax) > 0 ? -1 : 1), distance = tmin, collider = b.c };
				hit = true;
			}
			return hit;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1) => Raycast(origin, direction, out _, maxDistance, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = -1) => Linecast(start, end, out _, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1) => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			var r = new List<Collider>();
			foreach (var b in Boxes(layerMask))
				if ((Vector3.Max(b.min, Vector3.Min(position, b.max)) - position).sqrMagnitude <= radius * radius) r.Add(b.c);
			return r.ToArray();
		}
	}
}
