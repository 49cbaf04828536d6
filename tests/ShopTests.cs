using UnityEngine;
using Xunit;

/// <summary>
/// The shop screens on top of the example's scenes, with the objects and inspector values the scripts read:
/// the upgrade shop "UpgradeShop" (GUIScreen, buttons "Next", "Retry", "Menu", "Skip"), the character scroller,
/// the character page (PlayerUpgrade with one upgrade row and one costume card as prototypes, Mordecai's table),
/// the power-up shop "PowerUpShop", the surprise box screen, the message box and the settings screen.
/// </summary>
static class ShopScene
{
	public static void Register ()
	{
		Scenes.Register ();
		Engine.RegisterScene ("menu", delegate { Scenes.Menu (); Extras (); });
		Engine.RegisterScene (Scenes.ChapterScene, delegate { Scenes.Chapter (); Extras (); });
	}

	public static GameObject Text (string name, GameObject parent)
	{
		GameObject go = Scenes.Obj (name, parent);
		go.AddComponent<tk2dTextMesh> ();
		return go;
	}

	static GameObject Sprite (string name, GameObject parent)
	{
		GameObject go = Scenes.Obj (name, parent);
		go.AddComponent<tk2dSprite> ();
		return go;
	}

	public static ShopButton Button (string name, ShopButton.Type type, GameObject parent)
	{
		GameObject go = Sprite (name, parent);
		go.AddComponent<tk2dUIItem> ();
		ShopButton b = go.AddComponent<ShopButton> ();
		b.type = type;
		b.priceText = Text ("Price", go);
		b.costumeSpriteHead = Sprite ("Head", go);
		return b;
	}

	static GUIScreen Screen (GUIScreen s)
	{
		s.gameObject.AddComponent<GameControllerSelection> ();
		Scenes.Fill (s);
		s.gameObject.SetActive (false);
		return s;
	}

