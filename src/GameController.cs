using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Reads the game pad through Input once a frame (Update) and raises OnButtonPressed /
/// OnButtonUnPress when a button or a direction changes. The state is static, so the static API
/// works from anywhere; a scene needs one GameController component to poll it.
///
/// Pad mapping (a pad is connected when Input.GetJoystickNames() holds a non-empty name):
///   A      KeyCode.JoystickButton0   -> A (menus) and FireButton (play)
///   B      KeyCode.JoystickButton1   -> JumpButton (play)
///   X, Y   KeyCode.JoystickButton2/3 -> not used by the game (fields 0 and 1 of the CSV)
///   back   KeyCode.JoystickButton6   -> pause (isPausePressed)
///   start  KeyCode.JoystickButton7   -> StartPress
///   d-pad / left stick  axes "Horizontal" and "Vertical" (up and right positive, pressed past 0.5)
///                       -> Up/Down/Left/Right (menus) and UpButton/DownButton/LeftButton/RightButton (play)
///   right stick         axis "RightVertical" (up positive) -> RSUp/RSDown (menus)
/// A physical input raises its menu type and its play type together; each listener takes the types it knows.
/// </summary>
public class GameController : MonoBehaviour {

	public enum ButtonType {
		A,
		Up,
		Down,
		Left,
		Right,
		RSUp,
		RSDown,
		UpButton,
		DownButton,
		LeftButton,
		RightButton,
		FireButton,
		JumpButton,
		StartPress
	}

	public static event Action<ButtonType> OnButtonPressed;
	public static event Action<ButtonType> OnButtonUnPress;

	/// <summary>
	/// Set when the pad's pause button goes down; PlayerJoystick reads and clears it.
	/// </summary>
	public static bool isPausePressed;

	public const KeyCode buttonA = KeyCode.JoystickButton0;
	public const KeyCode buttonB = KeyCode.JoystickButton1;
	public const KeyCode buttonX = KeyCode.JoystickButton2;
	public const KeyCode buttonY = KeyCode.JoystickButton3;
	public const KeyCode buttonPause = KeyCode.JoystickButton6;
	public const KeyCode buttonStart = KeyCode.JoystickButton7;
	public const string axisX = "Horizontal";
	public const string axisY = "Vertical";
	public const string axisRightY = "RightVertical";
	public const float axisPressed = 0.5f;

	private static bool[] held = new bool[Enum.GetValues(typeof(ButtonType)).Length];
	private static bool pauseHeld;

	void Awake () {
		// A new scene starts from a released pad, so a button held through the load is pressed again.
		held = new bool[held.Length];
		pauseHeld = false;
		isPausePressed = false;
	}

	void Update () {
		bool connected = UsingController ();

		bool a = connected && Input.GetKey (buttonA);
		bool b = connected && Input.GetKey (buttonB);
		bool start = connected && Input.GetKey (buttonStart);
		float x = connected ? Input.GetAxis (axisX) : 0f;
		float y = connected ? Input.GetAxis (axisY) : 0f;
		float rightY = connected ? Input.GetAxis (axisRightY) : 0f;

		SetButton (ButtonType.A, a);
		SetButton (ButtonType.FireButton, a);
		SetButton (ButtonType.JumpButton, b);
		SetButton (ButtonType.StartPress, start);
		SetButton (ButtonType.Up, y > axisPressed);
		SetButton (ButtonType.UpButton, y > axisPressed);
		SetButton (ButtonType.Down, y < -axisPressed);
		SetButton (ButtonType.DownButton, y < -axisPressed);
		SetButton (ButtonType.Left, x < -axisPressed);
		SetButton (ButtonType.LeftButton, x < -axisPressed);
		SetButton (ButtonType.Right, x > axisPressed);
		SetButton (ButtonType.RightButton, x > axisPressed);
		SetButton (ButtonType.RSUp, rightY > axisPressed);
		SetButton (ButtonType.RSDown, rightY < -axisPressed);

		bool pause = connected && Input.GetKey (buttonPause);
		if (pause && !pauseHeld) {
			isPausePressed = true;
		}
		pauseHeld = pause;
	}

	private static void SetButton (ButtonType button, bool down) {
		if (held[(int)button] == down) {
			return;
		}
		held[(int)button] = down;
		if (down) {
			if (OnButtonPressed != null) {
				OnButtonPressed (button);
			}
		} else {
			if (OnButtonUnPress != null) {
				OnButtonUnPress (button);
			}
		}
	}

	public static bool UsingController () {
		string[] names = Input.GetJoystickNames ();
		if (names == null) {
			return false;
		}
		foreach (string n in names) {
			if (!string.IsNullOrEmpty (n)) {
				return true;
			}
		}
		return false;
	}

	public static float GetCurrentButtonAValue () {
		return Input.GetKey (buttonA) ? 1f : 0f;
	}

	public static float GetCurrentButtonBValue () {
		return Input.GetKey (buttonB) ? 1f : 0f;
	}

	public static float GetCurrentXAxisValue () {
		return Input.GetAxis (axisX);
	}

	/// <summary>
	/// The y axis of the d-pad / left stick (up positive).
	/// </summary>
	public static float GetCurrentButtonYValue () {
		return Input.GetAxis (axisY);
	}

	/// <summary>
	/// Comma-separated: 0 X, 1 Y, 2 start, 3 pause, 4 A, 5 B (buttons 1 or 0), 6 x axis, 7 y axis.
	/// </summary>
	public static string GetStandardGamePadValues () {
		float[] values = new float[] {
			Input.GetKey (buttonX) ? 1f : 0f,
			Input.GetKey (buttonY) ? 1f : 0f,
			Input.GetKey (buttonStart) ? 1f : 0f,
			Input.GetKey (buttonPause) ? 1f : 0f,
			GetCurrentButtonAValue (),
			GetCurrentButtonBValue (),
			GetCurrentXAxisValue (),
			GetCurrentButtonYValue ()
		};
		string[] texts = new string[values.Length];
		for (int i = 0; i < values.Length; i++) {
			texts[i] = values[i].ToString (CultureInfo.InvariantCulture);
		}
		return string.Join (",", texts);
	}
}
