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
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID () { return instanceID; }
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
			Object c = (Object)MemberwiseClone ();
			c.NewId ();
			return c;
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { Engine.QueueDestroy (obj, t); }
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }
		public static void DestroyImmediate (Object obj, bool allowDestroyingAssets) { Engine.DestroyNow (obj); }
		public static void DestroyObject (Object obj) { Destroy (obj, 0f); }
		public static void DestroyObject (Object obj, float t) { Destroy (obj, t); }
		public static Object Instantiate (Object original) { return Engine.Clone (original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, true, position, rotation); }
		public static void DontDestroyOnLoad (Object target) { Engine.KeepOnLoad (target); }
		public static Object[] FindObjectsOfType (Type type) { return Engine.FindObjects (type, true); }
		public static T[] FindObjectsOfType<T> () where T : Object { return (T[])Engine.FindObjects (typeof (T), true); }
		public static Object FindObjectOfType (Type type) { Object[] a = Engine.FindObjects (type, false); return a.Length > 0 ? a [0] : null; }
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
	}

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A running coroutine (what StartCoroutine returns; another coroutine may yield on it).</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator> ();
		internal System.Collections.IEnumerator routine;
		internal string methodName;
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
		public float progress { get { return done ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	// ---- attributes ----
	[AttributeUsage (AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage (AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent (Type t) { m_Type0 = t; }
		public RequireComponent (Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent (Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } public AddComponentMenu (string menuName, int order) { } }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute (float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute (string tooltip) { this.tooltip = tooltip; } }
	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute (string header) { this.header = header; } }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute () { } public MultilineAttribute (int lines) { } }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute () { } public TextAreaAttribute (int minLines, int maxLines) { } }
	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute () { } public SpaceAttribute (float height) { } }
	[AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public ContextMenu (string name) { } }
	[AttributeUsage (AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }
}

namespace UnityEngine.SocialPlatforms
{
}
