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
		internal bool InScene { get { return !destroyed && !IsAsset; } }
		public bool isStatic { get; set; }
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
		public Component AddComponent (string className) { Type t = Engine.FindType (className); return t == null ? null : AddComponent (t); }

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
		public Component[] GetComponents (Type type)
		{
			List<Component> l = new List<Component> ();
			foreach (Component c in components) if (type.IsInstanceOfType (c) && !c.destroyed) l.Add (c);
			return Engine.ToArray<Component> (l, type);
		}
		public T[] GetComponents<T> () { return Cast<T> (GetComponents (typeof (T))); }
		static T[] Cast<T> (Component[] a) { T[] r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r [i] = (T)(object)a [i]; return r; }

		public Component GetComponentInChildren (Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent (type);
			if (c != null) return c;
			foreach (Transform ch in tf.children) {
				c = ch.go.GetComponentInChildren (type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T> () { return (T)(object)GetComponentInChildren (typeof (T)); }
		public Component[] GetComponentsInChildren (Type type) { return GetComponentsInChildren (type, false); }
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
		public T[] GetComponentsInChildren<T> () { return Cast<T> (GetComponentsInChildren (typeof (T), false)); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return Cast<T> (GetComponentsInChildren (typeof (T), includeInactive)); }
		public Component GetComponentInParent (Type type)
		{
			for (Transform t = tf; t != null; t = t.par) {
				Component c = t.go.GetComponent (type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T> () { return (T)(object)GetComponentInParent (typeof (T)); }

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

		// ---- messages ----
		public void SendMessage (string methodName) { Engine.SendMessage (this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, object value) { Engine.SendMessage (this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string methodName, SendMessageOptions options) { Engine.SendMessage (this, methodName, null, false, options); }
		public void SendMessage (string methodName, object value, SendMessageOptions options) { Engine.SendMessage (this, methodName, value, true, options); }
		public void BroadcastMessage (string methodName) { BroadcastMessage (methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string methodName, object value) { BroadcastMessage (methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string methodName, SendMessageOptions options) { BroadcastMessage (methodName, null, options); }
		public void BroadcastMessage (string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			Engine.SendMessage (this, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
			foreach (Transform ch in tf.children.ToArray ()) ch.go.BroadcastMessage (methodName, value, options);
		}
		public void SendMessageUpwards (string methodName) { SendMessageUpwards (methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards (string methodName, object value) { SendMessageUpwards (methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards (string methodName, object value, SendMessageOptions options)
		{
			for (Transform t = tf; t != null; t = t.par) Engine.SendMessage (t.go, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
		}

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
		public static GameObject FindWithTag (string tag) { GameObject[] a = FindGameObjectsWithTag (tag); return a.Length > 0 ? a [0] : null; }
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag (tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> l = new List<GameObject> ();
			foreach (GameObject g in Engine.objects) if (!g.destroyed && g.tagName == tag && g.activeInHierarchy && !g.IsAsset) l.Add (g);
			return l.ToArray ();
		}
		public static GameObject CreatePrimitive (PrimitiveType type)
		{
			GameObject g = new GameObject (type.ToString ());
			g.AddComponent<MeshFilter> ();
			g.AddComponent<MeshRenderer> ();
			if (type == PrimitiveType.Sphere) g.AddComponent<SphereCollider> ();
			else if (type == PrimitiveType.Capsule) g.AddComponent<CapsuleCollider> ();
			else g.AddComponent<BoxCollider> ();
			return g;
		}
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
