/*
 * Unity component holding inspector-assigned references to an upgrade button's unlocked, locked
 * and current-locked display objects; its own code never reads them.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour {
	public GameObject unlockedText;
	public GameObject lockedCurrentText;
	public GameObject lockedCurrentCostText;
	public GameObject lockedText;
	
	public GameObject unlockedGroup;
	public GameObject unlockedGroupIconSprite;
	public GameObject lockedGroup;
	public GameObject lockedGroupIconSprite;
	public GameObject lockedGroupCurrent;
	public GameObject lockedGroupCurrentButton;
	public GameObject lockedGroupCurrentIconSprite;
	public GameObject levelNumberText;

	/// <summary>
	/// Start and Update both have empty bodies, so the component does no work at startup or per
	/// frame.
	/// </summary>
	void Start () {
	}

	void Update () {
	}
}
