// Replacement for 2D Toolkit's UI items (tk2dUIItem, tk2dUIScrollableArea, tk2dUITweenItem). There is no
// touch input on UI items here: the host or the scripts press them with SimulateClick() (or SimulatePress()
// and SimulateRelease()), and the item raises its events in tk2d's order: down, up, click, release.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnRelease;
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	bool isPressed;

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
		if (overItem && OnClickUIItem != null) {
			OnClickUIItem (this);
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

// Horizontal scrolling only (the scripts use no other axis): while the background is not held,
// swipeCurrVelocity (units per frame) keeps moving contentContainer, with x kept from
// -(ContentLength - VisibleAreaLength) to 0, and slows down.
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