	static void Extras ()
	{
		Game game = GameObject.Find ("Game").GetComponent<Game> ();
		if (game.GetComponent<AudioSource> () == null) game.gameObject.AddComponent<AudioSource> ();
		GameObject gui = Scenes.Obj ("ShopGUI");
		GameObject banner = Scenes.Obj ("AchievementBanner");
		banner.AddComponent<AchievementBanner> ();
		game.achievementBanner = Engine.Prefab (banner);

		MessageBox box = game.shopMessageBox.AddComponent<MessageBox> ();
		box.ButtonConfirmRight = Button ("Confirm", ShopButton.Type.Confirm, box.gameObject).gameObject;
		box.ButtonCancel = Button ("Cancel", ShopButton.Type.Cancel, box.gameObject).gameObject;
		box.title = Text ("Title", box.gameObject);
		box.text = Text ("Text", box.gameObject);
		box.cost = Text ("Cost", box.gameObject);
		Scenes.Fill (box);
		game.shopMessageBox.SetActive (false);

		// the character scroller (no cards: browsing reads the names)
		game.shopPlayerScroller = Scenes.Obj ("CharacterScroller", gui);
		GameObject cards = Scenes.Obj ("Content", game.shopPlayerScroller);
		game.shopPlayerScroller.AddComponent<tk2dUIScrollableArea> ().contentContainer = cards;
		game.shopPlayerScroller.AddComponent<Scroller> ();
		foreach (string name in new [] { "Mordecai", "Rigby", "Pops" }) {
			ShopButton card = Button (name, ShopButton.Type.UpgradeCharacter, cards);
			card.scrollerIndex = ScoreSystem.IndexForCharacter (name);
			card.exclamationMark = Scenes.Obj ("New", card.gameObject);
			GameObject group = Scenes.Obj ("Group", card.gameObject);
			GameObject model = Scenes.Obj ("PlayerModel", group);
			model.AddComponent<Costume> ();
			model.AddComponent<Effects> ();
			Text ("Level", group);
		}
		game.shopPlayerScroller.SetActive (false);

		GUIScreen shop = Scenes.Add<GUIScreen> ("UpgradeShop", gui);
		shop.upgradeShop = true;
		shop.CharacterScroller = game.shopPlayerScroller;
		shop.ButtonNext = Button ("Next", ShopButton.Type.Next, shop.gameObject).gameObject;
		shop.ButtonRetry = Button ("Retry", ShopButton.Type.Retry, shop.gameObject).gameObject;
		shop.ButtonMenu = Button ("Menu", ShopButton.Type.MainMenu, shop.gameObject).gameObject;
		shop.ButtonSkip = Button ("Skip", ShopButton.Type.Skip, shop.gameObject).gameObject;
		shop.upgradeShopMorePortalsText = Text ("MorePortals", shop.gameObject);
		shop.upgradeShopUntilNextText = Text ("UntilNext", shop.gameObject);
		shop.upgradeShopNextPrize = Sprite ("NextPrize", shop.gameObject);
		game.shopUpgrades = Screen (shop).gameObject;

		game.shopPlayerUpgrades = Upgrades (gui).gameObject;

		game.shop = Scenes.Obj ("PowerUpShop", gui);
		Button ("Keyboard3x", ShopButton.Type.PurchasePowerUpKeyboard3x, game.shop);
		game.shop.SetActive (false);
		Button ("OpenPowerUpShop", ShopButton.Type.OpenPowerUpShop, gui);
		if (game.gameOverScreen != null) game.gameOverScreen.AddComponent<GameControllerSelection> ();
		if (game.resultsScreen != null) {
			GUIScreen results = game.resultsScreen.GetComponent<GUIScreen> ();
			results.animationObject.AddComponent<Animation> ();
			foreach (GameObject g in new [] { results.StarGold1, results.StarGold2, results.StarGold3, results.resultsScreenStarReward1, results.resultsScreenStarReward2, results.resultsScreenStarReward3 })
				g.SetActive (false);
		}

		game.popsBoxScreen = PopsBox (gui).gameObject;

		GUIScreen settings = Scenes.Add<GUIScreen> ("SettingsScreen", gui);
		Scenes.Obj ("ResetData", settings.gameObject).AddComponent<tk2dUIItem> ().gameObject.AddComponent<SettingsButton> ().type = SettingsButton.Type.ResetData;
		game.settingsScreen = Screen (settings).gameObject;
	}

