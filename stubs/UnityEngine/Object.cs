// Stand-in for UnityEngine.Object (Unity 4.x): base of every engine object, with Unity's "fake null"
// (a destroyed object compares equal to null), Destroy/Instantiate/Find, and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int instanceID = ++nextId;
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName ?? ""; } set { objName = value; } }
		internal void NewId () { instanceID = ++nextId; }

		internal static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			if (an || bn) return an && bn;
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o == null ? IsNull (this) : (o is Object && this == (Object)o); }
		public override int GetHashCode () { return instanceID; }
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		// a copy of a non-GameObject asset (Material, Texture...) for Instantiate
		internal virtual Object CloneAsset ()
		{
			// MemberwiseClone makes a shallow copy, so arrays, lists and other reference fields in
			// the copy are the same instances as in the original. Unity's Instantiate of an asset
			// copies its serialized data instead.
			Object c = (Object)MemberwiseClone ();
			c.NewId ();
			return c;
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { Engine.QueueDestroy (obj, t); }
		public static Object Instantiate (Object original) { return Engine.Clone (original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, true, position, rotation); }
		public static void DontDestroyOnLoad (Object target) { Engine.KeepOnLoad (target); }
		public static Object[] FindObjectsOfType (Type type) { return Engine.FindObjects (type, true); }
		public static T[] FindObjectsOfType<T> () where T : Object { return (T[])Engine.FindObjects (typeof (T), true); }
		public static Object FindObjectOfType (Type type) { Object[] a = Engine.FindObjects (type, false); return a.Length > 0 ? a [0] : null; }
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running coroutine (what StartCoroutine returns; another coroutine may yield on it).</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator> ();
		internal object wait;
		internal float waitUntil;
		internal int lastFrame;
		internal bool done;
		internal Coroutine () { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		public bool isDone { get { return done; } }
	}

	// ---- attributes ----
	[AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SocialPlatforms
{
}
