/*
 * When the shop's upgrade scroller reaches this costume's page, this component points the
 * controller selection bracket at the costume's button. The handler is added to the scroller's
 * OnPageChange on enable and removed on disable, but only while Game.game exists.
 */
using UnityEngine;

public class UpgradeCostume : MonoBehaviour {
	public GameObject playerModelLocked;
	public GameObject playerModelUnlocked;

	public GameObject lockedGroup;
	public GameObject lockedGroupText;

	public GameObject unlockedGroup;
	public GameObject unlockButton;
	public GameObject equipButton;
	public GameObject equippedCheckMark;

	public GameObject playerModelUpdated;

	public GameObject exclamationMark;

	public int costumeNumber;



	void OnEnable () {
		if (Game.game != null) {
			Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().scroller.GetComponent<Scroller>().OnPageChange += PageChange;
		}
	}

	void OnDisable () {
		if (Game.game != null) {
			Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().scroller.GetComponent<Scroller>().OnPageChange -= PageChange;
		}
	}

	void PageChange (int current) {
		// Pages are zero-based and costumeNumber is one-based, so page 2 matches costume 3. If
		// both groups are active, the equip button wins because it is assigned last.
		if (current + 1 == costumeNumber) {
			if (lockedGroup.activeSelf) {
				Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().GetComponent<GameControllerSelection>().scrollerSelectionBracketCurrentObject = unlockButton;
			}
			if (unlockedGroup.activeSelf) {
				Game.game.shopPlayerUpgrades.GetComponent<PlayerUpgrade>().GetComponent<GameControllerSelection>().scrollerSelectionBracketCurrentObject = equipButton;
			}
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