	static PlayerUpgrade Upgrades (GameObject parent)
	{
		GameObject go = Scenes.Obj ("PlayerUpgrades", parent);
		go.AddComponent<GameControllerSelection> ();
		PlayerUpgrade pu = go.AddComponent<PlayerUpgrade> ();
		pu.playerNameLabel = Text ("Name", go);
		pu.playerLevelSprite = Sprite ("LevelBar", go);
		pu.playerBGSprite2 = Sprite ("Background", go);
		pu.playerLevelUpText = Scenes.Obj ("LevelUp", go);
		pu.playerLevelUpText.AddComponent<Animation> ();
		GameObject model = Scenes.Obj ("Model");
		model.AddComponent<Costume> ();
		model.AddComponent<Effects> ();
		pu.playerModel = Engine.Prefab (model);
		pu.dataTextFile_Mordecai = (TextAsset)Resources.Load ("Upgrades/Mordecai");

		pu.scroller = Scenes.Obj ("CostumeScroller", go);
		pu.scrollerContainer = Scenes.Obj ("Content", pu.scroller);
		pu.scroller.AddComponent<tk2dUIScrollableArea> ().contentContainer = pu.scrollerContainer;
		pu.scroller.AddComponent<Scroller> ();
		pu.scrollerUpgrades = Scenes.Obj ("UpgradeScroller", go);
		pu.scrollerUpgradesContainer = Scenes.Obj ("Content", pu.scrollerUpgrades);
		pu.scrollerUpgrades.AddComponent<tk2dUIScrollableArea> ().contentContainer = pu.scrollerUpgradesContainer;

		UpgradeButton row = Scenes.Add<UpgradeButton> ("UpgradeRow", pu.scrollerUpgradesContainer);
		row.levelNumberText = Text ("Level", row.gameObject);
		row.unlockedGroup = Scenes.Obj ("Unlocked", row.gameObject);
		row.unlockedText = Text ("Text", row.unlockedGroup);
		row.unlockedGroupIconSprite = Sprite ("Icon", row.unlockedGroup);
		row.lockedGroup = Scenes.Obj ("Locked", row.gameObject);
		row.lockedText = Text ("Text", row.lockedGroup);
		row.lockedGroupIconSprite = Sprite ("Icon", row.lockedGroup);
		row.lockedGroupCurrent = Scenes.Obj ("Current", row.gameObject);
		row.lockedCurrentText = Text ("Text", row.lockedGroupCurrent);
		row.lockedCurrentCostText = Text ("Cost", row.lockedGroupCurrent);
		row.lockedGroupCurrentIconSprite = Sprite ("Icon", row.lockedGroupCurrent);
		row.lockedGroupCurrentButton = Button ("UnlockButton", ShopButton.Type.Upgrade1, row.lockedGroupCurrent).gameObject;
		pu.upgradeButtonPrototype = row.gameObject;

		UpgradeCostume card = Scenes.Add<UpgradeCostume> ("CostumeCard", pu.scrollerContainer);
		card.playerModelLocked = Scenes.Obj ("LockedModel", card.gameObject);
		card.playerModelUnlocked = Scenes.Obj ("UnlockedModel", card.gameObject);
		card.lockedGroup = Scenes.Obj ("Locked", card.gameObject);
		card.lockedGroupText = Text ("Cost", card.lockedGroup);
		card.unlockButton = Button ("Unlock", ShopButton.Type.UnlockCostume, card.lockedGroup).gameObject;
		card.unlockedGroup = Scenes.Obj ("Unlocked", card.gameObject);
		ShopButton equip = Button ("Equip", ShopButton.Type.EquipCostume, card.unlockedGroup);
		equip.scroller = pu.scroller.GetComponent<tk2dUIScrollableArea> ();
		card.equipButton = equip.gameObject;
		card.equippedCheckMark = Scenes.Obj ("Check", card.unlockedGroup);
		card.exclamationMark = Scenes.Obj ("New", card.gameObject);
		pu.upgradeCostumePrototype = card.gameObject;
		go.SetActive (false);
		return pu;
	}

	static PopsBoxScreen PopsBox (GameObject parent)
	{
		PopsBoxScreen p = Scenes.Add<PopsBoxScreen> ("PopsBoxScreen", parent);
		p.gameObject.AddComponent<Animation> ();
		p.popsboxLargeButton = Button ("PopsBoxLarge", ShopButton.Type.PopsBoxOpen, p.gameObject).gameObject;
		p.popsboxLargeButton.AddComponent<BoxCollider> ();
		p.nextButton = Button ("MoveOn", ShopButton.Type.None, p.gameObject).gameObject;
		p.popsboxButton = Button ("BuyBox", ShopButton.Type.PopsBoxPurchase, p.gameObject).gameObject;
		p.nextPopsBoxButton = Button ("NextBox", ShopButton.Type.NextPopsBox, p.gameObject).gameObject;
		foreach (string t in new [] { "popsboxCount", "coinsCount", "nextPopsBoxButtonText", "coinRewardText" })
			typeof (PopsBoxScreen).GetField (t).SetValue (p, Text (t, p.gameObject));
		p.costumeHead = Sprite ("CostumeHead", p.gameObject);
		foreach (string r in new [] { "PopsBoxLarge", "header", "tapToOpenText", "popsBoxStar" }) {
			GameObject go = r == "PopsBoxLarge" ? p.popsboxLargeButton : Scenes.Obj (r, p.gameObject);
			go.AddComponent<MeshRenderer> ();
			if (r != "PopsBoxLarge") typeof (PopsBoxScreen).GetField (r).SetValue (p, go);
		}
		Scenes.Fill (p);
		foreach (GameObject g in new [] { p.lollipop, p.smallCoin, p.medCoin, p.largeCoin, p.hugeCoin, p.golfCart, p.doubleJump, p.keyboard, p.costume })
			g.SetActive (false);
		p.gameObject.SetActive (false);
		return p;
	}

