using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000127 RID: 295
public class PlayerUpgrade : MonoBehaviour
{
	// Token: 0x04000B3F RID: 2879
	public Player.Type playerType;

	// Token: 0x04000B40 RID: 2880
	public GameObject playerNameLabel;

	// Token: 0x04000B41 RID: 2881
	public GameObject playerLevelSprite;

	// Token: 0x04000B42 RID: 2882
	public GameObject playerLevelUpText;

	// Token: 0x04000B43 RID: 2883
	public GameObject playerBGSprite2;

	// Token: 0x04000B44 RID: 2884
	public GameObject ArrowLeftButton;

	// Token: 0x04000B45 RID: 2885
	public GameObject ArrowRightButton;

	// Token: 0x04000B46 RID: 2886
	[HideInInspector]
	public GameObject playerModel;

	// Token: 0x04000B47 RID: 2887
	[HideInInspector]
	public GameObject playerModelTemp;

	// Token: 0x04000B48 RID: 2888
	public Vector3 playerModelTempPos;

	// Token: 0x04000B49 RID: 2889
	public GameObject playerScrollContainerButton;

	// Token: 0x04000B4A RID: 2890
	public GameObject upgradeButtonPrototype;

	// Token: 0x04000B4B RID: 2891
	public GameObject upgradeCostumePrototype;

	// Token: 0x04000B4C RID: 2892
	public GameObject scroller;

	// Token: 0x04000B4D RID: 2893
	public GameObject scrollerContainer;

	// Token: 0x04000B4E RID: 2894
	public GameObject scrollerUpgrades;

	// Token: 0x04000B4F RID: 2895
	public GameObject scrollerUpgradesContainer;

	// Token: 0x04000B50 RID: 2896
	public TextAsset dataTextFile_BabyDucks;

	// Token: 0x04000B51 RID: 2897
	public TextAsset dataTextFile_Benson;

	// Token: 0x04000B52 RID: 2898
	public TextAsset dataTextFile_Eileen;

	// Token: 0x04000B53 RID: 2899
	public TextAsset dataTextFile_Gary;

	// Token: 0x04000B54 RID: 2900
	public TextAsset dataTextFile_Guardian;

	// Token: 0x04000B55 RID: 2901
	public TextAsset dataTextFile_Margaret;

	// Token: 0x04000B56 RID: 2902
	public TextAsset dataTextFile_Mordecai;

	// Token: 0x04000B57 RID: 2903
	public TextAsset dataTextFile_MuscleMan;

	// Token: 0x04000B58 RID: 2904
	public TextAsset dataTextFile_Pops;

	// Token: 0x04000B59 RID: 2905
	public TextAsset dataTextFile_Rigby;

	// Token: 0x04000B5A RID: 2906
	public TextAsset dataTextFile_Skips;

	// Token: 0x04000B5B RID: 2907
	public TextAsset dataTextFile_Thomas;

	// Token: 0x04000B5C RID: 2908
	public TextAsset dataTextFile_Techmo;

	// Token: 0x04000B5D RID: 2909
	public TextAsset dataTextFile_HighFiveGhost;

	// Token: 0x04000B5E RID: 2910
	public TextAsset dataTextFile_Death;

	// Token: 0x04000B5F RID: 2911
	private bool didLayoutButtons;

	// Token: 0x04000B60 RID: 2912
	public bool playerUpgradesOnScroller = false;

	// Token: 0x04000B61 RID: 2913
	private Player.Type previousType;

	// Token: 0x04000B62 RID: 2914
	public static bool forceRelayout;

	// Token: 0x04000B63 RID: 2915
	public static bool updateEquippedCostume;

	// Token: 0x04000B64 RID: 2916
	private static Dictionary<string, int> bt;

	/// <summary>
	/// Empty Unity message; all setup happens through Update and UpdateLabels.
	/// </summary>
	private void Start()
	{
	}

