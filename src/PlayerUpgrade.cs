/*
 * Builds a character upgrade screen with two parts: a vertical list of level rows and a horizontal
 * pager of costume cards, both for the character held in ShopButton.CurrentCharacterName. Update
 * calls UpdateLabels when playerType changes or the static isDirty flag is set. UpdateLabels
 * refreshes the name, background and level badge, then DoLayoutForCharacter rebuilds the level
 * rows and either rebuilds or refreshes the costume cards. Row text comes from a per-character
 * comma-separated TextAsset read through PlayerUpgradeTextFor, while level, costume unlocks, the
 * equipped costume and costs come from SaveSystem. Each layout pass destroys the clones held in
 * UpgradeButtons or UpgradeCostumes before cloning the prototypes again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerUpgrade : MonoBehaviour
{
	/// <summary>
	/// Used only as a change trigger: Update compares it with previousType. The character actually
	/// shown comes from ShopButton.CurrentCharacterName.
	/// </summary>
	public Player.Type playerType;

	public GameObject playerNameLabel;

	public GameObject playerLevelSprite;

	public GameObject playerLevelUpText;

	public GameObject playerBGSprite2;

	public GameObject ArrowLeftButton;

	public GameObject ArrowRightButton;

	[HideInInspector]
	public GameObject playerModel;

	[HideInInspector]
	public GameObject playerModelTemp;

	public Vector3 playerModelTempPos;

	public GameObject playerScrollContainerButton;

	public GameObject upgradeButtonPrototype;

	public GameObject upgradeCostumePrototype;

	public GameObject scroller;

	public GameObject scrollerContainer;

	public GameObject scrollerUpgrades;

	public GameObject scrollerUpgradesContainer;

	/// <summary>
	/// Per-character data tables picked by textFileForCharacterName. The first line is a header
	/// row, each later line is one upgrade row, and cells are separated by commas.
	/// </summary>
	public TextAsset dataTextFile_BabyDucks;

	public TextAsset dataTextFile_Benson;

	public TextAsset dataTextFile_Eileen;

	public TextAsset dataTextFile_Gary;

	public TextAsset dataTextFile_Guardian;

	public TextAsset dataTextFile_Margaret;

	public TextAsset dataTextFile_Mordecai;

	public TextAsset dataTextFile_MuscleMan;

	public TextAsset dataTextFile_Pops;

	public TextAsset dataTextFile_Rigby;

	public TextAsset dataTextFile_Skips;

	public TextAsset dataTextFile_Thomas;

	public TextAsset dataTextFile_Techmo;

	public TextAsset dataTextFile_HighFiveGhost;

	public TextAsset dataTextFile_Death;

	/// <summary>
	/// Stays false until the first costume layout. After that, DoLayoutForCharacter only refreshes
	/// the existing cards unless forceRelayout is set.
	/// </summary>
	private bool didLayoutButtons;

	public bool playerUpgradesOnScroller = false;

	/// <summary>
	/// Holds the last playerType handled by Update and starts at default(Player.Type). If
	/// playerType also equals that default, nothing refreshes until isDirty is set.
	/// </summary>
	private Player.Type previousType;

	/// <summary>
	/// Makes the next DoLayoutForCharacter rebuild the costume cards from scratch. It is cleared as
	/// soon as that rebuild starts.
	/// </summary>
	public static bool forceRelayout;

	public static bool updateEquippedCostume;


	private void Start()
	{
	}

	/// <summary>
	/// The name is localized through Language.Get and lowercased. The level badge sprite name ends
	/// in the level, so level 3 gives "menus_upgrades_levelupbar_gold3", and a level of 0 or below
	/// hides the badge. Running the layout at the end keeps labels, rows and cards for the same
	/// character together.
	/// </summary>
	public void UpdateLabels()
	{
		this.playerNameLabel.GetComponent<tk2dTextMesh>().text = Language.Get(ScoreSystem.CharacterDisplayName(this.PlayerCharacterName())).ToLower();
		this.playerNameLabel.GetComponent<tk2dTextMesh>().Commit();
		this.playerBGSprite2.GetComponent<tk2dSprite>().SetSprite("menus_characterbox_bg_" + this.PlayerCharacterName().ToLower());
		int level = SaveSystem.GetLevelFor(this.PlayerCharacterName());
		if (level <= 0)
			this.playerLevelSprite.SetActive(false);
		else
		{
			this.playerLevelSprite.SetActive(true);
			this.playerLevelSprite.GetComponent<tk2dSprite>().SetSprite("menus_upgrades_levelupbar_gold" + level);
		}
		ShopButton.CurrentCharacterName = this.PlayerCharacterName();
		this.DoLayoutForCharacter(ShopButton.CurrentCharacterName);
	}

	/// <summary>
	/// Returns the first number from 1 to 98 whose decimal text occurs anywhere in rowName, so
	/// "Upgrade4" gives 4. A name containing no such digits falls back to 1. The result indexes the
	/// table directly, where row 0 is the header.
	/// </summary>
	private int IndexForRowName(string rowName)
	{
		for (int i = 1; i < 99; i++)
		{
			if (rowName.Contains(i.ToString()))
			{
				return i;
			}
		}
		return 1;
	}

	/// <summary>
	/// Looks up one cell in the table. The column is the first header whose lowercase text contains
	/// the lowercase columnName, and the row comes from IndexForRowName. With no matching header
	/// the column stays 0, and with a null asset the result is the empty string. The whole asset is
	/// split again on every call.
	/// </summary>
	private string PlayerUpgradeTextFor(TextAsset textFile, string rowName, string columnName)
	{
		int column = 0;
		string result = string.Empty;
		if (textFile)
		{
			// Lines are split only on '\n'. With "\r\n" line endings, the last cell of each row
			// therefore keeps a trailing '\r'.
			string[] lines = textFile.text.Split(new char[]
			{
				'\n'
			});
			string[][] cells = new string[lines.Length][];
			int row = 0;
			foreach (string line in lines)
			{
				cells[row++] = line.Split(new char[]
				{
					','
				});
			}
			// Reset from the header row on every call, so the field's initial 13 is only a
			// starting value.
			this.maxColumns = cells[0].Length;
			for (int j = 0; j < this.maxColumns; j++)
			{
				string header = cells[0][j].ToLower();
				string wanted = columnName.ToLower();
				if (header.Contains(wanted))
				{
					column = j;
					break;
				}
			}
			int rowIndex = this.IndexForRowName(rowName);
			// Because row 0 is the header, "Upgrade1" reads the first data line. A row number past
			// the last line, or a row with fewer cells than the chosen column, throws
			// IndexOutOfRangeException.
			result = cells[rowIndex][column];
		}
		return result;
	}

	/// <summary>
	/// Reads a shared static, so every instance works on whichever character ShopButton last
	/// recorded.
	/// </summary>
	public string PlayerCharacterName()
	{
		return ShopButton.CurrentCharacterName;
	}

	/// <summary>
	/// Refreshes the cards built by LayoutPlayerCostumeButtons without recreating them, so unlocks
	/// and equips made since the last build appear. Each card's unlock, equip and has-equipped
	/// state is read again from SaveSystem.
	/// </summary>
	private void UpdatePlayerCostumeButtons()
	{
		if (this.UpgradeCostumes == null)
		{
			return;
		}
		for (int i = 0; i < this.UpgradeCostumes.Count; i++)
		{
			GameObject card = this.UpgradeCostumes[i].gameObject;
			int costumeNumber = card.GetComponent<UpgradeCostume>().costumeNumber;
			if (SaveSystem.CheckCharacterCostumeUnlocked(this.PlayerCharacterName(), costumeNumber))
			{
				// An unlocked card gets an untinted model. The model is also moved from the locked
				// slot, where the layout may have placed it, to the parent and position of the
				// unlocked slot.
				card.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 0f));
				card.GetComponent<UpgradeCostume>().playerModelUnlocked.SetActive(false);
				card.GetComponent<UpgradeCostume>().playerModelUpdated.transform.parent = card.GetComponent<UpgradeCostume>().playerModelUnlocked.transform.parent;
				card.GetComponent<UpgradeCostume>().playerModelUpdated.transform.localPosition = card.GetComponent<UpgradeCostume>().playerModelUnlocked.transform.localPosition;
				card.GetComponent<UpgradeCostume>().lockedGroup.SetActive(false);
				card.GetComponent<UpgradeCostume>().unlockedGroup.SetActive(true);
				if (SaveSystem.GetCostumeEquipped(this.PlayerCharacterName()) == costumeNumber)
				{
					card.GetComponent<UpgradeCostume>().equippedCheckMark.SetActive(true);
					card.GetComponent<UpgradeCostume>().equipButton.SetActive(false);
					card.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Costume>().costumeStringNumber = "c" + costumeNumber;
					card.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Costume>().isDirty = true;
				}
				else
				{
					card.GetComponent<UpgradeCostume>().equippedCheckMark.SetActive(false);
					card.GetComponent<UpgradeCostume>().equipButton.SetActive(true);
					card.GetComponent<UpgradeCostume>().equipButton.GetComponent<ShopButton>().currentCostume = costumeNumber;
					card.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Costume>().costumeStringNumber = "c" + costumeNumber;
					card.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Costume>().isDirty = true;
				}
				// Once a costume has been equipped, its exclamation mark is hidden. Otherwise the
				// mark is shown on every card except costume 1, whose mark keeps whatever state it
				// already had.
				if (SaveSystem.GetHasEquippedCostume(this.PlayerCharacterName(), costumeNumber))
				{
					card.GetComponent<UpgradeCostume>().exclamationMark.SetActive(false);
				}
				else if (costumeNumber != 1)
				{
					card.GetComponent<UpgradeCostume>().exclamationMark.SetActive(true);
				}
			}
			else
			{
				// A locked card draws its model with an opaque black tint and shows the unlock
				// cost. The unlockButton's visibility is not changed here, so the layout's choice
				// (shown only on card 2) stays in place.
				card.GetComponent<UpgradeCostume>().playerModelUpdated.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 1f));
				card.GetComponent<UpgradeCostume>().lockedGroup.SetActive(true);
				card.GetComponent<UpgradeCostume>().unlockedGroup.SetActive(false);
				card.GetComponent<UpgradeCostume>().lockedGroupText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetCostumeCostFor(this.PlayerCharacterName(), costumeNumber).ToString();
				card.GetComponent<UpgradeCostume>().lockedGroupText.GetComponent<tk2dTextMesh>().Commit();
				card.GetComponent<UpgradeCostume>().unlockButton.GetComponent<ShopButton>().currentCostume = costumeNumber;
				card.GetComponent<UpgradeCostume>().exclamationMark.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Destroys the previous cards, then builds one card for each costume from 1 to
	/// GetMaxCostumesForCharacter. Each card gets its own model clone that shows costume "c"+i
	/// instead of the saved costume, because usePrefsCostume is false.
	/// </summary>
	private void LayoutPlayerCostumeButtons(TextAsset textfile)
	{
		foreach (Transform oldCard in this.UpgradeCostumes)
		{
			if (oldCard != null)
			{
				UnityEngine.Object.Destroy(oldCard.gameObject);
			}
		}
		this.UpgradeCostumes.Clear();
		int maxCostumesForCharacter = SaveSystem.GetMaxCostumesForCharacter(this.PlayerCharacterName());
		int cardCount = 0;
		// The prototype is active during cloning so the clones start active. It is hidden again at
		// the end, so only the clones are visible.
		this.upgradeCostumePrototype.SetActive(true);
		for (int i = 1; i <= maxCostumesForCharacter; i++)
		{
			GameObject card = (GameObject)UnityEngine.Object.Instantiate(this.upgradeCostumePrototype.gameObject);
			this.UpgradeCostumes.Add(card.transform);
			card.transform.parent = this.scrollerContainer.transform;
			// Cards sit 100 units apart on x and keep the prototype's y and z, so card 3 lands at
			// x = 200.
			card.transform.localPosition = new Vector3(100f * (i - 1), this.upgradeCostumePrototype.transform.localPosition.y, this.upgradeCostumePrototype.transform.localPosition.z);
			card.GetComponent<UpgradeCostume>().costumeNumber = i;
			GameObject model = (GameObject)UnityEngine.Object.Instantiate(this.playerModel);
			model.transform.parent = card.GetComponent<UpgradeCostume>().playerModelUnlocked.transform.parent;
			model.transform.localPosition = card.GetComponent<UpgradeCostume>().playerModelUnlocked.transform.localPosition;
			card.GetComponent<UpgradeCostume>().playerModelUpdated = model;
			model.GetComponent<Costume>().usePrefsCostume = false;
			model.GetComponent<Costume>().costumeStringNumber = "c" + i;
			model.GetComponent<Costume>().isDirty = true;
			// A locked card's model moves into the locked slot. Costume 1 is never tinted black
			// even when locked, and only card 2 gets a visible unlock button.
			if (!SaveSystem.CheckCharacterCostumeUnlocked(this.PlayerCharacterName(), i))
			{
				model.transform.parent = card.GetComponent<UpgradeCostume>().playerModelLocked.transform.parent;
				model.transform.localPosition = card.GetComponent<UpgradeCostume>().playerModelLocked.transform.localPosition;
				if (i != 1) {
					model.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 1f));
				}
				card.GetComponent<UpgradeCostume>().playerModelLocked.SetActive(false);
				card.GetComponent<UpgradeCostume>().lockedGroup.SetActive(true);
				card.GetComponent<UpgradeCostume>().unlockedGroup.SetActive(false);
				card.GetComponent<UpgradeCostume>().lockedGroupText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetCostumeCostFor(this.PlayerCharacterName(), i).ToString();
				card.GetComponent<UpgradeCostume>().lockedGroupText.GetComponent<tk2dTextMesh>().Commit();
				card.GetComponent<UpgradeCostume>().unlockButton.GetComponent<ShopButton>().currentCostume = i;
				card.GetComponent<UpgradeCostume>().exclamationMark.SetActive(false);
				if (i == 2)
				{
					card.GetComponent<UpgradeCostume>().unlockButton.SetActive(true);
				}
				else
				{
					card.GetComponent<UpgradeCostume>().unlockButton.SetActive(false);
				}
			}
			else
			{
				model.GetComponent<Effects>().SetTintColor(new Color(0f, 0f, 0f, 0f));
				card.GetComponent<UpgradeCostume>().lockedGroup.SetActive(false);
				card.GetComponent<UpgradeCostume>().unlockedGroup.SetActive(true);
				card.GetComponent<UpgradeCostume>().playerModelUnlocked.SetActive(false);
				// The exclamation mark flags an unlocked costume that has never been equipped.
				// Costume 1 never gets one.
				if (!SaveSystem.GetHasEquippedCostume(this.PlayerCharacterName(), i) && i != 1)
				{
					card.GetComponent<UpgradeCostume>().exclamationMark.SetActive(true);
				}
				else
				{
					card.GetComponent<UpgradeCostume>().exclamationMark.SetActive(false);
				}
				if (SaveSystem.GetCostumeEquipped(this.PlayerCharacterName()) == i)
				{
					card.GetComponent<UpgradeCostume>().equippedCheckMark.SetActive(true);
					card.GetComponent<UpgradeCostume>().equipButton.SetActive(false);
				}
				else
				{
					card.GetComponent<UpgradeCostume>().equippedCheckMark.SetActive(false);
					card.GetComponent<UpgradeCostume>().equipButton.SetActive(true);
					card.GetComponent<UpgradeCostume>().equipButton.GetComponent<ShopButton>().currentCostume = i;
				}
			}
			cardCount++;
		}
		// Content length is pageWidth per card minus 2 per card. With pageWidth 100 and 4 cards,
		// that gives 400 - 8 = 392.
		this.scroller.GetComponent<tk2dUIScrollableArea>().ContentLength = this.scroller.GetComponent<Scroller>().pageWidth * cardCount - 2f * cardCount;
		this.scroller.GetComponent<Scroller>().maxPages = cardCount;
		// Pages are zero-based, so the pager opens on the equipped costume's page: costume 3 gives
		// page 2. A saved value of 0 is clamped to page 0.
		this.scroller.GetComponent<Scroller>().ScrollToPageInstant(Mathf.Max(0, SaveSystem.GetCostumeEquipped(this.PlayerCharacterName()) - 1));
		this.upgradeCostumePrototype.SetActive(false);
	}

	/// <summary>
	/// Rebuilds one row per upgrade level plus one extra row. Each row is shown in one of four
	/// ways, chosen by comparing its table level with the saved level: unlocked, current purchase,
	/// costume reward or plain locked.
	/// </summary>
	private void LayoutPlayerUpgradeButtons(TextAsset textfile)
	{
		int levelFor = SaveSystem.GetLevelFor(this.PlayerCharacterName());
		UpgradeButton prototype = this.upgradeButtonPrototype.GetComponent<UpgradeButton>();
		foreach (Transform oldRow in this.UpgradeButtons)
		{
			if (oldRow != null)
			{
				UnityEngine.Object.Destroy(oldRow.gameObject);
			}
		}
		this.UpgradeButtons.Clear();
		this.upgradeButtonPrototype.SetActive(true);
		int maxUpgradeLevelForCharacter = SaveSystem.GetMaxUpgradeLevelForCharacter(this.PlayerCharacterName());
		if (levelFor >= maxUpgradeLevelForCharacter)
		{
			// Runs on every layout pass while the saved level is at or above the maximum, not only
			// when that level is first reached.
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_yeeeaayuh);
		}
		float spacing = this.plyaerUpgradesSpacing;
		bool hideCostumeReward = false;
		for (int i = 1; i <= maxUpgradeLevelForCharacter + 1; i++)
		{
			GameObject row = (GameObject)UnityEngine.Object.Instantiate(prototype.gameObject);
			this.UpgradeButtons.Add(row.transform);
			int dataRow = i;
			// For the extra row, equipped costumes 2, 3 and 4 read data rows 6, 7 and 8. Costume 1
			// keeps row max+1 and sets hideCostumeReward, so a costume row then shows "???".
			if (i == maxUpgradeLevelForCharacter + 1)
			{
				int costumeEquipped = SaveSystem.GetCostumeEquipped(this.PlayerCharacterName());
				if (costumeEquipped == 2)
				{
					dataRow = 6;
				}
				if (costumeEquipped == 3)
				{
					dataRow = 7;
				}
				if (costumeEquipped == 4)
				{
					dataRow = 8;
				}
				if (costumeEquipped == 1)
				{
					hideCostumeReward = true;
				}
			}
			// The level comes from the "Upgrade_Level" cell of dataRow. int.Parse throws
			// FormatException if that cell is not an integer.
			int rowLevel = int.Parse(this.PlayerUpgradeTextFor(textfile, "Upgrade" + dataRow, "Upgrade_Level").ToLower());
			row.transform.parent = scrollerUpgradesContainer.transform;
			// Rows stack downward from the prototype. With spacing 24, row 3 sits at y = -48.
			row.transform.localPosition = new Vector3(prototype.transform.localPosition.x, -(spacing * (i - 1)), this.upgradeButtonPrototype.transform.localPosition.z);
			UpgradeButton button = row.GetComponent<UpgradeButton>();
			// The '#' in the localized "Level_Lvl" text is replaced by the row's level, so
			// rowLevel 4 inserts "4".
			string levelText = Language.Get("Level_Lvl").Replace("#", rowLevel.ToString());
			button.levelNumberText.GetComponent<tk2dTextMesh>().text = levelText;
			button.levelNumberText.GetComponent<tk2dTextMesh>().Commit();
			// rowLevel is the level read from the file, not the loop index. The three checks below
			// compare it with the saved level, and more than one can apply to the same row.
			if (rowLevel < levelFor + 1)
			{
				// Rows below the next level show their unlocked name. Names here come from the row
				// "Upgrade"+i while the level came from dataRow, so on the extra row these can be
				// different table rows.
				button.unlockedText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_UnlockedName"));
				button.unlockedText.GetComponent<tk2dTextMesh>().Commit();
				button.lockedGroupCurrent.SetActive(false);
				button.lockedGroup.SetActive(false);
				button.unlockedGroup.SetActive(true);
			}
			// The row for the next level counts as already unlocked when GetLevelUpgrade returns 1
			// for it or its level is 6; otherwise it becomes the buy row. For example, with saved
			// level 2 and rowLevel 3, both this block and the >= block below run, and the later
			// SetActive calls set the final groups.
			if (rowLevel == levelFor + 1)
			{
				if (SaveSystem.GetLevelUpgrade(this.PlayerCharacterName(), rowLevel) == 1 || rowLevel == 6)
				{
					button.unlockedText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_UnlockedName"));
					button.unlockedText.GetComponent<tk2dTextMesh>().Commit();
					button.lockedGroupCurrent.SetActive(false);
					button.lockedGroup.SetActive(false);
					button.unlockedGroup.SetActive(true);
				}
				else
				{
					button.lockedCurrentText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_LockedCurrentText"));
					button.lockedCurrentText.GetComponent<tk2dTextMesh>().Commit();
					button.lockedGroupCurrent.SetActive(true);
					button.lockedGroupCurrentIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_characterbox_lockicon");
					button.lockedGroup.SetActive(false);
					button.unlockedGroup.SetActive(false);
					// The cost is looked up one level down, so buying level 3 shows
					// GetUpgradeCostFor(name, 2).
					button.lockedCurrentCostText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetUpgradeCostFor(this.PlayerCharacterName(), rowLevel - 1).ToString();
					button.lockedCurrentCostText.GetComponent<tk2dTextMesh>().Commit();
					// The buy button's target level is read again from the table row named
					// "Upgrade"+rowLevel rather than from the current row.
					button.lockedGroupCurrentButton.GetComponent<ShopButton>().upgradeLevel = int.Parse(this.PlayerUpgradeTextFor(textfile, "Upgrade" + rowLevel, "Upgrade_Level").ToLower());
					if (button.lockedGroupCurrentButton.GetComponent<ShopButton>().buttonBrackets != null)
					{
						// Replaces entry 3 of the controller selection list with this buy button's
						// brackets, then refilters the list. The list must hold at least four
						// entries, or RemoveAt throws.
						this.GetComponent<GameControllerSelection>().selections.RemoveAt(3);
						this.GetComponent<GameControllerSelection>().selections.Insert(3, button.lockedGroupCurrentButton.GetComponent<ShopButton>().buttonBrackets);
						this.GetComponent<GameControllerSelection>().FilterSelections();
					}
				}
			}
			if (rowLevel >= levelFor + 1)
			{
				// A character that is unlocked but at level 0 gets its first upgrade as the buy
				// row. Mathf.Max keeps the cost index at 0 when rowLevel is 1.
				if (levelFor == 0 && rowLevel == 1 && SaveSystem.CheckCharacterUnlocked(this.PlayerCharacterName()))
				{
					button.lockedCurrentText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_LockedCurrentText"));
					button.lockedCurrentText.GetComponent<tk2dTextMesh>().Commit();
					button.lockedGroupCurrent.SetActive(true);
					button.lockedGroup.SetActive(false);
					button.unlockedGroup.SetActive(false);
					button.lockedCurrentCostText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetUpgradeCostFor(this.PlayerCharacterName(), Mathf.Max(0, rowLevel - 1)).ToString();
					button.lockedCurrentCostText.GetComponent<tk2dTextMesh>().Commit();
					button.lockedGroupCurrentButton.GetComponent<ShopButton>().upgradeLevel = int.Parse(this.PlayerUpgradeTextFor(textfile, "Upgrade" + rowLevel, "Upgrade_Level").ToLower());
				}
				else
				{
					// A costume reward row is detected when the "Upgrade_Costume" cell of dataRow
					// contains "true" in any letter case.
					string costumeCell = this.PlayerUpgradeTextFor(textfile, "Upgrade" + dataRow, "Upgrade_Costume").ToLower();
					if (costumeCell.Contains("true"))
					{
						button.lockedGroupIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_upgrades_shirticon");
						button.lockedGroupIconSprite.GetComponent<tk2dSprite>().scale = new Vector3(1f, 1f, 1f);
						button.lockedGroupCurrent.SetActive(false);
						button.lockedGroup.SetActive(true);
						button.unlockedGroup.SetActive(false);
						// When the flag is clear, the costume row is shown in the unlocked group
						// instead, with its reward name from dataRow and a shirt icon at 0.7
						// scale.
						if (hideCostumeReward)
						{
							button.lockedText.GetComponent<tk2dTextMesh>().text = "???";
							button.lockedText.GetComponent<tk2dTextMesh>().Commit();
							button.lockedGroupCurrent.SetActive(false);
							button.lockedGroup.SetActive(true);
							button.unlockedGroup.SetActive(false);
						}
						else
						{
							button.lockedGroupCurrent.SetActive(false);
							button.lockedGroup.SetActive(false);
							button.unlockedGroup.SetActive(true);
							button.unlockedText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + dataRow, "Upgrade_UnlockedName"));
							button.unlockedText.GetComponent<tk2dTextMesh>().Commit();
							button.unlockedGroupIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_upgrades_shirticon");
							button.unlockedGroupIconSprite.GetComponent<tk2dSprite>().scale = new Vector3(0.7f, 0.7f, 1f);
						}
					}
					else if (levelFor + 1 == rowLevel && SaveSystem.CheckCharacterUnlocked(this.PlayerCharacterName()))
					{
						button.lockedText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + dataRow, "Upgrade_LockedCurrentText"));
						button.lockedText.GetComponent<tk2dTextMesh>().Commit();
						button.lockedGroupCurrent.SetActive(false);
						button.lockedGroup.SetActive(true);
						button.unlockedGroup.SetActive(false);
						button.lockedGroupIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_characterbox_lockicon");
						button.lockedGroupIconSprite.GetComponent<tk2dSprite>().scale = new Vector3(0.44f, 0.44f, 1f);
						button.lockedCurrentText.GetComponent<tk2dTextMesh>().text = Language.Get(this.PlayerUpgradeTextFor(textfile, "Upgrade" + i, "Upgrade_LockedCurrentText"));
						button.lockedCurrentText.GetComponent<tk2dTextMesh>().Commit();
						button.lockedGroupCurrent.SetActive(true);
						button.lockedGroup.SetActive(false);
						button.unlockedGroup.SetActive(false);
						button.lockedCurrentCostText.GetComponent<tk2dTextMesh>().text = SaveSystem.GetUpgradeCostFor(this.PlayerCharacterName(), Mathf.Max(0, rowLevel - 1)).ToString();
						button.lockedCurrentCostText.GetComponent<tk2dTextMesh>().Commit();
						button.lockedGroupCurrentButton.GetComponent<ShopButton>().upgradeLevel = int.Parse(this.PlayerUpgradeTextFor(textfile, "Upgrade" + rowLevel, "Upgrade_Level").ToLower());
					}
					else
					{
						// Any other future row shows its locked name in lowercase with a lock icon
						// at 0.44 scale. This name is not passed through Language.Get.
						button.lockedText.GetComponent<tk2dTextMesh>().text = this.PlayerUpgradeTextFor(textfile, "Upgrade" + dataRow, "Upgrade_LockedName").ToLower();
						button.lockedText.GetComponent<tk2dTextMesh>().Commit();
						button.lockedGroupCurrent.SetActive(false);
						button.lockedGroup.SetActive(true);
						button.unlockedGroup.SetActive(false);
						button.lockedGroupIconSprite.GetComponent<tk2dSprite>().SetSprite("menus_characterbox_lockicon");
						button.lockedGroupIconSprite.GetComponent<tk2dSprite>().scale = new Vector3(0.44f, 0.44f, 1f);
					}
				}
			}
		}
		// Scroll length is the spacing times the maximum level, for example 24 × 5 = 120.
		this.scrollerUpgrades.GetComponent<tk2dUIScrollableArea>().ContentLength = spacing * maxUpgradeLevelForCharacter;
		this.upgradeButtonPrototype.SetActive(false);
	}

	private void Update()
	{
		// isDirty is static and is cleared before the refresh. A single request is therefore
		// consumed by whichever instance's Update runs first.
		if (this.previousType != this.playerType || PlayerUpgrade.isDirty)
		{
			PlayerUpgrade.isDirty = false;
			this.UpdateLabels();
			this.previousType = this.playerType;
		}
	}

	public void ShowCharacterUpgradeText()
	{
		// Rewind before Play restarts the animation from its beginning, even if it is still
		// running.
		this.playerLevelUpText.SetActive(true);
		this.playerLevelUpText.GetComponent<Animation>().Rewind();
		this.playerLevelUpText.GetComponent<Animation>().Play();
	}

	/// <summary>
	/// Upgrade rows are rebuilt on every call, but only when the character has a data table.
	/// Costume cards are rebuilt on the first call or when forceRelayout is set; otherwise they are
	/// refreshed in place.
	/// </summary>
	private void DoLayoutForCharacter(string characterName)
	{
		if (this.textFileForCharacterName(characterName) != null)
		{
			this.LayoutPlayerUpgradeButtons(this.textFileForCharacterName(characterName));
		}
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

	/// <summary>
	/// Maps a character name to its data table, matching names exactly and case-sensitively.
	/// Unknown names return null, which makes DoLayoutForCharacter skip the upgrade rows.
	/// </summary>
	private TextAsset textFileForCharacterName(string characterName)
	{
		switch (characterName)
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
		return null;
	}

	/// <summary>
	/// Holds the row clones owned by this component. Each upgrade layout destroys them and clears
	/// the list before cloning again.
	/// </summary>
	public List<Transform> UpgradeButtons = new List<Transform>();

	/// <summary>
	/// Holds the costume card clones owned by this component. They are destroyed and cleared only
	/// on a full costume layout.
	/// </summary>
	public List<Transform> UpgradeCostumes = new List<Transform>();

	/// <summary>
	/// A request flag shared by all instances, checked and cleared in Update.
	/// </summary>
	public static bool isDirty = false;

	private int maxColumns = 13;

	/// <summary>
	/// Vertical distance between upgrade rows, also used as the per-row unit for the scroll length.
	/// </summary>
	public float plyaerUpgradesSpacing = 24f;
}