	public static void Tap (GameObject go) { go.GetComponent<tk2dUIItem> ().SimulateClick (); }

	public static string TextOf (GameObject go) { return go.GetComponent<tk2dTextMesh> ().text; }
}

public class ShopTests : EngineTest
{
	static Game Chapter (int level)
	{
		ShopScene.Register ();
		ScoreSystem.CurrentChapter = 1;
		ScoreSystem.CurrentLevel = level;
		Application.LoadLevel ("menu");
		Frames (1);
		Application.LoadLevel (Scenes.ChapterScene);
		Frames (2);
		return Game.game;
	}

	static MessageBox Box { get { return Game.game.shopMessageBox.GetComponent<MessageBox> (); } }

	/// <summary>Opens the upgrade shop and taps the centred character card (Mordecai): its page opens.</summary>
	static PlayerUpgrade OpenMordecai (Game game)
	{
		game.shopUpgrades.SetActive (true);
		Frames (1);
		ShopScene.Tap (GameObject.Find ("Mordecai"));
		Assert.True (game.shopPlayerUpgrades.activeSelf);
		Frames (1);
		return game.shopPlayerUpgrades.GetComponent<PlayerUpgrade> ();
	}

	[Fact]
	public void PortalMeterAwardsTheNextCharacterThenBoxesOnceAllAreIn ()
	{
		Game game = Chapter (2);
		game.portalsClosed = 12;
		game.shopUpgrades.SetActive (true);
		GUIScreen shop = game.shopUpgrades.GetComponent<GUIScreen> ();
		Assert.Equal ("character", SaveSystem.GetTotalPortalsClosedCurrentPrizeName ());
		Assert.False (SaveSystem.CheckCharacterUnlocked ("Pops"));

		shop.FinishUpgradeShopIntro ();
		Assert.True (SaveSystem.CheckCharacterUnlocked ("Pops"));
		Assert.Equal ("40 more portals", ShopScene.TextOf (shop.upgradeShopMorePortalsText));

		foreach (string c in new [] { "Margaret", "Eileen", "BabyDucks", "Thomas", "Skips" }) SaveSystem.UnlockCharacter (c);
		game.shopUpgrades.SetActive (false);
		game.shopUpgrades.SetActive (true);
		Assert.Equal ("pops box", SaveSystem.GetTotalPortalsClosedCurrentPrizeName ());
		Assert.Equal ("100 more portals", ShopScene.TextOf (shop.upgradeShopMorePortalsText));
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
		ShopButton unlock = null;
		Build (() => {
			unlock = ShopScene.Button ("UnlockPops", ShopButton.Type.CharacterUnlock, null);
			unlock.unlockCharacterType = Player.Type.Pops;
		});
		Assert.Equal ("200", ShopScene.TextOf (unlock.priceText));
		SaveSystem.AddToTotalLooseChange (199);
		ShopScene.Tap (unlock.gameObject);
		Assert.False (SaveSystem.CheckCharacterUnlocked ("Pops"));
		Assert.True (game.shopMessageBox.activeSelf);
		Assert.Equal ("Not Enough Coins", ShopScene.TextOf (Box.title));
		Assert.Equal ("200", ShopScene.TextOf (Box.cost));
		Assert.True (Box.ButtonGetMoreCoins.activeSelf);

		SaveSystem.AddToTotalLooseChange (1);
		ShopScene.Tap (unlock.gameObject);
		ShopScene.Tap (unlock.gameObject);
		Assert.True (SaveSystem.CheckCharacterUnlocked ("Pops"));
		Assert.Equal (0, SaveSystem.TotalLooseChange ());

		// select: the centred card opens its page; browse: Rigby, Pops, then past locked Margaret back to Mordecai,
		// back from Mordecai to the last unlocked
		PlayerUpgrade page = OpenMordecai (game);
		Assert.Equal ("mordecai", ShopScene.TextOf (page.playerNameLabel));
		ShopButton next = null, previous = null;
		Build (() => {
			next = ShopScene.Button ("NextPlayer", ShopButton.Type.NextPlayer, null);
			previous = ShopScene.Button ("PreviousPlayer", ShopButton.Type.PreviousPlayer, null);
		});
		ShopScene.Tap (next.gameObject);
		Assert.Equal ("Rigby", ShopButton.CurrentCharacterName);
		ShopScene.Tap (next.gameObject);
		Assert.Equal ("Pops", ShopButton.CurrentCharacterName);
		Assert.Equal ("pops", ShopScene.TextOf (page.playerNameLabel));
		ShopScene.Tap (next.gameObject);
		Assert.Equal ("Mordecai", ShopButton.CurrentCharacterName);
		ShopScene.Tap (previous.gameObject);
		Assert.Equal ("Pops", ShopButton.CurrentCharacterName);
	}