	// Token: 0x060005E4 RID: 1508 RVA: 0x000366D4 File Offset: 0x000348D4
	public void UpdateLabels()
	{
		this.playerNameLabel.GetComponent<tk2dTextMesh>().text = Language.Get(ScoreSystem.CharacterDisplayName(this.PlayerCharacterName())).ToLower();
		this.playerNameLabel.GetComponent<tk2dTextMesh>().Commit();
		this.playerBGSprite2.GetComponent<tk2dSprite>().SetSprite("menus_characterbox_bg_" + this.PlayerCharacterName().ToLower());
		int num = SaveSystem.GetLevelFor(this.PlayerCharacterName());
		// Level 0 or below hides the bar. Otherwise the sprite name is built from the level, e.g.
		// level 3 gives "menus_upgrades_levelupbar_gold3", so a matching sprite must exist for
		// every reachable level.
		if (num <= 0)
			this.playerLevelSprite.SetActive(false);
		else
		{
			this.playerLevelSprite.SetActive(true);
			this.playerLevelSprite.GetComponent<tk2dSprite>().SetSprite("menus_upgrades_levelupbar_gold" + num);
		}
		// Must be set before DoLayoutForCharacter, because every later lookup reads the name back
		// through PlayerCharacterName.
		ShopButton.CurrentCharacterName = this.PlayerCharacterName();
		this.DoLayoutForCharacter(ShopButton.CurrentCharacterName);
	}

	// Token: 0x060005E5 RID: 1509 RVA: 0x00036298 File Offset: 0x00034498
	private int IndexForRowName(string rowName)
	{
		// Returns the smallest number from 1 to 98 whose decimal text appears anywhere in rowName.
		// A name with no digit in that range falls back to row 1.
		for (int i = 1; i < 99; i++)
		{
			if (rowName.Contains(i.ToString()))
			{
				return i;
			}
		}
		// This fallback means a row name that matches nothing reads data row 1, not the header row
		// 0.
		return 1;
	}

	// Token: 0x060005E6 RID: 1510 RVA: 0x00036028 File Offset: 0x00034228
	private string PlayerUpgradeTextFor(TextAsset textFile, string rowName, string columnName)
	{
		// If no header cell matches columnName, the result comes from column 0.
		int num = 0;
		string result = string.Empty;
		// A null text asset yields an empty string. Callers that int.Parse the result will throw
		// on it.
		if (textFile)
		{
			// Rows split on '\n' only, so a '\r' from CRLF line endings stays on the last cell of
			// each row.
			string[] array = textFile.text.Split(new char[]
			{
				'\n'
			});
			string[][] array2 = new string[array.Length][];
			int num2 = 0;
			foreach (string text in array)
			{
				array2[num2++] = text.Split(new char[]
				{
					','
				});
			}
			// This overwrites the shared field with the header width on every lookup. The initial
			// value only matters before the first call.
			this.maxColumns = array2[0].Length;
			for (int j = 0; j < this.maxColumns; j++)
			{
				// Matching is a case-insensitive substring test, so the first header containing
				// columnName wins. "Upgrade_Level" would also match a header such as
				// "Upgrade_LevelX" if that header came first.
				string text2 = array2[0][j].ToString().ToLower();
				string text3 = columnName.ToLower();
				if (text2.Contains(text3))
				{
					num = j;
					break;
				}
			}
			int num3 = this.IndexForRowName(rowName);
			// No bounds check on the row or column. A row index past the file's line count, or a
			// short row, throws IndexOutOfRange.
			result = (string.Empty + array2[num3][num]);
		}
		return result;
	}

	// Token: 0x060005E7 RID: 1511 RVA: 0x00036FC0 File Offset: 0x000351C0
	public string PlayerCharacterName()
	{
		// Every lookup keys off the static ShopButton.CurrentCharacterName, not off playerType.
		return ShopButton.CurrentCharacterName;
	}

