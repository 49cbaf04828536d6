// Replacement for 2D Toolkit's UI items (tk2dUIItem, tk2dUIScrollableArea, tk2dUITweenItem). There is no
// touch input on UI items here: the host or the scripts press them with SimulateClick() (or SimulatePress()
// and SimulateRelease()), and the item raises its events in tk2d's order: down, up, click, release.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action OnRelease;
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnUpUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	bool isPressed;

	public bool IsPressed {
		get { return isPressed; }
	}

	bool CanPress ()
	{
		return enabled && gameObject.activeInHierarchy;
	}

	// A finger goes down on the item; nothing happens while the item or its object is inactive.
	public void SimulatePress ()
	{
		if (!CanPress () || isPressed) {
			return;
		}
		isPressed = true;
		if (OnDown != null) {
			OnDown ();
		}
		if (OnDownUIItem != null) {
			OnDownUIItem (this);
		}
	}

	// The finger is lifted; over the item it counts as a click.
	public void SimulateRelease (bool overItem = true)
	{
		if (!isPressed) {
			return;
		}
		isPressed = false;
		if (OnUp != null) {
			OnUp ();
		}
		if (OnUpUIItem != null) {
			OnUpUIItem (this);
		}
		if (overItem) {
			if (OnClick != null) {
				OnClick ();
			}
			if (OnClickUIItem != null) {
				OnClickUIItem (this);
			}
		}
		if (OnRelease != null) {
			OnRelease ();
		}
		if (OnReleaseUIItem != null) {
			OnReleaseUIItem (this);
		}
	}

	public void SimulateClick ()
	{
		if (!CanPress ()) {
			return;
		}
		isPressed = false;
		SimulatePress ();
		SimulateRelease (true);
	}
}

// Horizontal scrolling only (the scripts use no other axis): Value 0..1 places contentContainer at
// x = -Value * (ContentLength - VisibleAreaLength). While the background is not held, swipeCurrVelocity
// (units per frame) keeps moving the content and slows down.
public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float VisibleAreaLength = 1f;
	public float swipeCurrVelocity;
	public bool isBackgroundButtonDown;
	float contentLength = 1f;

	public float ContentLength {
		get { return contentLength; }
		set { contentLength = value; }
	}

	float Range ()
	{
		return Mathf.Max (contentLength - VisibleAreaLength, 0f);
	}

	public float Value {
		get {
			if (contentContainer == null || Range () <= 0f) {
				return 0f;
			}
			return Mathf.Max (0f, Mathf.Min (1f, -contentContainer.transform.localPosition.x / Range ()));
		}
		set {
			if (contentContainer == null) {
				return;
			}
			float v = Mathf.Max (0f, Mathf.Min (1f, value));
			Vector3 p = contentContainer.transform.localPosition;
			contentContainer.transform.localPosition = new Vector3 (-v * Range (), p.y, p.z);
		}
	}

	void Update ()
	{
		if (isBackgroundButtonDown || swipeCurrVelocity == 0f || contentContainer == null) {
			return;
		}
		Vector3 p = contentContainer.transform.localPosition;
		float x = Mathf.Max (-Range (), Mathf.Min (0f, p.x - swipeCurrVelocity));
		contentContainer.transform.localPosition = new Vector3 (x, p.y, p.z);
		swipeCurrVelocity *= 0.9f;
		if (Mathf.Abs (swipeCurrVelocity) < 0.1f) {
			swipeCurrVelocity = 0f;
		}
	}
}

public class tk2dUITweenItem : MonoBehaviour
{
}
