// Stand-in for UnityEngine.Component / Behaviour / MonoBehaviour (Unity 4.x): component access, enabled,
// coroutines. The engine (Engine.cs) calls the magic methods by reflection.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.tf; } }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T> () { return go.GetComponent<T> (); }
		public Component GetComponent (string type) { return go.GetComponent (type); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return go.GetComponentsInChildren<T> (includeInactive); }

		// Unity 4 shortcut properties
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
	}

	public class Behaviour : Component
	{
		internal bool en = true;
		public bool enabled {
			get { return en; }
			set {
				if (en == value) return;
				en = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || go == null || destroyed) return;
				if (value) Engine.Activate (mb); else Engine.Deactivate (mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled, pending;

		/// <summary>
		/// Only the IEnumerator overload exists here; Unity's MonoBehaviour can also start a
		/// coroutine by method name and has StopCoroutine and StopAllCoroutines, which this class
		/// lacks.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine); }
	}

	/// <summary>Position, rotation and scale in a tree. World values compose the parents' scale, rotation and translation.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		internal Transform par;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position {
			get { return par == null ? lp : par.TransformPoint (lp); }
			set { lp = par == null ? value : par.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse (par.rotation) * value; }
		}
		/// <summary>
		/// The parents' scales are multiplied axis by axis and rotation is left out, unlike Unity:
		/// a child turned 90° about z under a parent scaled (2, 1, 1) gets (2, 1, 1) here, where
		/// Unity gives about (1, 2, 1).
		/// </summary>
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale (par.lossyScale, ls); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation (Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation (Vector3.up, value); } }

		public Transform parent {
			get { return par; }
			set { SetParent (value, true); }
		}
		public void SetParent (Transform p, bool worldPositionStays)
		{
			if (p == par) return;
			for (Transform t = p; t != null; t = t.par) if (t == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			if (par != null) par.children.Remove (this);
			par = p;
			if (p != null) p.children.Add (this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 s = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3 (s.x != 0 ? ws.x / s.x : ws.x, s.y != 0 ? ws.y / s.y : ws.y, s.z != 0 ? ws.z / s.z : ws.z);
			}
			bool now = go.activeInHierarchy;
			if (was != now && !go.IsAsset) { if (now) Engine.ActivateTree (go); else Engine.DeactivateTree (go); }
		}
		internal void SetParentRaw (Transform p)
		{
			if (par != null) par.children.Remove (this);
			par = p;
			if (p != null) p.children.Add (this);
		}

		public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string part in name.Split ('/')) {
				Transform found = null;
				foreach (Transform c in t.children) if (c.go.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 v = lr * Vector3.Scale (ls, p) + lp;
			return par == null ? v : par.TransformPoint (v);
		}
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 v = par == null ? p : par.InverseTransformPoint (p);
			v = Quaternion.Inverse (lr) * (v - lp);
			return new Vector3 (ls.x != 0 ? v.x / ls.x : v.x, ls.y != 0 ? v.y / ls.y : v.y, ls.z != 0 ? v.z / ls.z : v.z);
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
