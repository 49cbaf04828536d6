/*
 * Plays the shop screens of chapter 1's level 2 by simulated taps and checks what SaveSystem holds
 * afterwards: portal-meter prizes, coin unlocks, Rigby's upgrade rows, costumes, power-up packs,
 * and progress that outlives a restart until Reset Data clears it. ShopSceneTest loads the scene
 * and supplies the tap and text helpers. Some purchases are tried one coin short first and then at
 * the exact price, so the balance ends at a known amount.
 */
using UnityEngine;
using Xunit;

/// <summary>Chapter 1 at a level after the menu, as the game loads them, and taps and texts on the shop screens of
/// Scenes (GameParts).</summary>
public abstract class ShopSceneTest : EngineTest
{
	/// <summary>
	/// Sets the chapter and level statics, loads the menu for one frame and then the chapter scene
	/// for two, and returns the Game singleton that scene has set up.
	/// </summary>
	protected static Game Chapter (int level)
	{
		Scenes.Register ();
		ScoreSystem.CurrentChapter = 1;
		ScoreSystem.CurrentLevel = level;
		Application.LoadLevel ("menu");
		Frames (1);
		Application.LoadLevel (Scenes.ChapterScene);
		Frames (2);
		return Game.game;
	}

	protected static MessageBox Box { get { return Game.game.shopMessageBox.GetComponent<MessageBox> (); } }

	protected static void Tap (GameObject go) { go.GetComponent<tk2dUIItem> ().SimulateClick (); }

	protected static string TextOf (GameObject go) { return go.GetComponent<tk2dTextMesh> ().text; }
}

public class ShopTests : ShopSceneTest
{
	/// <summary>Opens the upgrade shop and taps the centred character card (Mordecai): its page opens.</summary>
	static PlayerUpgrade OpenMordecai (Game game)
	{
		game.shopUpgrades.SetActive (true);
		Frames (1);
		// The Mordecai card is tapped by its object name; its page must be active before its
		// PlayerUpgrade is read one frame later.
		Tap (GameObject.Find ("Mordecai"));
		Assert.True (game.shopPlayerUpgrades.activeSelf);
		Frames (1);
		return game.shopPlayerUpgrades.GetComponent<PlayerUpgrade> ();
	}

	/// <summary>Mordecai's page, then the page's next button: Rigby's page.</summary>
	static PlayerUpgrade OpenRigby (Game game)
	{
		PlayerUpgrade page = OpenMordecai (game);
		Tap (page.ArrowRightButton);
		Assert.Equal ("Rigby", ShopButton.CurrentCharacterName);
		return page;
	}

	[Fact]
	public void PortalMeterAwardsTheNextCharacterThenBoxesOnceAllAreIn ()
	{
		Game game = Chapter (2);
		// With 12 portals closed, the meter's current prize is a character and Pops is still
		// locked; the prize is only paid out in FinishUpgradeShopIntro.
		game.portalsClosed = 12;
		game.shopUpgrades.SetActive (true);
		GUIScreen shop = game.shopUpgrades.GetComponent<GUIScreen> ();
		Assert.Equal ("character", SaveSystem.GetTotalPortalsClosedCurrentPrizeName ());
		Assert.False (SaveSystem.CheckCharacterUnlocked ("Pops"));

		Assert.True (game.shopUpgrades.GetComponent<Animation> ().IsPlaying (Scenes.UpgradeShopIntro));   // its end pays
		shop.FinishUpgradeShopIntro ();
		Assert.True (SaveSystem.CheckCharacterUnlocked ("Pops"));
		// Once Pops is paid, the text reads 40 more portals toward the next prize.
		Assert.Equal ("40 more portals", TextOf (shop.upgradeShopMorePortalsText));

		// Unlocking the other five characters by hand and re-enabling the shop screen turns the
		// prize into a pops box that needs 100 portals.
		foreach (string c in new [] { "Margaret", "Eileen", "BabyDucks", "Thomas", "Skips" }) SaveSystem.UnlockCharacter (c);
		game.shopUpgrades.SetActive (false);
		game.shopUpgrades.SetActive (true);
		Assert.Equal ("pops box", SaveSystem.GetTotalPortalsClosedCurrentPrizeName ());
		Assert.Equal ("100 more portals", TextOf (shop.upgradeShopMorePortalsText));
		// 99 of the 100 portals pay nothing; the 100th gives exactly one box.
		SaveSystem.AddToTotalPortalsClosedForCurrentPrize (99);
		shop.FinishUpgradeShopIntro ();
		Assert.Equal (0, SaveSystem.TotalPopsBox ());
		SaveSystem.AddToTotalPortalsClosedForCurrentPrize (1);
		shop.FinishUpgradeShopIntro ();
		Assert.Equal (1, SaveSystem.TotalPopsBox ());
	}

