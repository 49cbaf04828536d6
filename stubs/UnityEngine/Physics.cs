// Stand-in for Unity's 3D physics (Rigidbody, colliders, Physics.Raycast, LayerMask), kept plain: bodies move by
// velocity, gravity and forces; colliders are world axis-aligned boxes (scale applied, rotation ignored);
// overlaps raise trigger/collision events; there is no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		[NonSerialized] internal Vector3 accel;
		[NonSerialized] internal bool sleeping;

		public void AddForce (Vector3 force)
		{
			accel += force;
			sleeping = false;
		}
		/// <summary>
		/// Torque is discarded here and angularVelocity is left as it was. Unity's AddTorque
		/// changes the body's angular velocity.
		/// </summary>
		public void AddTorque (Vector3 torque) { }
		public void WakeUp () { sleeping = false; }

		internal void Integrate (float dt)
		{
			if (isKinematic || sleeping) { accel = Vector3.zero; return; }
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			v += accel * dt;
			accel = Vector3.zero;
			velocity = v;
			// Only the position moves: angularVelocity never turns the transform, whereas Unity
			// rotates a body by its angular velocity.
			transform.position += v * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.par) {
					Rigidbody r = t.go.GetComponent<Rigidbody> ();
					if (r != null) return r;
				}
				return null;
			}
		}
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				s = new Vector3 (Math.Abs (s.x), Math.Abs (s.y), Math.Abs (s.z));
				return new Bounds (transform.position, Vector3.Scale (LocalSize, s));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		internal override Vector3 LocalSize {
			get {
				float d = radius * 2, h = Math.Max (height, d);
				return direction == 0 ? new Vector3 (h, d, d) : direction == 2 ? new Vector3 (d, d, h) : new Vector3 (d, h, d);
			}
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);

		class Pair { public Collider a, b; public bool trigger; }
		static Dictionary<long, Pair> pairs = new Dictionary<long, Pair> ();
		static HashSet<long> ignored = new HashSet<long> ();

		static long Key (Collider a, Collider b)
		{
			int x = a.instanceID, y = b.instanceID;
			if (x > y) { int t = x; x = y; y = t; }
			return ((long)x << 32) | (uint)y;
		}

		internal static void Reset () { gravity = new Vector3 (0, -9.81f, 0); pairs.Clear (); ignored.Clear (); }

		public static void IgnoreCollision (Collider a, Collider b) { ignored.Add (Key (a, b)); }

		static bool Live (Collider c) { return !c.destroyed && c.enabled && c.go.activeInHierarchy && !c.go.IsAsset; }

		internal static Bounds BoundsOf (Collider c) { return c.bounds; }

		internal static void Simulate (float dt)
		{
			foreach (Rigidbody r in Engine.rigidbodies.ToArray ())
				if (!r.destroyed && r.go.activeInHierarchy && !r.go.IsAsset) r.Integrate (dt);

			List<Collider> live = new List<Collider> ();
			foreach (Collider c in Engine.colliders) if (Live (c)) live.Add (c);
			int n = live.Count;
			Bounds[] bs = new Bounds[n];
			Rigidbody[] rbs = new Rigidbody[n];
			for (int i = 0; i < n; i++) { bs [i] = BoundsOf (live [i]); rbs [i] = live [i].attachedRigidbody; }

			Dictionary<long, Pair> now = new Dictionary<long, Pair> ();
			for (int i = 0; i < n; i++) {
				for (int j = i + 1; j < n; j++) {
					Rigidbody ra = rbs [i], rb = rbs [j];
					if (ra == null && rb == null) continue;
					if (ra != null && ra == rb) continue;
					Collider a = live [i], b = live [j];
					bool trig = a.isTrigger || b.isTrigger;
					// like Unity: a collision (not a trigger) needs a non-kinematic body
					if (!trig && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
					if (!bs [i].Intersects (bs [j])) continue;
					long k = Key (a, b);
					if (ignored.Contains (k)) continue;
					now [k] = new Pair { a = a, b = b, trigger = trig };
				}
			}
			Dictionary<long, Pair> old = pairs;
			pairs = now;
			foreach (KeyValuePair<long, Pair> p in now) {
				Pair old1;
				bool stay = old.TryGetValue (p.Key, out old1) && old1.trigger == p.Value.trigger;
				Raise (p.Value, stay ? "Stay" : "Enter");
			}
			foreach (KeyValuePair<long, Pair> p in old)
				if (!now.ContainsKey (p.Key)) Raise (p.Value, "Exit");
		}

		static void Raise (Pair p, string phase)
		{
			if (p.trigger) {
				Engine.SendPhysics (p.a, "OnTrigger" + phase, p.b);
				Engine.SendPhysics (p.b, "OnTrigger" + phase, p.a);
			} else {
				Engine.SendPhysics (p.a, "OnCollision" + phase, MakeCollision (p.b));
				Engine.SendPhysics (p.b, "OnCollision" + phase, MakeCollision (p.a));
			}
		}

		static Collision MakeCollision (Collider other)
		{
			// This Collision carries only the other collider, with no contacts, relative velocity,
			// rigidbody or gameObject as Unity's Collision has.
			return new Collision { collider = other };
		}

		// slab test; false when the origin is inside the box (like Unity)
		internal static bool RayBox (Vector3 o, Vector3 d, Bounds b, out float dist)
		{
			dist = 0;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			Vector3 mn = b.min, mx = b.max;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-9f) {
					if (o [i] < mn [i] || o [i] > mx [i]) return false;
					continue;
				}
				float t1 = (mn [i] - o [i]) / d [i], t2 = (mx [i] - o [i]) / d [i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0 || axis < 0) return false;
			dist = tmin;
			return true;
		}

		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance) { return RaycastAll (origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> l = new List<RaycastHit> ();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Engine.colliders.ToArray ()) {
				if (!Live (c) || ((1 << c.go.layer) & layerMask) == 0) continue;
				float d;
				if (!RayBox (origin, dir, BoundsOf (c), out d) || d > distance) continue;
				l.Add (new RaycastHit { point = origin + dir * d, distance = d, collider = c });
			}
			// Hits come back nearest first. Unity's RaycastAll returns them in no set order.
			l.Sort ((a, b) => a.distance.CompareTo (b.distance));
			return l.ToArray ();
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast (origin, direction, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] a = RaycastAll (origin, direction, distance, layerMask);
			hitInfo = a.Length > 0 ? a [0] : new RaycastHit ();
			return a.Length > 0;
		}
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		static Dictionary<string, int> custom = new Dictionary<string, int> ();

		/// <summary>Built-in layers as in Unity; any other name gets the next free index from 8, the same each time.</summary>
		public static int NameToLayer (string layerName)
		{
			if (string.IsNullOrEmpty (layerName)) return -1;
			int i = Array.IndexOf (builtIn, layerName);
			if (i >= 0) return i;
			int v;
			if (!custom.TryGetValue (layerName, out v)) {
				// Unity returns -1 for a name not set up as a layer. Here an unknown name takes
				// the next index instead: the first new name gets 8 and the second 9. Once 8
				// through 31 are taken, any further new name gives -1.
				v = 8 + custom.Count;
				if (v > 31) return -1;
				custom [layerName] = v;
			}
			return v;
		}
	}
}
