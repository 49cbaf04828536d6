// Stand-in for Unity's device input and screen (Input, Touch, KeyCode, Screen, SystemInfo). The host sets the
// device state (Input.SetTouches/SetKey/SetButton/SetAxis/SetJoystickNames, Screen.SetResolution).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public Touch (int fingerId, Vector2 position, TouchPhase phase) : this ()
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase; tapCount = 1;
		}
	}

	public enum DeviceOrientation { Unknown = 0, LandscapeLeft = 3, LandscapeRight = 4 }
	public enum ScreenOrientation { LandscapeLeft = 3, LandscapeRight = 4 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// Device input as set by the host. GetKeyDown is true during the
	/// one frame step after the change. After each step, Ended/Canceled touches are dropped and Began/Moved touches
	/// become Stationary (a finger that stays down), until the host sets the touches again.
	/// </summary>
	public static class Input
	{
		static HashSet<string> keys = new HashSet<string> (), prevKeys = new HashSet<string> (), buttons = new HashSet<string> ();
		static Dictionary<string, float> axes = new Dictionary<string, float> ();
		static Touch[] touchList = new Touch[0];
		static string[] joysticks = new string[0];

		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }

		internal static void Reset ()
		{
			keys.Clear (); prevKeys.Clear (); buttons.Clear (); axes.Clear ();
			touchList = new Touch[0]; joysticks = new string[0];
			acceleration = Vector3.zero; deviceOrientation = DeviceOrientation.Unknown;
		}

		internal static void EndFrame ()
		{
			prevKeys = new HashSet<string> (keys);
			List<Touch> l = new List<Touch> ();
			foreach (Touch t in touchList) {
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t;
				n.phase = TouchPhase.Stationary;
				l.Add (n);
			}
			touchList = l.ToArray ();
		}

		// ---- host setters ----
		public static void SetTouches (params Touch[] touches) { touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone (); }
		public static void SetKey (KeyCode key, bool down) { SetKey (KeyName (key), down); }
		public static void SetKey (string name, bool down) { if (down) keys.Add (name); else keys.Remove (name); }
		public static void SetButton (string name, bool down) { if (down) buttons.Add (name); else buttons.Remove (name); }
		public static void SetAxis (string name, float value) { axes [name] = value; }
		public static void SetJoystickNames (params string[] names) { joysticks = names == null ? new string[0] : (string[])names.Clone (); }

		// ---- script API ----
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch (int index) { return touchList [index]; }
		public static string[] GetJoystickNames () { return (string[])joysticks.Clone (); }

		public static bool GetKey (KeyCode key) { return GetKey (KeyName (key)); }
		public static bool GetKey (string name) { return keys.Contains (name); }
		public static bool GetKeyDown (KeyCode key) { return GetKeyDown (KeyName (key)); }
		public static bool GetKeyDown (string name) { return keys.Contains (name) && !prevKeys.Contains (name); }
		/// <summary>A virtual button of the Input Manager ("Jump", ...), down while the host holds it.</summary>
		public static bool GetButton (string name) { return buttons.Contains (name); }
		public static float GetAxis (string name) { float v; return axes.TryGetValue (name, out v) ? v : 0f; }

		/// <summary>Unity's name of a key ("return", "escape", "enter", "joystick button 0", ...).</summary>
		public static string KeyName (KeyCode k)
		{
			int v = (int)k;
			if (v >= 330 && v <= 349) return "joystick button " + (v - 330);
			switch (k) {
			case KeyCode.Return: return "return";
			case KeyCode.Escape: return "escape";
			case KeyCode.KeypadEnter: return "enter";
			}
			return k.ToString ().ToLowerInvariant ();
		}
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		KeypadEnter = 271,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333,
		JoystickButton6 = 336,
		JoystickButton7 = 337
	}

	/// <summary>Screen state; the host sets the size with SetResolution (default 1136x640).</summary>
	public static class Screen
	{
		public static int width { get; private set; } = 1136;
		public static int height { get; private set; } = 640;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static void SetResolution (int w, int h, bool full) { width = w; height = h; }
		internal static void Reset ()
		{
			width = 1136; height = 640; orientation = ScreenOrientation.LandscapeLeft;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "StandIn Device";
	}
}
