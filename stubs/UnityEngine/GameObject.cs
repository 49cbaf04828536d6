// Stand-in for UnityEngine.GameObject (Unity 4.x): components, Transform tree, activation, tags, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal Transform tf;
		internal bool active = true;
		internal bool isAsset, keepOnLoad;
		string tagName = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			tf = new Transform ();
			AttachRaw (tf);
			Engine.objects.Add (this);
		}
		public GameObject (string name, params Type[] components) : this (name)
		{
			foreach (Type t in components) AddComponent (t);
		}

		internal void AttachRaw (Component c)
		{
			c.go = this;
			components.Add (c);
			Engine.Track (c);
		}

		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tf.par == null || tf.par.go.activeInHierarchy); } }
		internal bool IsAsset { get { return tf.root.go.isAsset; } }
		/// <summary>
		/// Any string is accepted as a tag here, including one never defined, and null becomes
		/// "Untagged". Unity instead rejects a tag that is not defined.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		public bool CompareTag (string t) { return tagName == t; }

		public void SetActive (bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (was == now || IsAsset) return;
			if (now) Engine.ActivateTree (this); else Engine.DeactivateTree (this);
		}

		// ---- components ----
		public Component AddComponent (Type type)
		{
			if (type == typeof (Transform)) return tf;
			Component c = (Component)Activator.CreateInstance (type, true);
			AttachRaw (c);
			if (c is MonoBehaviour) Engine.Created ((MonoBehaviour)c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType (c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (string type)
		{
			foreach (Component c in components) if (!c.destroyed && Engine.TypeNamed (c.GetType (), type)) return c;
			return null;
		}
		static T[] Cast<T> (Component[] a) { T[] r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r [i] = (T)(object)a [i]; return r; }

		public Component[] GetComponentsInChildren (Type type, bool includeInactive)
		{
			List<Component> l = new List<Component> ();
			Collect (this, type, includeInactive, l);
			return Engine.ToArray<Component> (l, type);
		}
		static void Collect (GameObject g, Type type, bool inactive, List<Component> l)
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components) if (type.IsInstanceOfType (c) && !c.destroyed) l.Add (c);
			foreach (Transform ch in g.tf.children) Collect (ch.go, type, inactive, l);
		}
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return Cast<T> (GetComponentsInChildren (typeof (T), includeInactive)); }

		// Unity 4 shortcut properties
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }

		// ---- messages ----
		public void SendMessage (string methodName, object value) { Engine.SendMessage (this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { Engine.SendMessage (this, methodName, value, true, options); }

		// ---- finding ----
		/// <summary>Active scene object by name, or by path "a/b" ("/a/b" from a root).</summary>
		public static GameObject Find (string name)
		{
			if (string.IsNullOrEmpty (name)) return null;
			bool rooted = name.StartsWith ("/");
			string[] parts = name.Trim ('/').Split ('/');
			foreach (GameObject g in Engine.objects.ToArray ()) {
				if (g.destroyed || g.name != parts [parts.Length - 1] || !g.activeInHierarchy || g.IsAsset) continue;
				Transform t = g.tf;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--) {
					t = t.par;
					ok = t != null && t.go.name == parts [i];
				}
				if (ok && rooted && t.par != null) ok = false;
				if (ok) return g;
			}
			return null;
		}
		/// <summary>
		/// A tag that was never defined simply yields an empty array in this stub, whereas Unity
		/// throws for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> l = new List<GameObject> ();
			foreach (GameObject g in Engine.objects) if (!g.destroyed && g.tagName == tag && g.activeInHierarchy && !g.IsAsset) l.Add (g);
			return l.ToArray ();
		}
	}
}