	[Fact]
	public void RosterUnlocksACoinCharacterForItsPriceAndBrowsesUnlockedOnes ()
	{
		Game game = Chapter (2);
		game.shopUpgrades.SetActive (true);
		Frames (1);
		ShopButton unlock = GameObject.Find ("MuscleMan/UnlockGroup/Unlock").GetComponent<ShopButton> ();
		// Rigby's and Pops's cards have no UnlockGroup child, unlike MuscleMan's priced card.
		Assert.Null (GameObject.Find ("Rigby/UnlockGroup"));
		Assert.Null (GameObject.Find ("Pops/UnlockGroup"));
		Assert.Equal ("1500", TextOf (unlock.priceText));
		// One coin short of 1500, the tap unlocks nothing and opens Not Enough Coins, showing the
		// price and a get-more-coins button.
		SaveSystem.AddToTotalLooseChange (1499);
		Tap (unlock.gameObject);
		Assert.False (SaveSystem.CheckCharacterUnlocked ("MuscleMan"));
		Assert.True (game.shopMessageBox.activeSelf);
		Assert.Equal ("Not Enough Coins", TextOf (Box.title));
		Assert.Equal ("1500", TextOf (Box.cost));
		Assert.True (Box.ButtonGetMoreCoins.activeSelf);

		SaveSystem.AddToTotalLooseChange (1);
		// At exactly 1500 coins, two taps leave MuscleMan unlocked and 0 coins, so the price is
		// taken only once, and the card's unlock group is hidden.
		Tap (unlock.gameObject);
		Tap (unlock.gameObject);
		Assert.True (SaveSystem.CheckCharacterUnlocked ("MuscleMan"));
		Assert.Equal (0, SaveSystem.TotalLooseChange ());
		Assert.False (unlock.transform.parent.gameObject.activeSelf);

		// select: the centred card opens its page; browse: Rigby, MuscleMan past the locked ones, then back to Mordecai,
		// back from Mordecai to the last unlocked; close: back to the roster
		PlayerUpgrade page = OpenMordecai (game);
		Assert.Equal ("mordecai", TextOf (page.playerNameLabel));
		Tap (page.ArrowRightButton);
		Assert.Equal ("Rigby", ShopButton.CurrentCharacterName);
		Tap (page.ArrowRightButton);
		Assert.Equal ("MuscleMan", ShopButton.CurrentCharacterName);
		Assert.Equal ("muscle man", TextOf (page.playerNameLabel));
		Tap (page.ArrowRightButton);
		// From the last unlocked character, the right arrow wraps to Mordecai and the left arrow
		// wraps back.
		Assert.Equal ("Mordecai", ShopButton.CurrentCharacterName);
		Tap (page.ArrowLeftButton);
		Assert.Equal ("MuscleMan", ShopButton.CurrentCharacterName);
		Tap (GameObject.Find ("ClosePlayerUpgrades"));
		Assert.False (game.shopPlayerUpgrades.activeSelf);
		Assert.True (game.shopPlayerScroller.activeSelf);
	}

