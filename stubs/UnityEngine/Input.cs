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
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public Touch (int fingerId, Vector2 position, TouchPhase phase) : this ()
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase; tapCount = 1;
		}
	}

	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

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
		static HashSet<string> keys = new HashSet<string> (), prevKeys = new HashSet<string> ();
		static HashSet<string> buttons = new HashSet<string> (), prevButtons = new HashSet<string> ();
		static Dictionary<string, float> axes = new Dictionary<string, float> ();
		static Touch[] touchList = new Touch[0];
		static string[] joysticks = new string[0];

		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; set; }

		internal static void Reset ()
		{
			keys.Clear (); prevKeys.Clear (); buttons.Clear (); prevButtons.Clear (); axes.Clear ();
			touchList = new Touch[0]; joysticks = new string[0];
			acceleration = Vector3.zero; deviceOrientation = DeviceOrientation.Unknown; mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}

		internal static void EndFrame ()
		{
			prevKeys = new HashSet<string> (keys);
			prevButtons = new HashSet<string> (buttons);
			List<Touch> l = new List<Touch> ();
			foreach (Touch t in touchList) {
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
				Touch n = t;
				n.phase = TouchPhase.Stationary;
				n.deltaPosition = Vector2.zero;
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
		public static bool GetButton (string name) { return buttons.Contains (name); }
		public static float GetAxis (string name) { float v; return axes.TryGetValue (name, out v) ? v : 0f; }

		/// <summary>Unity's name of a key ("a", "1", "space", "return", "enter", "up", "joystick button 0", "joystick 1 button 0", ...).</summary>
		public static string KeyName (KeyCode k)
		{
			int v = (int)k;
			if (v >= 97 && v <= 122) return ((char)v).ToString ();
			if (v >= 48 && v <= 57) return ((char)v).ToString ();
			if (v >= 256 && v <= 265) return "[" + (v - 256) + "]";
			if (v >= 282 && v <= 296) return "f" + (v - 281);
			if (v >= 323 && v <= 329) return "mouse " + (v - 323);
			if (v >= 330 && v <= 349) return "joystick button " + (v - 330);
			if (v >= 350 && v <= 429) return "joystick " + ((v - 330) / 20) + " button " + ((v - 330) % 20);
			switch (k) {
			case KeyCode.Space: return "space";
			case KeyCode.Return: return "return";
			case KeyCode.Escape: return "escape";
			case KeyCode.Backspace: return "backspace";
			case KeyCode.Tab: return "tab";
			case KeyCode.Delete: return "delete";
			case KeyCode.KeypadEnter: return "enter";
			case KeyCode.UpArrow: return "up";
			case KeyCode.DownArrow: return "down";
			case KeyCode.LeftArrow: return "left";
			case KeyCode.RightArrow: return "right";
			case KeyCode.LeftShift: return "left shift";
			case KeyCode.RightShift: return "right shift";
			case KeyCode.LeftControl: return "left ctrl";
			case KeyCode.RightControl: return "right ctrl";
			case KeyCode.LeftAlt: return "left alt";
			case KeyCode.RightAlt: return "right alt";
			}
			return k.ToString ().ToLowerInvariant ();
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Exclaim = 33,
		DoubleQuote = 34,
		Hash = 35,
		Dollar = 36,
		Ampersand = 38,
		Quote = 39,
		LeftParen = 40,
		RightParen = 41,
		Asterisk = 42,
		Plus = 43,
		Comma = 44,
		Minus = 45,
		Period = 46,
		Slash = 47,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		Colon = 58,
		Semicolon = 59,
		Less = 60,
		Equals = 61,
		Greater = 62,
		Question = 63,
		At = 64,
		LeftBracket = 91,
		Backslash = 92,
		RightBracket = 93,
		Caret = 94,
		Underscore = 95,
		BackQuote = 96,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		Keypad0 = 256,
		Keypad1 = 257,
		Keypad2 = 258,
		Keypad3 = 259,
		Keypad4 = 260,
		Keypad5 = 261,
		Keypad6 = 262,
		Keypad7 = 263,
		Keypad8 = 264,
		Keypad9 = 265,
		KeypadPeriod = 266,
		KeypadDivide = 267,
		KeypadMultiply = 268,
		KeypadMinus = 269,
		KeypadPlus = 270,
		KeypadEnter = 271,
		KeypadEquals = 272,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		F13 = 294,
		F14 = 295,
		F15 = 296,
		Numlock = 300,
		CapsLock = 301,
		ScrollLock = 302,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		RightCommand = 309,
		RightApple = 309,
		LeftCommand = 310,
		LeftApple = 310,
		LeftWindows = 311,
		RightWindows = 312,
		AltGr = 313,
		Help = 315,
		Print = 316,
		SysReq = 317,
		Break = 318,
		Menu = 319,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325,
		Mouse3 = 326,
		Mouse4 = 327,
		Mouse5 = 328,
		Mouse6 = 329,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton2 = 332,
		JoystickButton3 = 333,
		JoystickButton4 = 334,
		JoystickButton5 = 335,
		JoystickButton6 = 336,
		JoystickButton7 = 337,
		JoystickButton8 = 338,
		JoystickButton9 = 339,
		JoystickButton10 = 340,
		JoystickButton11 = 341,
		JoystickButton12 = 342,
		JoystickButton13 = 343,
		JoystickButton14 = 344,
		JoystickButton15 = 345,
		JoystickButton16 = 346,
		JoystickButton17 = 347,
		JoystickButton18 = 348,
		JoystickButton19 = 349,
		Joystick1Button0 = 350,
		Joystick1Button1 = 351,
		Joystick1Button2 = 352,
		Joystick1Button3 = 353,
		Joystick1Button4 = 354,
		Joystick1Button5 = 355,
		Joystick1Button6 = 356,
		Joystick1Button7 = 357,
		Joystick1Button8 = 358,
		Joystick1Button9 = 359,
		Joystick1Button10 = 360,
		Joystick1Button11 = 361,
		Joystick1Button12 = 362,
		Joystick1Button13 = 363,
		Joystick1Button14 = 364,
		Joystick1Button15 = 365,
		Joystick1Button16 = 366,
		Joystick1Button17 = 367,
		Joystick1Button18 = 368,
		Joystick1Button19 = 369,
		Joystick2Button0 = 370,
		Joystick2Button1 = 371,
		Joystick2Button2 = 372,
		Joystick2Button3 = 373,
		Joystick2Button4 = 374,
		Joystick2Button5 = 375,
		Joystick2Button6 = 376,
		Joystick2Button7 = 377,
		Joystick2Button8 = 378,
		Joystick2Button9 = 379,
		Joystick2Button10 = 380,
		Joystick2Button11 = 381,
		Joystick2Button12 = 382,
		Joystick2Button13 = 383,
		Joystick2Button14 = 384,
		Joystick2Button15 = 385,
		Joystick2Button16 = 386,
		Joystick2Button17 = 387,
		Joystick2Button18 = 388,
		Joystick2Button19 = 389,
		Joystick3Button0 = 390,
		Joystick3Button1 = 391,
		Joystick3Button2 = 392,
		Joystick3Button3 = 393,
		Joystick3Button4 = 394,
		Joystick3Button5 = 395,
		Joystick3Button6 = 396,
		Joystick3Button7 = 397,
		Joystick3Button8 = 398,
		Joystick3Button9 = 399,
		Joystick3Button10 = 400,
		Joystick3Button11 = 401,
		Joystick3Button12 = 402,
		Joystick3Button13 = 403,
		Joystick3Button14 = 404,
		Joystick3Button15 = 405,
		Joystick3Button16 = 406,
		Joystick3Button17 = 407,
		Joystick3Button18 = 408,
		Joystick3Button19 = 409,
		Joystick4Button0 = 410,
		Joystick4Button1 = 411,
		Joystick4Button2 = 412,
		Joystick4Button3 = 413,
		Joystick4Button4 = 414,
		Joystick4Button5 = 415,
		Joystick4Button6 = 416,
		Joystick4Button7 = 417,
		Joystick4Button8 = 418,
		Joystick4Button9 = 419,
		Joystick4Button10 = 420,
		Joystick4Button11 = 421,
		Joystick4Button12 = 422,
		Joystick4Button13 = 423,
		Joystick4Button14 = 424,
		Joystick4Button15 = 425,
		Joystick4Button16 = 426,
		Joystick4Button17 = 427,
		Joystick4Button18 = 428,
		Joystick4Button19 = 429
	}

	/// <summary>Screen state; the host sets the size with SetResolution (default 1136x640).</summary>
	public static class Screen
	{
		public static int width { get; private set; } = 1136;
		public static int height { get; private set; } = 640;
		public static bool fullScreen { get; set; } = true;
		public static float dpi { get; set; } = 326;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static void SetResolution (int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		internal static void Reset ()
		{
			width = 1136; height = 640; fullScreen = true; dpi = 326; orientation = ScreenOrientation.LandscapeLeft;
			autorotateToPortrait = autorotateToPortraitUpsideDown = false; autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = "StandIn Device";
	}
}
