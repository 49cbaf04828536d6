/*
 * Handles a press on a UI control according to its Type. The action fires on release, and only if
 * the drag did not end outside the control and no scene load has been started from it. Pause
 * toggles the pause screen unless the shop is open. Close hides the parent and restores volume and
 * time scale. All other actions are skipped while paused. Quit and Retry reset the time scale and
 * load a scene, then block further presses.
 */
using UnityEngine;

public class UIEvent : MonoBehaviour {
	public enum Type {
		None,
		Pause,
		Quit,
		Retry,
		Continue,
		Item1,
		Item2,
		Item3,
		Close
	}

	bool outside;

	bool loadedLevel;

	public Type type;

	public GameObject pauseScreen;
	public GameObject quitButton;
	public GameObject retryButton;
	public GameObject continueButton;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnSelect (bool isSelected) {
	}
	
	public void OnPress (bool isPressed) {
		if (isPressed) {
			outside = false;
		}
		if (!isPressed && !outside && !loadedLevel) {
			if (type == Type.Pause) {
				if (Game.game.shop.activeSelf) {
					return;
				}
				if (!Game.isPaused ()) {
					Game.ActivatePauseScreen ();
				} else {
					Game.ClosePauseScreen ();
				}
			}
			if (type == Type.Close) {
				transform.parent.gameObject.SetActive (false);
				Game.Volume = 1;
				Time.timeScale = 1;
			}
			if (Game.isPaused ()) {
				return;
			}
			if (type == Type.Quit) {
				Time.timeScale = 1;
				Application.LoadLevel ("menu");
				loadedLevel = true;
			}
			if (type == Type.Retry) {
				Time.timeScale = 1;
				Application.LoadLevel (Application.loadedLevel);
				loadedLevel = true;
			}
			if (type == Type.Item1) {
				Game.game.ActivatePowerUpKeyboard ();
			}
			if (type == Type.Item2) {
				Game.game.ActivatePowerUpGolfCart ();
			}
			if (type == Type.Item3) {
				Game.game.ActivatePowerUpDoubleJump ();
			}
		}
	}
	
	void OnHover (bool isOver) {
	}
	
	void OnDrag (Vector2 delta) {
		// Dragging onto the generic handler marks the press as outside, so the release does
		// nothing; moving back over this object restores it.
		if (UICamera.hoveredObject == UICamera.genericEventHandler) {
			outside = true;
		} else if (UICamera.hoveredObject == this.gameObject) {
			outside = false;
		}
	}
}
