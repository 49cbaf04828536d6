// Stand-in for UnityEngine.Component / Behaviour / MonoBehaviour (Unity 4.x): component access, enabled,
// coroutines, Invoke, SendMessage. The engine (Engine.cs) calls the magic methods by reflection.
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
		public bool CompareTag (string t) { return go.CompareTag (t); }

		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public T GetComponent<T> () { return go.GetComponent<T> (); }
		public Component GetComponent (string type) { return go.GetComponent (type); }
		public Component[] GetComponents (Type type) { return go.GetComponents (type); }
		public T[] GetComponents<T> () { return go.GetComponents<T> (); }
		public Component GetComponentInChildren (Type type) { return go.GetComponentInChildren (type); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T> (); }
		public Component[] GetComponentsInChildren (Type type) { return go.GetComponentsInChildren (type, false); }
		public Component[] GetComponentsInChildren (Type type, bool includeInactive) { return go.GetComponentsInChildren (type, includeInactive); }
		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return go.GetComponentsInChildren<T> (includeInactive); }
		public Component GetComponentInParent (Type type) { return go.GetComponentInParent (type); }
		public T GetComponentInParent<T> () { return go.GetComponentInParent<T> (); }

		// Unity 4 shortcut properties
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture> (); } }
		public GUIText guiText { get { return GetComponent<GUIText> (); } }
		public Light light { get { return GetComponent<Light> (); } }

		public void SendMessage (string methodName) { go.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { go.SendMessage (methodName, value); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage (methodName, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { go.SendMessage (methodName, value, options); }
		public void BroadcastMessage (string methodName) { go.BroadcastMessage (methodName); }
		public void BroadcastMessage (string methodName, object value) { go.BroadcastMessage (methodName, value); }
		public void BroadcastMessage (string methodName, object value, SendMessageOptions options) { go.BroadcastMessage (methodName, value, options); }
		public void SendMessageUpwards (string methodName) { go.SendMessageUpwards (methodName); }
		public void SendMessageUpwards (string methodName, object value) { go.SendMessageUpwards (methodName, value); }
		public void SendMessageUpwards (string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards (methodName, value, options); }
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

		public bool useGUILayout { get; set; }

		public static void print (object message) { Debug.Log (message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			System.Reflection.MethodInfo m = Engine.FindMethod (GetType (), methodName, value != null);
			if (m == null) { Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = Engine.Call (this, m, value);
			IEnumerator e = r as IEnumerator;
			return e == null ? null : Engine.StartCoroutine (this, e, methodName);
		}
		public Coroutine StartCoroutine_Auto (IEnumerator routine) { return StartCoroutine (routine); }
		public void StopCoroutine (string methodName) { Engine.StopCoroutines (this, c => c.methodName == methodName); }
		public void StopCoroutine (IEnumerator routine) { Engine.StopCoroutines (this, c => c.routine == routine); }
		public void StopCoroutine (Coroutine routine) { Engine.StopCoroutines (this, c => c == routine); }
		public void StopAllCoroutines () { Engine.StopCoroutines (this, c => true); }

		public void Invoke (string methodName, float time) { Engine.AddInvoke (this, methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke () { Engine.invokes.RemoveAll (i => i.owner == this); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (i => i.owner == this && i.method == methodName); }
		public bool IsInvoking () { return Engine.invokes.Exists (i => i.owner == this); }
		public bool IsInvoking (string methodName) { return Engine.invokes.Exists (i => i.owner == this && i.method == methodName); }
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
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler (value); } }

		public Vector3 position {
			get { return par == null ? lp : par.TransformPoint (lp); }
			set { lp = par == null ? value : par.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse (par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale (par.lossyScale, ls); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation (Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation (Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }

		public Transform parent {
			get { return par; }
			set { SetParent (value, true); }
		}
		public void SetParent (Transform p) { SetParent (p, true); }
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
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
		public void DetachChildren () { foreach (Transform c in children.ToArray ()) c.parent = null; }
		public bool IsChildOf (Transform p) { for (Transform t = this; t != null; t = t.par) if (t == p) return true; return false; }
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
		public Transform FindChild (string name) { return Find (name); }
		public int GetSiblingIndex () { return par == null ? 0 : par.children.IndexOf (this); }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 v = lr * Vector3.Scale (ls, p) + lp;
			return par == null ? v : par.TransformPoint (v);
		}
		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint (new Vector3 (x, y, z)); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 v = par == null ? p : par.InverseTransformPoint (p);
			v = Quaternion.Inverse (lr) * (v - lp);
			return new Vector3 (ls.x != 0 ? v.x / ls.x : v.x, ls.y != 0 ? v.y / ls.y : v.y, ls.z != 0 ? v.z / ls.z : v.z);
		}
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse (rotation) * d; }

		public void Translate (Vector3 t) { Translate (t, Space.Self); }
		public void Translate (Vector3 t, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection (t) : t; }
		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z), Space.Self); }
		public void Translate (float x, float y, float z, Space relativeTo) { Translate (new Vector3 (x, y, z), relativeTo); }
		public void Translate (Vector3 t, Transform relativeTo) { position += relativeTo == null ? t : relativeTo.TransformDirection (t); }
		public void Rotate (Vector3 euler) { Rotate (euler, Space.Self); }
		public void Rotate (Vector3 euler, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler (euler);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z), Space.Self); }
		public void Rotate (float x, float y, float z, Space relativeTo) { Rotate (new Vector3 (x, y, z), relativeTo); }
		public void Rotate (Vector3 axis, float angle) { Rotate (axis, angle, Space.Self); }
		public void Rotate (Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) lr = lr * Quaternion.AngleAxis (angle, axis);
			else rotation = Quaternion.AngleAxis (angle, axis) * rotation;
		}
		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }
		public void LookAt (Transform target, Vector3 worldUp) { LookAt (target.position, worldUp); }
		public void LookAt (Vector3 worldPosition) { LookAt (worldPosition, Vector3.up); }
		public void LookAt (Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation (worldPosition - position, worldUp); }
	}

	public enum Space { World = 0, Self = 1 }
}