	[Fact]
	public void UpgradeTableLaysOutTheRowsAndBuyingTheNextLevelTakesItsCost ()
	{
		Game game = Chapter (2);
		PlayerUpgrade page = OpenMordecai (game);
		Assert.Equal (6, page.UpgradeButtons.Count);
		UpgradeButton row1 = page.UpgradeButtons [0].GetComponent<UpgradeButton> ();
		UpgradeButton row2 = page.UpgradeButtons [1].GetComponent<UpgradeButton> ();
		Assert.Equal ("Lvl 1", ShopScene.TextOf (row1.levelNumberText));
		Assert.True (row1.lockedGroupCurrent.activeSelf);
		Assert.Equal ("Buy quick shot", ShopScene.TextOf (row1.lockedCurrentText));
		Assert.Equal ("100", ShopScene.TextOf (row1.lockedCurrentCostText));
		Assert.Equal ("fast feet", ShopScene.TextOf (row2.lockedText));
		Assert.Equal ("???", ShopScene.TextOf (page.UpgradeButtons [5].GetComponent<UpgradeButton> ().lockedText));

		SaveSystem.AddToTotalLooseChange (99);
		ShopScene.Tap (row1.lockedGroupCurrentButton);
		Assert.Equal (0, SaveSystem.GetLevelFor ("Mordecai"));
		Assert.True (game.shopMessageBox.activeSelf);

		SaveSystem.AddToTotalLooseChange (1);
		ShopScene.Tap (row1.lockedGroupCurrentButton);
		Assert.Equal (1, SaveSystem.GetLevelFor ("Mordecai"));
		Assert.Equal (0, SaveSystem.TotalLooseChange ());
		Frames (2);
		row1 = page.UpgradeButtons [0].GetComponent<UpgradeButton> ();
		row2 = page.UpgradeButtons [1].GetComponent<UpgradeButton> ();
		Assert.True (row1.unlockedGroup.activeSelf);
		Assert.Equal ("Quick Shot", ShopScene.TextOf (row1.unlockedText));
		Assert.True (row2.lockedGroupCurrent.activeSelf);
		Assert.Equal ("250", ShopScene.TextOf (row2.lockedCurrentCostText));
		Assert.Equal (2, row2.lockedGroupCurrentButton.GetComponent<ShopButton> ().upgradeLevel);
	}

	[Fact]
	public void CostumeUnlocksForCoinsAndTheEquippedOneIsSaved ()
	{
		Game game = Chapter (2);
		PlayerUpgrade page = OpenMordecai (game);
		Assert.Equal (4, page.UpgradeCostumes.Count);
		UpgradeCostume card = page.UpgradeCostumes [1].GetComponent<UpgradeCostume> ();
		Assert.True (card.lockedGroup.activeSelf);
		Assert.Equal ("2000", ShopScene.TextOf (card.lockedGroupText));

		SaveSystem.AddToTotalLooseChange (2500);
		ShopScene.Tap (card.unlockButton);
		Assert.True (SaveSystem.CheckCharacterCostumeUnlocked ("Mordecai", 2));
		Assert.Equal (500, SaveSystem.TotalLooseChange ());
		ShopScene.Tap (card.unlockButton);
		Assert.Equal (500, SaveSystem.TotalLooseChange ());
		Frames (2);
		Assert.True (card.unlockedGroup.activeSelf);
		Assert.True (card.equipButton.activeSelf);

		ShopScene.Tap (card.equipButton);
		Frames (2);
		Assert.True (card.equippedCheckMark.activeSelf);
		Assert.Equal (2, SaveSystem.GetCostumeEquipped ("Mordecai"));
		Restart ();
		Assert.Equal (2, SaveSystem.GetCostumeEquipped ("Mordecai"));
		Assert.True (SaveSystem.CheckCharacterCostumeUnlocked ("Mordecai", 2));
	}