	[Fact]
	public void RigbysPageLaysOutHisTableAndBuyingHisNextLevelTakesItsCost ()
	{
		Game game = Chapter (2);
		PlayerUpgrade page = OpenRigby (game);
		// Rigby's page has six rows: row 1 offers level 1 for 100, the later rows show their
		// locked text, and the sixth shows ???.
		Assert.Equal (6, page.UpgradeButtons.Count);
		UpgradeButton row1 = page.UpgradeButtons [0].GetComponent<UpgradeButton> ();
		UpgradeButton row2 = page.UpgradeButtons [1].GetComponent<UpgradeButton> ();
		Assert.Equal ("Lvl 1", TextOf (row1.levelNumberText));
		Assert.True (row1.lockedGroupCurrent.activeSelf);
		Assert.Equal (Language.Get ("Upgrade_Rigby_1_Buy"), TextOf (row1.lockedCurrentText));
		Assert.Equal ("100", TextOf (row1.lockedCurrentCostText));
		Assert.Equal ("critical hits 10%", TextOf (row2.lockedText));
		Assert.Equal ("power shot", TextOf (page.UpgradeButtons [4].GetComponent<UpgradeButton> ().lockedText));
		Assert.Equal ("???", TextOf (page.UpgradeButtons [5].GetComponent<UpgradeButton> ().lockedText));

		// With 99 coins the purchase is refused with a message; the 100th coin buys level 1 for
		// Rigby only, and Mordecai stays at 0.
		SaveSystem.AddToTotalLooseChange (99);
		Tap (row1.lockedGroupCurrentButton);
		Assert.Equal (0, SaveSystem.GetLevelFor ("Rigby"));
		Assert.True (game.shopMessageBox.activeSelf);

		SaveSystem.AddToTotalLooseChange (1);
		Tap (row1.lockedGroupCurrentButton);
		Assert.Equal (1, SaveSystem.GetLevelFor ("Rigby"));
		Assert.Equal (0, SaveSystem.GetLevelFor ("Mordecai"));
		Assert.Equal (0, SaveSystem.TotalLooseChange ());
		// After two frames the rows are read from the list again: row 1 now shows its unlocked
		// text, and row 2 becomes the current purchase at 250 for upgrade level 2.
		Frames (2);
		row1 = page.UpgradeButtons [0].GetComponent<UpgradeButton> ();
		row2 = page.UpgradeButtons [1].GetComponent<UpgradeButton> ();
		Assert.True (row1.unlockedGroup.activeSelf);
		Assert.Equal ("Critical Hits 5%", TextOf (row1.unlockedText));
		Assert.True (row2.lockedGroupCurrent.activeSelf);
		Assert.Equal ("250", TextOf (row2.lockedCurrentCostText));
		Assert.Equal (2, row2.lockedGroupCurrentButton.GetComponent<ShopButton> ().upgradeLevel);
	}

	[Fact]
	public void CostumeUnlocksForCoinsAndTheEquippedOneIsSavedAndShownOnTheCharactersCard ()
	{
		Game game = Chapter (2);
		PlayerUpgrade page = OpenRigby (game);
		Assert.Equal (4, page.UpgradeCostumes.Count);
		// Card index 1 is costume number 2; costumes are counted from 1, and Mordecai reads 1
		// without ever being equipped.
		UpgradeCostume card = page.UpgradeCostumes [1].GetComponent<UpgradeCostume> ();
		Assert.True (card.lockedGroup.activeSelf);
		Assert.Equal ("2000", TextOf (card.lockedGroupText));

		// 2500 coins less the 2000 price leaves 500; a second tap on the now-unlocked card takes
		// nothing more.
		SaveSystem.AddToTotalLooseChange (2500);
		Tap (card.unlockButton);
		Assert.True (SaveSystem.CheckCharacterCostumeUnlocked ("Rigby", 2));
		Assert.Equal (500, SaveSystem.TotalLooseChange ());
		Tap (card.unlockButton);
		Assert.Equal (500, SaveSystem.TotalLooseChange ());
		Frames (2);
		Assert.True (card.unlockedGroup.activeSelf);
		Assert.True (card.equipButton.activeSelf);

		// Equipping saves 2 for Rigby only, and closing the page shows it on his roster card as
		// texture model_c2_2x while Mordecai keeps model_c1_2x; a restart reads both the equip and
		// the unlock back.
		Tap (card.equipButton);
		Frames (2);
		Assert.True (card.equippedCheckMark.activeSelf);
		Assert.Equal (2, SaveSystem.GetCostumeEquipped ("Rigby"));
		Assert.Equal (1, SaveSystem.GetCostumeEquipped ("Mordecai"));
		Tap (GameObject.Find ("ClosePlayerUpgrades"));
		Frames (1);
		Assert.Equal ("model_c2_2x", GameObject.Find ("Rigby/Group/PlayerModel").GetComponent<Renderer> ().material.mainTexture.name);
		Assert.Equal ("model_c1_2x", GameObject.Find ("Mordecai/Group/PlayerModel").GetComponent<Renderer> ().material.mainTexture.name);
		Restart ();
		Assert.Equal (2, SaveSystem.GetCostumeEquipped ("Rigby"));
		Assert.True (SaveSystem.CheckCharacterCostumeUnlocked ("Rigby", 2));
	}

