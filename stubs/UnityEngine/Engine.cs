// Stand-in for the Unity engine's own player loop (no Unity class of this name exists): the host drives it.
// Also Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's part of the engine (what Unity does and scripts never call).
	/// Host API:
	///   Engine.Step(dt)                 one frame: Start, FixedUpdate, physics, Update, coroutines, LateUpdate,
	///                                   WaitForEndOfFrame, destroys, a LoadLevel asked during the frame, PlayerPrefs flush.
	///   Engine.Run(frames, dt)          Step n times.
	///   Engine.BuildScene(build)        run build in loading mode: Awake/OnEnable of what it creates run after it returns
	///                                   (so inspector values set in code come first, as in Unity).
	///   Engine.Prefab(go)               turn a built tree into an asset (out of the scene; no Awake); Instantiate copies it.
	///   Engine.RegisterScene(name, build)   builders for Application.LoadLevel (index = order).
	///   Engine.Reset()                  a clean engine as after a restart (keeps the builders; reloads PlayerPrefs from file).
	///   Engine.Log (every Debug line: "message", "Warning: message", "Error: message", "Exception: ...").
	/// Application.LoadLevel during a frame step (or inside a builder) happens at the end of that step (or after the
	/// build); called by the host between steps it happens at once. LoadLevelAsync always waits for the end of a step.
	/// </summary>
	public static class Engine
	{
		public static readonly List<string> Log = new List<string> ();

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<Collider> colliders = new List<Collider> ();
		internal static List<Rigidbody> rigidbodies = new List<Rigidbody> ();
		internal static List<Animator> animators = new List<Animator> ();
		internal static List<ParticleSystem> particles = new List<ParticleSystem> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour> ();
		static int loading;
		static bool inStep;

		// ---------- scenes ----------
		static List<string> sceneNames = new List<string> ();
		static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		class LoadRequest { public string name; public int index; public bool additive; public AsyncOperation op; }
		static List<LoadRequest> pendingLoads = new List<LoadRequest> ();

		public static void RegisterScene (string name, Action build)
		{
			if (!sceneNames.Contains (name)) sceneNames.Add (name);
			builders [name] = build;
		}

		public static void BuildScene (Action build)
		{
			loading++;
			try { build (); }
			catch (Exception e) { Debug.LogException (e); }
			finally { loading--; }
			if (loading > 0) return;
			while (pendingAwake.Count > 0) {
				MonoBehaviour[] l = pendingAwake.ToArray ();
				pendingAwake.Clear ();
				foreach (MonoBehaviour b in l) { b.pending = false; Activate (b); }
			}
			if (!inStep) RunPendingLoads ();
		}

		public static GameObject Prefab (GameObject go)
		{
			go.tf.SetParentRaw (null);
			go.isAsset = true;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour> (true)) {
				if (b.pending) { b.pending = false; pendingAwake.Remove (b); }
			}
			return go;
		}

		internal static AsyncOperation RequestLoad (string name, int index, bool additive, bool async = false)
		{
			if (name == null && index >= 0 && index < sceneNames.Count) name = sceneNames [index];
			if (name != null && index < 0) index = sceneNames.IndexOf (name);
			LoadRequest r = new LoadRequest { name = name, index = index, additive = additive, op = new AsyncOperation () };
			// An async load never completes within the call: it waits for the end of this or the next step.
			if (inStep || loading > 0 || async) pendingLoads.Add (r); else DoLoad (r);
			return r.op;
		}

		static void RunPendingLoads ()
		{
			for (int guard = 0; pendingLoads.Count > 0 && guard < 16; guard++) {
				LoadRequest[] l = pendingLoads.ToArray ();
				pendingLoads.Clear ();
				foreach (LoadRequest r in l) DoLoad (r);
			}
		}

		static void DoLoad (LoadRequest r)
		{
			if (r.name == null) { Debug.LogError ("Level index " + r.index + " is out of range"); r.op.done = true; return; }
			Action build;
			if (!builders.TryGetValue (r.name, out build))
				Debug.LogError ("Level '" + r.name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			List<MonoBehaviour> survivors = new List<MonoBehaviour> ();
			if (!r.additive) {
				foreach (GameObject g in objects.ToArray ())
					if (!g.destroyed && g.tf.par == null && !g.isAsset && !g.keepOnLoad) DestroyGO (g);
				Compact ();
				foreach (MonoBehaviour b in behaviours) if (!b.destroyed && !b.go.IsAsset) survivors.Add (b);
				Application.loadedLevelName = r.name;
				Application.loadedLevel = r.index;
			}
			if (build != null) BuildScene (build);
			r.op.done = true;
			foreach (MonoBehaviour b in survivors)
				if (!b.destroyed && b.go.activeInHierarchy) CallMagic (b, "OnLevelWasLoaded", r.index);
		}

		// ---------- frame ----------
		public static void Run (int frames, float dt) { for (int i = 0; i < frames; i++) Step (dt); }

		public static void Step (float dt)
		{
			if (inStep) return;
			inStep = true;
			try {
				Time.deltaTime = dt * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.frameCount++;
				RunStarts ();
				// FixedUpdate runs exactly once per step and sees the frame's own deltaTime, and
				// it is skipped when that is 0. Unity instead runs it zero or more times per frame
				// on a fixed timestep.
				if (Time.deltaTime > 0) {
					CallAll ("FixedUpdate");
					Physics.Simulate (Time.deltaTime);
				}
				CallAll ("Update");
				RunCoroutines (false);
				// normalizedTime grows by deltaTime * speed whatever the clip's length, as if
				// every state lasted one second. At speed 1 and dt 0.02, 50 steps bring it to 1,
				// while in Unity the time to reach 1 depends on the clip.
				foreach (Animator a in animators.ToArray ()) a.Advance (Time.deltaTime);
				foreach (ParticleSystem p in particles.ToArray ()) p.Advance (Time.deltaTime);
				CallAll ("LateUpdate");
				RunCoroutines (true);
				ProcessDestroys ();
				RunPendingLoads ();
				Compact ();
			} finally {
				inStep = false;
				Input.EndFrame ();
				PlayerPrefs.FlushIfDirty ();
			}
		}

		static void RunStarts ()
		{
			for (int pass = 0; pass < 8; pass++) {
				bool any = false;
				foreach (MonoBehaviour b in behaviours.ToArray ()) {
					if (b.destroyed || b.started || !b.awoken || !b.onEnabled || !b.go.activeInHierarchy || b.go.IsAsset) continue;
					b.started = true;
					any = true;
					CallMagic (b, "Start", null);
				}
				if (!any) break;
			}
		}

		static void CallAll (string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (b.destroyed || !b.started || !b.onEnabled || !b.go.activeInHierarchy || b.go.IsAsset) continue;
				MethodInfo m = Magic0 (b.GetType (), method);
				if (m != null) Call (b, m, null);
			}
		}

		static void ProcessDestroys ()
		{
			KeyValuePair<Object, float>[] l = destroyQueue.ToArray ();
			destroyQueue.RemoveAll (p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in l) if (p.Value <= Time.time) DestroyNow (p.Key);
		}

		static void Compact ()
		{
			objects.RemoveAll (o => o.destroyed);
			behaviours.RemoveAll (o => o.destroyed);
			colliders.RemoveAll (o => o.destroyed);
			rigidbodies.RemoveAll (o => o.destroyed);
			animators.RemoveAll (o => o.destroyed);
			particles.RemoveAll (o => o.destroyed);
		}

		public static void Reset ()
		{
			foreach (GameObject g in objects) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear (); behaviours.Clear (); colliders.Clear (); rigidbodies.Clear (); animators.Clear (); particles.Clear ();
			coroutines.Clear (); destroyQueue.Clear (); pendingAwake.Clear (); pendingLoads.Clear ();
			loading = 0;
			inStep = false;
			Log.Clear ();
			Time.Reset ();
			Input.Reset ();
			Screen.Reset ();
			Application.Reset ();
			Physics.Reset ();
			Resources.Reset ();
			PlayerPrefs.Reload ();
		}

		// ---------- lifecycle ----------
		internal static void Track (Component c)
		{
			if (c is MonoBehaviour) behaviours.Add ((MonoBehaviour)c);
			else if (c is Collider) colliders.Add ((Collider)c);
			else if (c is Rigidbody) rigidbodies.Add ((Rigidbody)c);
			else if (c is Animator) animators.Add ((Animator)c);
			else if (c is ParticleSystem) particles.Add ((ParticleSystem)c);
		}

		internal static void Created (MonoBehaviour b)
		{
			if (b.go.IsAsset) return;
			if (loading > 0) { b.pending = true; pendingAwake.Add (b); return; }
			Activate (b);
		}

		internal static void Activate (MonoBehaviour b)
		{
			if (b.destroyed || b.pending || !b.go.activeInHierarchy || b.go.IsAsset) return;
			if (!b.awoken) {
				b.awoken = true;
				CallMagic (b, "Awake", null);
				if (b.destroyed || !b.go.activeInHierarchy) return;
			}
			if (b.en && !b.onEnabled) {
				b.onEnabled = true;
				CallMagic (b, "OnEnable", null);
			}
		}

		internal static void Deactivate (MonoBehaviour b)
		{
			if (!b.onEnabled) return;
			b.onEnabled = false;
			CallMagic (b, "OnDisable", null);
		}

		internal static void ActivateTree (GameObject g)
		{
			foreach (Component c in g.components.ToArray ()) {
				if (c is MonoBehaviour) Activate ((MonoBehaviour)c);
				Animation a = c as Animation;
				if (a != null && a.playAutomatically && a.enabled && g.activeInHierarchy) a.Play ();
			}
			foreach (Transform ch in g.tf.children.ToArray ()) if (ch.go.active && g.activeInHierarchy) ActivateTree (ch.go);
		}

		internal static void DeactivateTree (GameObject g)
		{
			foreach (Component c in g.components.ToArray ())
				if (c is MonoBehaviour) { StopCoroutines ((MonoBehaviour)c, x => true); Deactivate ((MonoBehaviour)c); }
			foreach (Transform ch in g.tf.children.ToArray ()) if (ch.go.active) DeactivateTree (ch.go);
		}

		internal static void KeepOnLoad (Object o)
		{
			GameObject g = o as GameObject ?? (o is Component ? ((Component)o).go : null);
			if (g != null) g.tf.root.go.keepOnLoad = true;
		}

		internal static void QueueDestroy (Object o, float delay)
		{
			if (Object.IsNull (o)) return;
			if (o is Transform) { Debug.LogError ("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			destroyQueue.Add (new KeyValuePair<Object, float> (o, Time.time + delay));
		}

		internal static void DestroyNow (Object o)
		{
			if (Object.IsNull (o)) return;
			if (o is GameObject) DestroyGO ((GameObject)o);
			else if (o is Transform) Debug.LogError ("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component) {
				Component c = (Component)o;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) {
					StopCoroutines (b, x => true);
					Deactivate (b);
					if (b.awoken && !b.go.IsAsset) CallMagic (b, "OnDestroy", null);
				}
				c.destroyed = true;
				c.go.components.Remove (c);
			} else o.destroyed = true;
		}

		static void DestroyGO (GameObject g)
		{
			if (g.destroyed) return;
			List<GameObject> tree = new List<GameObject> ();
			CollectTree (g, tree);
			bool asset = g.IsAsset;
			foreach (GameObject x in tree)
				foreach (Component c in x.components.ToArray ())
					if (c is MonoBehaviour) { StopCoroutines ((MonoBehaviour)c, y => true); Deactivate ((MonoBehaviour)c); }
			if (!asset)
				foreach (GameObject x in tree)
					foreach (Component c in x.components.ToArray ())
						if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) CallMagic ((MonoBehaviour)c, "OnDestroy", null);
			foreach (GameObject x in tree) {
				x.destroyed = true;
				foreach (Component c in x.components) c.destroyed = true;
			}
			g.tf.SetParentRaw (null);
		}

		static void CollectTree (GameObject g, List<GameObject> l)
		{
			l.Add (g);
			foreach (Transform c in g.tf.children) CollectTree (c.go, l);
		}

		// ---------- Instantiate ----------
		internal static Object Clone (Object original, bool place, Vector3 pos, Quaternion rot)
		{
			if (Object.IsNull (original)) throw new ArgumentException ("The thing you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null) {
				Object a = original.CloneAsset ();
				a.name = original.name + "(Clone)";
				return a;
			}
			Dictionary<object, Object> map = new Dictionary<object, Object> (ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]> ();
			GameObject root = CopyTree (src, null, map, pairs);
			root.name = src.name + "(Clone)";
			root.tf.lp = src.tf.position;
			root.tf.lr = src.tf.rotation;
			if (place) { root.tf.lp = pos; root.tf.lr = rot; }
			foreach (Component[] p in pairs) {
				CopyFields (p [0], p [1], p [0].GetType (), map, 0);
				if (p [0] is Behaviour) ((Behaviour)p [1]).en = ((Behaviour)p [0]).en;
			}
			foreach (Component[] p in pairs) {
				MonoBehaviour b = p [1] as MonoBehaviour;
				if (b == null) continue;
				if (loading > 0) { b.pending = true; pendingAwake.Add (b); } else Activate (b);
			}
			Object result;
			map.TryGetValue (original, out result);
			return result;
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<object, Object> map, List<Component[]> pairs)
		{
			GameObject g = new GameObject (src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.active = src.active;
			g.tf.lp = src.tf.lp; g.tf.lr = src.tf.lr; g.tf.ls = src.tf.ls;
			g.tf.SetParentRaw (parent);
			map [src] = g;
			map [src.tf] = g.tf;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance (c.GetType (), true);
				g.AttachRaw (n);
				map [c] = n;
				pairs.Add (new Component[] { c, n });
			}
			foreach (Transform ch in src.tf.children) CopyTree (ch.go, g.tf, map, pairs);
			return g;
		}

		static readonly Assembly engineAsm = typeof (Object).Assembly;

		static bool IsBaseType (Type t)
		{
			return t == typeof (object) || t == typeof (Object) || t == typeof (Component) || t == typeof (Behaviour) || t == typeof (MonoBehaviour);
		}

		// Unity's serialization rule: public or [SerializeField] instance fields, not [NonSerialized]/readonly/const.
		// The engine's own components copy all their fields (except [NonSerialized]).
		internal static void CopyFields (object src, object dst, Type type, Dictionary<object, Object> map, int depth)
		{
			for (Type t = type; t != null && !IsBaseType (t); t = t.BaseType) {
				bool engine = t.Assembly == engineAsm;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					#pragma warning disable SYSLIB0050
					if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
#pragma warning restore SYSLIB0050
					if (!engine && !f.IsPublic && !f.IsDefined (typeof (SerializeField), false)) continue;
					object v;
					if (TryCopy (f.GetValue (src), map, depth, out v)) f.SetValue (dst, v);
				}
			}
		}

		static bool TryCopy (object v, Dictionary<object, Object> map, int depth, out object r)
		{
			r = v;
			if (v == null) return true;
			if (v is Object) { Object m; if (map.TryGetValue (v, out m)) r = m; return true; }
			Type t = v.GetType ();
			// Every struct is copied whole, including one without [Serializable]; Unity's
			// serializer copies only built-in and [Serializable] structs, so in a Unity clone such
			// a field would keep its initial value.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return true;
			if (depth > 7) return false;
			// Arrays here, like the lists below, are copied at any nesting up to depth 7, such as
			// int[][] or List<List<int>>. Unity's serializer skips arrays of arrays and lists of
			// lists, so in a Unity clone those fields would keep their initial value.
			if (t.IsArray && t.GetArrayRank () == 1) {
				Array a = (Array)v;
				Array n = Array.CreateInstance (t.GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (TryCopy (a.GetValue (i), map, depth + 1, out e)) n.SetValue (e, i); }
				r = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) {
				IList n = (IList)Activator.CreateInstance (t);
				foreach (object x in (IList)v) { object e; n.Add (TryCopy (x, map, depth + 1, out e) ? e : null); }
				r = n;
				return true;
			}
			if (t.IsDefined (typeof (SerializableAttribute), false) && t.Assembly != typeof (object).Assembly
				&& (t.Namespace == null || !t.Namespace.StartsWith ("System"))) {
				object n;
				try { n = Activator.CreateInstance (t, true); }
				catch (Exception) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject (t); }
				CopyFields (v, n, t, map, depth + 1);
				r = n;
				return true;
			}
			return false;
		}

		// ---------- finding ----------
		internal static Object[] FindObjects (Type type, bool all)
		{
			List<Object> l = new List<Object> ();
			foreach (GameObject g in objects) {
				if (g.destroyed || !g.activeInHierarchy || g.IsAsset) continue;
				if (type.IsInstanceOfType (g)) l.Add (g);
				else foreach (Component c in g.components) if (!c.destroyed && type.IsInstanceOfType (c)) l.Add (c);
				if (!all && l.Count > 0) break;
			}
			if (!typeof (Object).IsAssignableFrom (type)) return l.ToArray ();
			Array a = Array.CreateInstance (type, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue (l [i], i);
			return (Object[])a;
		}

		internal static Component[] ToArray<T> (List<Component> l, Type type)
		{
			if (!typeof (Component).IsAssignableFrom (type)) return l.ToArray ();
			Array a = Array.CreateInstance (type, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue (l [i], i);
			return (Component[])a;
		}

		internal static bool TypeNamed (Type t, string name)
		{
			for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
			return false;
		}

		// ---------- reflection calls ----------
		static Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo> ();
		static Dictionary<(Type, string), MethodInfo> magicCache = new Dictionary<(Type, string), MethodInfo> ();

		// a method without parameters (Update, LateUpdate...), or null
		static MethodInfo Magic0 (Type type, string name)
		{
			MethodInfo m;
			if (!magicCache.TryGetValue ((type, name), out m)) {
				m = FindMethod (type, name, false);
				if (m != null && m.GetParameters ().Length != 0) m = null;
				magicCache [(type, name)] = m;
			}
			return m;
		}

		internal static MethodInfo FindMethod (Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (methodCache.TryGetValue (key, out found)) return found;
			MethodInfo any = null;
			for (Type t = type; t != null && !IsBaseType (t); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters ().Length;
					if (n == (withArg ? 1 : 0)) { found = m; break; }
					if (n <= 1 && any == null) any = m;
				}
				if (found != null) break;
			}
			if (found == null) found = any;
			methodCache [key] = found;
			return found;
		}

		internal static object Call (object target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters ();
			object[] args = null;
			if (ps.Length == 1) {
				if (arg == null && ps [0].ParameterType.IsValueType) arg = Activator.CreateInstance (ps [0].ParameterType);
				args = new object[] { arg };
			}
			try { return m.Invoke (target, args); }
			catch (TargetInvocationException e) { Debug.LogException (e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException (e); }
			return null;
		}

		// a magic method or message; a method returning IEnumerator runs as a coroutine, like Unity
		internal static bool CallMagic (MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod (b.GetType (), name, arg != null);
			if (m == null) return false;
			object r = Call (b, m, arg);
			// Any magic method called through here can become a coroutine, Awake, OnEnable and
			// OnDestroy included. Unity documents Awake as unable to be a coroutine, so there the
			// body of an IEnumerator Awake would never run.
			if (r is IEnumerator && !b.destroyed && b.go.activeInHierarchy) StartCoroutine (b, (IEnumerator)r);
			return true;
		}

		internal static void SendMessage (GameObject g, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in g.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				MethodInfo m = FindMethod (b.GetType (), name, hasArg);
				if (m == null) continue;
				received = true;
				object r = Call (b, m, arg);
				if (r is IEnumerator && g.activeInHierarchy) StartCoroutine (b, (IEnumerator)r);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + name + " has no receiver!");
		}

		// to a collider's GameObject, and to its rigidbody's GameObject if different (physics events)
		internal static void SendPhysics (Collider self, string name, object arg)
		{
			if (Object.IsNull (self) || self.go.destroyed) return;
			SendEvent (self.go, name, arg);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.go != self.go) SendEvent (rb.go, name, arg);
		}
		static void SendEvent (GameObject g, string name, object arg)
		{
			if (!g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || !b.awoken) continue;
				MethodInfo m = FindMethod (b.GetType (), name, true);
				if (m == null) continue;
				object r = Call (b, m, m.GetParameters ().Length == 1 ? arg : null);
				if (r is IEnumerator) StartCoroutine (b, (IEnumerator)r);
			}
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null || Object.IsNull (owner)) return null;
			if (!owner.go.activeInHierarchy || owner.go.IsAsset) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push (routine);
			coroutines.Add (c);
			Advance (c);
			return c;
		}

		internal static void StopCoroutines (MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner && match (c)) c.done = true;
		}

		static void Advance (Coroutine c)
		{
			while (!c.done) {
				if (c.stack.Count == 0) { c.done = true; return; }
				IEnumerator e = c.stack.Peek ();
				bool more;
				try { more = e.MoveNext (); }
				catch (Exception ex) { Debug.LogException (ex); c.done = true; return; }
				if (c.done) return;
				if (!more) { c.stack.Pop (); continue; }
				object y = e.Current;
				if (y is IEnumerator) { c.stack.Push ((IEnumerator)y); continue; }
				c.wait = y;
				c.lastFrame = Time.frameCount;
				if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (c.done) continue;
				if (Object.IsNull (c.owner)) { c.done = true; continue; }
				object w = c.wait;
				bool ready;
				if (endOfFrame) ready = w is WaitForEndOfFrame;
				else if (w is WaitForEndOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= c.waitUntil && Time.frameCount > c.lastFrame;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = Time.frameCount > c.lastFrame;
				if (ready) Advance (c);
			}
			coroutines.RemoveAll (c => c.done);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		internal static void Reset ()
		{
			time = deltaTime = 0;
			frameCount = 0; timeScale = 1;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.Log.Add (message == null ? "Null" : message.ToString ()); }
		public static void LogWarning (object message) { Engine.Log.Add ("Warning: " + message); }
		public static void LogError (object message) { Engine.Log.Add ("Error: " + message); }
		public static void LogException (Exception e)
		{
			Engine.Log.Add ("Exception: " + e);
			Console.Error.WriteLine (e);
		}
	}
}