	// Token: 0x060005E8 RID: 1512 RVA: 0x00036FC8 File Offset: 0x000351C8
	private void UpdatePlayerCostumeButtons()
	{
		// Returns only on null. An empty list simply loops zero times.
		if (this.UpgradeCostumes == null)
		{
			return;
		}
		for (int i = 0; i < this.UpgradeCostumes.Count; i++)
		{
			GameObject gameObject = this.UpgradeCostumes[i].gameObject;
			int costumeNumber = gameObject.GetComponent<UpgradeCostume>().costumeNumber;
			// Updates cards built earlier by LayoutPlayerCostumeButtons in place, without
			// re-instantiating the models.
			if (SaveSystem.CheckCharacterCostumeUnlocked(this.PlayerCharacterName(), costumeNumber))
			{
				// Alpha 0 removes the tint on unlocked cards. The locked branch below uses alpha 1
				// to draw the model as a solid black silhouette.
				gameObject.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 0f));
				gameObject.GetComponent<UpgradeCostume>().playerModelUnlocked.SetActive(false);
				// Moves the model from the locked anchor to the unlocked anchor, in case this
				// costume was unlocked since layout.
				gameObject.GetComponent<UpgradeCostume>().playerModelUpdated.transform.parent = gameObject.GetComponent<UpgradeCostume>().playerModelUnlocked.transform.parent;
				gameObject.GetComponent<UpgradeCostume>().playerModelUpdated.transform.localPosition = gameObject.GetComponent<UpgradeCostume>().playerModelUnlocked.transform.localPosition;
				gameObject.GetComponent<UpgradeCostume>().lockedGroup.SetActive(false);
				gameObject.GetComponent<UpgradeCostume>().unlockedGroup.SetActive(true);
				if (SaveSystem.GetCostumeEquipped(this.PlayerCharacterName()) == costumeNumber)
				{
					gameObject.GetComponent<UpgradeCostume>().equippedCheckMark.SetActive(true);
					gameObject.GetComponent<UpgradeCostume>().equipButton.SetActive(false);
					gameObject.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Costume>().costumeStringNumber = "c" + costumeNumber;
					gameObject.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Costume>().isDirty = true;
				}
				else
				{
					gameObject.GetComponent<UpgradeCostume>().equippedCheckMark.SetActive(false);
					gameObject.GetComponent<UpgradeCostume>().equipButton.SetActive(true);
					gameObject.GetComponent<UpgradeCostume>().equipButton.GetComponent<ShopButton>().currentCostume = costumeNumber;
					gameObject.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Costume>().costumeStringNumber = "c" + costumeNumber;
					gameObject.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Costume>().isDirty = true;
				}
				if (SaveSystem.GetHasEquippedCostume(this.PlayerCharacterName(), costumeNumber))
				{
					gameObject.GetComponent<UpgradeCostume>().exclamationMark.SetActive(false);
				}
				else if (costumeNumber != 1)
				{
					gameObject.GetComponent<UpgradeCostume>().exclamationMark.SetActive(true);
				}
			}
			else
			{
				gameObject.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 1f));
				gameObject.GetComponent<UpgradeCostume>().lockedGroup.SetActive(true);
				gameObject.GetComponent<UpgradeCostume>().unlockedGroup.SetActive(false);
				gameObject.GetComponent<UpgradeCostume>().lockedGroupText.GetComponent<tk2dTextMesh>().text = string.Empty + SaveSystem.GetCostumeCostFor(this.PlayerCharacterName(), costumeNumber);
				gameObject.GetComponent<UpgradeCostume>().lockedGroupText.GetComponent<tk2dTextMesh>().Commit();
				gameObject.GetComponent<UpgradeCostume>().unlockButton.GetComponent<ShopButton>().currentCostume = costumeNumber;
				gameObject.GetComponent<UpgradeCostume>().exclamationMark.SetActive(false);
			}
		}
	}

	// Token: 0x060005E9 RID: 1513 RVA: 0x000374C0 File Offset: 0x000356C0
	private void LayoutPlayerCostumeButtons(TextAsset textfile)
	{
		// Old cards are destroyed before the rebuild. Destroy is deferred to the end of the frame,
		// so the old and new cards coexist briefly.
		foreach (Transform transform in this.UpgradeCostumes)
		{
			if (transform != null)
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
		}
		this.UpgradeCostumes.Clear();
		int maxCostumesForCharacter = SaveSystem.GetMaxCostumesForCharacter(this.PlayerCharacterName());
		int num = 0;
		// The prototype is activated so its clones start active. It is hidden again at the end of
		// the method.
		this.upgradeCostumePrototype.SetActive(true);
		// Costumes are numbered from 1, matching the "c" + number costume strings and SaveSystem's
		// costume ids.
		for (int i = 1; i <= maxCostumesForCharacter; i++)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.upgradeCostumePrototype.gameObject);
			this.UpgradeCostumes.Add(gameObject.transform);
			gameObject.transform.parent = this.scrollerContainer.transform;
			// Cards sit 100 units apart on x, e.g. costume 3 at x = 200, keeping the prototype's y
			// and z.
			gameObject.transform.localPosition = new Vector3(100f * (float)(i - 1), this.upgradeCostumePrototype.transform.localPosition.y, this.upgradeCostumePrototype.transform.localPosition.z);
			gameObject.GetComponent<UpgradeCostume>().costumeNumber = i;
			GameObject gameObject2 = (GameObject)UnityEngine.Object.Instantiate(this.playerModel);
			gameObject2.transform.parent = gameObject.GetComponent<UpgradeCostume>().playerModelUnlocked.transform.parent;
			gameObject2.transform.localPosition = gameObject.GetComponent<UpgradeCostume>().playerModelUnlocked.transform.localPosition;
			gameObject.GetComponent<UpgradeCostume>().playerModelUpdated = gameObject2;
			// Turning off the saved-preference costume makes each card model show its own costume
			// number, not the equipped one.
			gameObject2.GetComponent<Costume>().usePrefsCostume = false;
			gameObject2.GetComponent<Costume>().costumeStringNumber = "c" + i;
			gameObject2.GetComponent<Costume>().isDirty = true;
			if (!SaveSystem.CheckCharacterCostumeUnlocked(this.PlayerCharacterName(), i))
			{
				gameObject2.transform.parent = gameObject.GetComponent<UpgradeCostume>().playerModelLocked.transform.parent;
				gameObject2.transform.localPosition = gameObject.GetComponent<UpgradeCostume>().playerModelLocked.transform.localPosition;
				// Costume 1 is never blacked out, even while locked.
				if (i != 1) {
					gameObject2.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 1f));
				}
				gameObject.GetComponent<UpgradeCostume>().playerModelLocked.SetActive(false);
				gameObject.GetComponent<UpgradeCostume>().lockedGroup.SetActive(true);
				gameObject.GetComponent<UpgradeCostume>().unlockedGroup.SetActive(false);
				gameObject.GetComponent<UpgradeCostume>().lockedGroupText.GetComponent<tk2dTextMesh>().text = string.Empty + SaveSystem.GetCostumeCostFor(this.PlayerCharacterName(), i);
				gameObject.GetComponent<UpgradeCostume>().lockedGroupText.GetComponent<tk2dTextMesh>().Commit();
				gameObject.GetComponent<UpgradeCostume>().unlockButton.GetComponent<ShopButton>().currentCostume = i;
				gameObject.GetComponent<UpgradeCostume>().exclamationMark.SetActive(false);
				// Only costume 2 gets an active unlock button while locked. Other locked costumes
				// show their cost with no button.
				if (i == 2)
				{
					gameObject.GetComponent<UpgradeCostume>().unlockButton.SetActive(true);
				}
				else
				{
					gameObject.GetComponent<UpgradeCostume>().unlockButton.SetActive(false);
				}
			}
			else
			{
				gameObject2.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 0f));
				gameObject.GetComponent<UpgradeCostume>().lockedGroup.SetActive(false);
				gameObject.GetComponent<UpgradeCostume>().unlockedGroup.SetActive(true);
				gameObject.GetComponent<UpgradeCostume>().playerModelUnlocked.SetActive(false);
				if (!SaveSystem.GetHasEquippedCostume(this.PlayerCharacterName(), i) && i != 1)
				{
					gameObject.GetComponent<UpgradeCostume>().exclamationMark.SetActive(true);
				}
				else
				{
					gameObject.GetComponent<UpgradeCostume>().exclamationMark.SetActive(false);
				}
				if (SaveSystem.GetCostumeEquipped(this.PlayerCharacterName()) == i)
				{
					gameObject.GetComponent<UpgradeCostume>().equippedCheckMark.SetActive(true);
					gameObject.GetComponent<UpgradeCostume>().equipButton.SetActive(false);
				}
				else
				{
					gameObject.GetComponent<UpgradeCostume>().equippedCheckMark.SetActive(false);
					gameObject.GetComponent<UpgradeCostume>().equipButton.SetActive(true);
					gameObject.GetComponent<UpgradeCostume>().equipButton.GetComponent<ShopButton>().currentCostume = i;
				}
			}
			num++;
		}
		// Content length is pageWidth per card minus 2 units per card. For example, pageWidth 100
		// with 4 costumes gives 400 - 8 = 392.
		this.scroller.GetComponent<tk2dUIScrollableArea>().ContentLength = this.scroller.GetComponent<Scroller>().pageWidth * (float)num - 2f * (float)num;
		this.scroller.GetComponent<Scroller>().maxPages = num;
		// Pages are zero-based and costumes one-based, so costume 3 scrolls to page 2. Max keeps
		// an equipped value of 0 from giving page -1.
		this.scroller.GetComponent<Scroller>().ScrollToPageInstant(Mathf.Max(0, SaveSystem.GetCostumeEquipped(this.PlayerCharacterName()) - 1));
		this.upgradeCostumePrototype.SetActive(false);
	}

	// Token: 0x060005EA RID: 1514 RVA: 0x00037AA0 File Offset: 0x00035CA0
	private void LayoutPlayerUpgradeButtons(TextAsset textfile)
	{
		int levelFor = SaveSystem.GetLevelFor(this.PlayerCharacterName());
		UpgradeButton component = this.upgradeButtonPrototype.GetComponent<UpgradeButton>();
		foreach (Transform transform in this.UpgradeButtons)
		{
			if (transform != null)
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
		}
		this.UpgradeButtons.Clear();
		this.upgradeButtonPrototype.SetActive(true);
		int maxUpgradeLevelForCharacter = SaveSystem.GetMaxUpgradeLevelForCharacter(this.PlayerCharacterName());
		// Reaching the character's max level unlocks the achievement each time this layout runs.
		// The achievement call may repeat.
		if (levelFor >= maxUpgradeLevelForCharacter)
		{
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_yeeeaayuh);
		}
		float num = this.plyaerUpgradesSpacing;
		bool flag = false;
		// One row more than the max level is built. That last row's data row depends on the
		// equipped costume.
		for (int i = 1; i <= maxUpgradeLevelForCharacter + 1; i++)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(component.gameObject);
			this.UpgradeButtons.Add(gameObject.transform);
			int num2 = i;
			// For the extra row, equipped costumes 2, 3 and 4 read data rows 6, 7 and 8. Costume 1
			// keeps row max+1 and sets flag, so a costume row then shows "???".
			if (i == maxUpgradeLevelForCharacter + 1)
			{
				int costumeEquipped = SaveSystem.GetCostumeEquipped(this.PlayerCharacterName());
				if (costumeEquipped == 2)
				{
					num2 = 6;
				}
				if (costumeEquipped == 3)
				{
					num2 = 7;
				}
				if (costumeEquipped == 4)
				{
					num2 = 8;
				}
				if (costumeEquipped == 1)
				{
					flag = true;
				}
			}
			// Throws if the Upgrade_Level cell is empty or not an integer, including when the text
			// asset is null.
			int num3 = int.Parse(this.PlayerUpgradeTextFor(textfile, "Upgrade" + num2, "Upgrade_Level").ToLower());
			gameObject.transform.parent = scrollerUpgradesContainer.transform;
			// Rows stack downward by the spacing, e.g. with 24, row 3 sits at y = -48.
			gameObject.transform.localPosition = new Vector3(component.transform.localPosition.x, -(num * (float)(i - 1)), this.upgradeButtonPrototype.transform.localPosition.z);
			UpgradeButton component2 = gameObject.GetComponent<UpgradeButton>();
			string levelText = Language.Get("Level_Lvl").Replace("#", num3.ToString());
			component2.levelNumberText.GetComponent<tk2dTextMesh>().text = levelText;
			component2.levelNumberText.GetComponent<tk2dTextMesh>().Commit();
			// num3 is the level read from the file, not the loop index. The three checks below
			// compare it with the saved level, and more than one can apply to the same row.
			if (num3 < levelFor + 1)
			{
				component2.unlockedText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_UnlockedName"));
				component2.unlockedText.GetComponent<tk2dTextMesh>().Commit();
				component2.lockedGroupCurrent.SetActive(false);
				component2.lockedGroup.SetActive(false);
				component2.unlockedGroup.SetActive(true);
			}
			if (num3 == levelFor + 1)
			{
				// A next level already bought, or level 6, is shown as unlocked, not purchasable.
				if (SaveSystem.GetLevelUpgrade(this.PlayerCharacterName(), num3) == 1 || num3 == 6)
				{
					component2.unlockedText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_UnlockedName"));
					component2.unlockedText.GetComponent<tk2dTextMesh>().Commit();
					component2.lockedGroupCurrent.SetActive(false);
					component2.lockedGroup.SetActive(false);
					component2.unlockedGroup.SetActive(true);
				}
				else
				{
					component2.lockedCurrentText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_LockedCurrentText"));
					component2.lockedCurrentText.GetComponent<tk2dTextMesh>().Commit();
					component2.lockedGroupCurrent.SetActive(true);
					component2.lockedGroupCurrentIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_characterbox_lockicon");
					component2.lockedGroup.SetActive(false);
					component2.unlockedGroup.SetActive(false);
					// The cost is looked up at level - 1, so buying level 4 shows
					// GetUpgradeCostFor(name, 3).
					component2.lockedCurrentCostText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetUpgradeCostFor(this.PlayerCharacterName(), num3 - 1).ToString();
					component2.lockedCurrentCostText.GetComponent<tk2dTextMesh>().Commit();
					component2.lockedGroupCurrentButton.GetComponent<ShopButton>().upgradeLevel = int.Parse(this.PlayerUpgradeTextFor(textfile, "Upgrade" + num3, "Upgrade_Level").ToLower());
					if (component2.lockedGroupCurrentButton.GetComponent<ShopButton>().buttonBrackets != null)
					{
						// Replaces controller selection slot 3 with this row's buy button, so the
						// list must already hold at least 4 entries or RemoveAt throws.
						this.GetComponent<GameControllerSelection>().selections.RemoveAt(3);
						this.GetComponent<GameControllerSelection>().selections.Insert(3, component2.lockedGroupCurrentButton.GetComponent<ShopButton>().buttonBrackets);
						this.GetComponent<GameControllerSelection>().FilterSelections();
					}
				}
			}
			if (num3 >= levelFor + 1)
			{
				// This covers an unlocked character still at level 0. Level 1 is offered for
				// purchase at the cost for index 0.
				if (levelFor == 0 && num3 == 1 && SaveSystem.CheckCharacterUnlocked(this.PlayerCharacterName()))
				{
					component2.lockedCurrentText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_LockedCurrentText"));
					component2.lockedCurrentText.GetComponent<tk2dTextMesh>().Commit();
					component2.lockedGroupCurrent.SetActive(true);
					component2.lockedGroup.SetActive(false);
					component2.unlockedGroup.SetActive(false);
					component2.lockedCurrentCostText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetUpgradeCostFor(this.PlayerCharacterName(), Mathf.Max(0, num3 - 1)).ToString();
					component2.lockedCurrentCostText.GetComponent<tk2dTextMesh>().Commit();
					component2.lockedGroupCurrentButton.GetComponent<ShopButton>().upgradeLevel = int.Parse(this.PlayerUpgradeTextFor(textfile, "Upgrade" + num3, "Upgrade_Level").ToLower());
				}
				else
				{
					string text = this.PlayerUpgradeTextFor(textfile, "Upgrade" + num2, "Upgrade_Costume").ToLower();
					// Any Upgrade_Costume cell containing "true" (case-insensitive) marks a
					// costume reward row.
					if (text.Contains("true"))
					{
						component2.lockedGroupIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_upgrades_shirticon");
						component2.lockedGroupIconSprite.GetComponent<tk2dSprite>().scale = new Vector3(1f, 1f, 1f);
						component2.lockedGroupCurrent.SetActive(false);
						component2.lockedGroup.SetActive(true);
						component2.unlockedGroup.SetActive(false);
						if (flag)
						{
							component2.lockedText.GetComponent<tk2dTextMesh>().text = "???";
							component2.lockedText.GetComponent<tk2dTextMesh>().Commit();
							component2.lockedGroupCurrent.SetActive(false);
							component2.lockedGroup.SetActive(true);
							component2.unlockedGroup.SetActive(false);
						}
						else
						{
							component2.lockedGroupCurrent.SetActive(false);
							component2.lockedGroup.SetActive(false);
							component2.unlockedGroup.SetActive(true);
							component2.unlockedText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + num2, "Upgrade_UnlockedName"));
							component2.unlockedText.GetComponent<tk2dTextMesh>().Commit();
							component2.unlockedGroupIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_upgrades_shirticon");
							component2.unlockedGroupIconSprite.GetComponent<tk2dSprite>().scale = new Vector3(0.7f, 0.7f, 1f);
						}
					}
					else if (levelFor + 1 == num3 && SaveSystem.CheckCharacterUnlocked(this.PlayerCharacterName()))
					{
						component2.lockedText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + num2, "Upgrade_LockedCurrentText"));
						component2.lockedText.GetComponent<tk2dTextMesh>().Commit();
						component2.lockedGroupCurrent.SetActive(false);
						component2.lockedGroup.SetActive(true);
						component2.unlockedGroup.SetActive(false);
						component2.lockedGroupIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_characterbox_lockicon");
						component2.lockedGroupIconSprite.GetComponent<tk2dSprite>().scale = new Vector3(0.44f, 0.44f, 1f);
						component2.lockedCurrentText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_LockedCurrentText"));
						component2.lockedCurrentText.GetComponent<tk2dTextMesh>().Commit();
						component2.lockedGroupCurrent.SetActive(true);
						component2.lockedGroup.SetActive(false);
						component2.unlockedGroup.SetActive(false);
						component2.lockedCurrentCostText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetUpgradeCostFor(this.PlayerCharacterName(), Mathf.Max(0, num3 - 1)).ToString();
						component2.lockedCurrentCostText.GetComponent<tk2dTextMesh>().Commit();
						component2.lockedGroupCurrentButton.GetComponent<ShopButton>().upgradeLevel = int.Parse(this.PlayerUpgradeTextFor(textfile, "Upgrade" + num3, "Upgrade_Level").ToLower());
					}
					else
					{
						// Locked names are shown lowercased and raw, not passed through
						// Language.Get as the other texts are.
						component2.lockedText.GetComponent<tk2dTextMesh>().text = this.PlayerUpgradeTextFor(textfile, "Upgrade" + num2, "Upgrade_LockedName").ToLower();
						component2.lockedText.GetComponent<tk2dTextMesh>().Commit();
						component2.lockedGroupCurrent.SetActive(false);
						component2.lockedGroup.SetActive(true);
						component2.unlockedGroup.SetActive(false);
						component2.lockedGroupIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_characterbox_lockicon");
						component2.lockedGroupIconSprite.GetComponent<tk2dSprite>().scale = new Vector3(0.44f, 0.44f, 1f);
					}
				}
			}
		}
		// The length counts only max rows, e.g. 24 × 5 = 120, even though max + 1 rows are built.
		this.scrollerUpgrades.GetComponent<tk2dUIScrollableArea>().ContentLength = num * (float)maxUpgradeLevelForCharacter;
		this.upgradeButtonPrototype.SetActive(false);
	}

	// Token: 0x060005EB RID: 1515 RVA: 0x00037EE4 File Offset: 0x000360E4
	private void Update()
	{
		// A type change or the static isDirty flag triggers a full relabel and relayout on the
		// next frame. The flag is cleared first, so one request gives one rebuild.
		if (this.previousType != this.playerType || PlayerUpgrade.isDirty)
		{
			PlayerUpgrade.isDirty = false;
			this.UpdateLabels();
			this.previousType = this.playerType;
		}
	}

	// Token: 0x060005EC RID: 1516 RVA: 0x00037F4C File Offset: 0x0003614C
	public void ShowCharacterUpgradeText()
	{
		this.playerLevelUpText.SetActive(true);
		// Rewind before Play restarts the animation from its start even if it is already playing.
		this.playerLevelUpText.GetComponent<Animation>().Rewind();
		this.playerLevelUpText.GetComponent<Animation>().Play();
	}

	// Token: 0x060005ED RID: 1517 RVA: 0x00037F78 File Offset: 0x00036178
	private void DoLayoutForCharacter(string characterName)
	{
		// An unknown character gets no upgrade rows, but the costume layout below still runs.
		if (this.textFileForCharacterName(characterName) != null)
		{
			this.LayoutPlayerUpgradeButtons(this.textFileForCharacterName(characterName));
		}
		// Costume cards are built once per component. Later calls only refresh their state unless
		// forceRelayout is set, and that flag is consumed here.
		if (!this.didLayoutButtons || PlayerUpgrade.forceRelayout)
		{
			PlayerUpgrade.forceRelayout = false;
			this.didLayoutButtons = true;
			this.LayoutPlayerCostumeButtons(this.textFileForCharacterName(characterName));
		}
		else
		{
			this.UpdatePlayerCostumeButtons();
		}
	}

	// Token: 0x060005EE RID: 1518 RVA: 0x00037FF8 File Offset: 0x000361F8
	private TextAsset textFileForCharacterName(string characterName)
	{
		string text = characterName;
		switch (text)
		{
		case "BabyDucks":
			return this.dataTextFile_BabyDucks;
		case "Benson":
			return this.dataTextFile_Benson;
		case "Eileen":
			return this.dataTextFile_Eileen;
		case "Gary":
			return this.dataTextFile_Gary;
		case "Margaret":
			return this.dataTextFile_Margaret;
		case "Mordecai":
			return this.dataTextFile_Mordecai;
		case "MuscleMan":
			return this.dataTextFile_MuscleMan;
		case "Pops":
			return this.dataTextFile_Pops;
		case "Rigby":
			return this.dataTextFile_Rigby;
		case "Skips":
			return this.dataTextFile_Skips;
		case "Thomas":
			return this.dataTextFile_Thomas;
		case "Guardian":
			return this.dataTextFile_Guardian;
		case "Techmo":
			return this.dataTextFile_Techmo;
		case "HighFiveGhost":
			return this.dataTextFile_HighFiveGhost;
		case "Death":
			return this.dataTextFile_Death;
		}
		// Names are matched exactly and case-sensitively. Any other name returns null.
		return null;
	}

	// Token: 0x04000B65 RID: 2917
	public List<Transform> UpgradeButtons = new List<Transform>();

	// Token: 0x04000B66 RID: 2918
	public List<Transform> UpgradeCostumes = new List<Transform>();

	// Token: 0x04000B67 RID: 2919
	public static bool isDirty = false;

	// Token: 0x04000B68 RID: 2920
	private int maxColumns = 13;

	// Token: 0x04000B69 RID: 2921
	public float plyaerUpgradesSpacing = 24f;
}