	[Fact]
	public void PowerUpPackIsBoughtOnConfirmOnly ()
	{
		Game game = Chapter (2);
		Tap (GameObject.Find ("OpenPowerUpShop"));
		Assert.True (game.shop.activeSelf);
		// Keyboard counts below are compared to this starting count, whatever it is.
		int keyboards = SaveSystem.GetCountForPowerUp ("Keyboard");
		SaveSystem.AddToTotalLooseChange (300);
		GameObject pack = GameObject.Find ("Keyboard3x");
		Assert.Equal ("250", TextOf (pack.GetComponent<ShopButton> ().priceText));

		// Keyboard3x costs 250: Cancel leaves the count alone, Confirm adds 3 and leaves 300 − 250
		// = 50 coins, and a third tap with 50 coins opens Not Enough Coins.
		Tap (pack);
		Assert.True (Box.ButtonConfirmRight.activeSelf);
		Assert.Equal ("Buy 3 keyboards?", TextOf (Box.text));
		Tap (Box.ButtonCancel);
		Assert.False (game.shopMessageBox.activeSelf);
		Assert.Equal (keyboards, SaveSystem.GetCountForPowerUp ("Keyboard"));

		Tap (pack);
		Tap (Box.ButtonConfirmRight);
		Assert.False (game.shopMessageBox.activeSelf);
		Assert.Equal (keyboards + 3, SaveSystem.GetCountForPowerUp ("Keyboard"));
		Assert.Equal (50, SaveSystem.TotalLooseChange ());

		Tap (pack);
		Assert.Equal ("Not Enough Coins", TextOf (Box.title));
		Assert.Equal (keyboards + 3, SaveSystem.GetCountForPowerUp ("Keyboard"));

		Tap (Box.ButtonCancel);
		// Closing the power-up shop must also leave the game unpaused.
		Tap (GameObject.Find ("ClosePowerUpShop"));
		Assert.False (game.shop.activeSelf);
		Assert.False (Game.isPaused ());
	}

	[Fact]
	public void ProgressCoinsAndUnlocksSurviveARestartAndResetClearsThem ()
	{
		Game game = Chapter (2);
		// Seven portals and two pickup coins before the win are read back after a restart from the
		// menu: 7 under level 2's score key, 2 coins, and level 3 unlocked.
		game.portalsClosed = 7;
		game.addPickupCoin ();
		game.addPickupCoin ();
		SaveSystem.UnlockCharacter ("Pops");
		Game.GameWon ();
		Frames (2);

		Restart ();
		Scenes.Register ();
		Application.LoadLevel ("menu");
		Frames (2);
		Assert.True (ScoreSystem.CheckUnlocked (1, 3));
		Assert.Equal (7, PlayerPrefs.GetInt (ScoreSystem.GetChapterLevelScoreString (1, 2)));
		Assert.Equal (2, SaveSystem.TotalLooseChange ());
		Assert.True (SaveSystem.CheckCharacterUnlocked ("Pops"));

		Game.game.settingsScreen.SetActive (true);
		Frames (1);
		Tap (GameObject.Find ("ResetData"));
		Assert.Equal ("Reset Data", TextOf (Box.title));
		// Confirming Reset Data and then restarting zeroes those same values and locks Pops again.
		Tap (Box.ButtonConfirmRight);
		Frames (1);
		Restart ();
		Assert.False (ScoreSystem.CheckUnlocked (1, 3));
		Assert.Equal (0, PlayerPrefs.GetInt (ScoreSystem.GetChapterLevelScoreString (1, 2)));
		Assert.Equal (0, SaveSystem.TotalLooseChange ());
		Assert.False (SaveSystem.CheckCharacterUnlocked ("Pops"));
	}
}