	[Fact]
	public void PowerUpPackIsBoughtOnConfirmOnly ()
	{
		Game game = Chapter (2);
		foreach (Transform t in game.playersInGame) {   // the example's character has a gun without its animator
			Player p = t.GetComponent<Player> ();
			if (p.gunObject != null && p.gunObject.GetComponent<Animator> () == null) p.gunObject.AddComponent<Animator> ();
		}
		ShopScene.Tap (GameObject.Find ("OpenPowerUpShop"));
		Assert.True (game.shop.activeSelf);
		int keyboards = SaveSystem.GetCountForPowerUp ("Keyboard");
		SaveSystem.AddToTotalLooseChange (300);
		GameObject pack = GameObject.Find ("Keyboard3x");
		Assert.Equal ("250", ShopScene.TextOf (pack.GetComponent<ShopButton> ().priceText));

		ShopScene.Tap (pack);
		Assert.True (Box.ButtonConfirmRight.activeSelf);
		Assert.Equal ("Buy 3 keyboards?", ShopScene.TextOf (Box.text));
		ShopScene.Tap (Box.ButtonCancel);
		Assert.False (game.shopMessageBox.activeSelf);
		Assert.Equal (keyboards, SaveSystem.GetCountForPowerUp ("Keyboard"));

		ShopScene.Tap (pack);
		ShopScene.Tap (Box.ButtonConfirmRight);
		Assert.False (game.shopMessageBox.activeSelf);
		Assert.Equal (keyboards + 3, SaveSystem.GetCountForPowerUp ("Keyboard"));
		Assert.Equal (50, SaveSystem.TotalLooseChange ());

		ShopScene.Tap (pack);
		Assert.Equal ("Not Enough Coins", ShopScene.TextOf (Box.title));
		Assert.Equal (keyboards + 3, SaveSystem.GetCountForPowerUp ("Keyboard"));
	}

	[Fact]
	public void ProgressCoinsAndUnlocksSurviveARestartAndResetClearsThem ()
	{
		Game game = Chapter (2);
		game.portalsClosed = 7;
		game.addPickupCoin ();
		game.addPickupCoin ();
		SaveSystem.UnlockCharacter ("Pops");
		Game.GameWon ();
		Frames (2);

		Restart ();
		ShopScene.Register ();
		Application.LoadLevel ("menu");
		Frames (2);
		Assert.True (ScoreSystem.CheckUnlocked (1, 3));
		Assert.Equal (7, PlayerPrefs.GetInt (ScoreSystem.GetChapterLevelScoreString (1, 2)));
		Assert.Equal (2, SaveSystem.TotalLooseChange ());
		Assert.True (SaveSystem.CheckCharacterUnlocked ("Pops"));

		Game.game.settingsScreen.SetActive (true);
		Frames (1);
		ShopScene.Tap (GameObject.Find ("ResetData"));
		Assert.Equal ("Reset Data", ShopScene.TextOf (Box.title));
		ShopScene.Tap (Box.ButtonConfirmRight);
		Frames (1);
		Restart ();
		Assert.False (ScoreSystem.CheckUnlocked (1, 3));
		Assert.Equal (0, PlayerPrefs.GetInt (ScoreSystem.GetChapterLevelScoreString (1, 2)));
		Assert.Equal (0, SaveSystem.TotalLooseChange ());
		Assert.False (SaveSystem.CheckCharacterUnlocked ("Pops"));
	}
}
