using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builders for the scenes the run visits, holding the objects and inspector values that the game's scripts read there.
/// Call them inside Engine.BuildScene (Awake runs after the values are set), or register them with Register ().
/// Menu: "Main Camera", "SaveSystem", "Game", "MainMenu", the scroller "Scroller" with a chapter button per chapter
/// scene (ChapterScenes), the level buttons "Level_1".."Level_10" under "LevelButtons/Levels_Group", and what
/// MenuScreens lists (the CN menu and its screens, the back buttons, the pad's selections).
/// Chapter (one builder for the five chapter scenes, with each chapter's level data): "Main Camera", "Game",
/// "SpawnController" (a prefab of every enemy type), "PickupManager" (pickups, the critical hit and Death's fire, the
/// hot dog guy; in chapter 5 the boss), "PortalGreen", "PortalPurple" (a prefab of every character and the golf cart),
/// a projectile prototype "Projectile<Type>" for each character who shoots (its power shot "PowerShot" off), "Floor",
/// "PlayerSpawn", the pads "PadMove"/"PadFire"/"PadJump", the HUD with its power-up and "Pause" buttons, the screens "ResultsScreen" (its "Menu", "Retry", "Next", its next
/// button "NextScreen", its clips ResultsClips on its animationObject), "StageClearScreen", "GameOverScreen",
/// "AlmostThereScreen", "PauseScreen", "HotDogGuyShop", the "Tutorial", the "Background", the waypoints "WayPoints",
/// the gameplay camera rig "Follow"/"GameplayCamera" and the level's particles "Sparks" and clips "Sign".
/// Both scenes' Game holds what GameParts lists (the shop screens, the message box, the banner, the coin store, ...).
/// </summary>
public static class Scenes
{
	public const string ChapterScene = "scene_parkentrance";
	/// <summary>The scenes of chapters 1 to 5, as ScoreSystem names them.</summary>
	public static readonly string[] ChapterScenes = { ChapterScene, "scene_house", "scene_docks", "scene_guardian", "scene_jebidia5" };
	public static readonly Vector3 SpawnPoint = new Vector3 (0, 20, 0);

	public static void Register ()
	{
		Engine.RegisterScene ("menu", Menu);
		RegisterChapters ();
	}

	/// <summary>Registers each chapter's scene, built by the shared chapter builder with that chapter's level data.</summary>
	static void RegisterChapters ()
	{
		for (int c = 1; c <= ChapterScenes.Length; c++) {
			int chapter = c;
			Engine.RegisterScene (ChapterScenes [c - 1], () => Chapter (chapter));
		}
	}

	// ---------- pieces ----------

	public static GameObject Obj (string name, GameObject parent = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T> (string name, GameObject parent = null) where T : Component
	{
		return Obj (name, parent).AddComponent<T> ();
	}

	/// <summary>Sets every empty public GameObject / engine or tk2d component field (no game class) to a child of its own.</summary>
	public static void Fill (Component c)
	{
		foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue (c) != null && !(f.GetValue (c) is UnityEngine.Object && (UnityEngine.Object)f.GetValue (c) == null)) continue;
			if (f.FieldType == typeof (GameObject)) f.SetValue (c, Obj (f.Name, c.gameObject));
			else if (typeof (Component).IsAssignableFrom (f.FieldType) && f.FieldType.Assembly != typeof (Game).Assembly && !f.FieldType.IsAbstract) {
				if (f.FieldType == typeof (Transform)) f.SetValue (c, Obj (f.Name, c.gameObject).transform);
				else f.SetValue (c, Obj (f.Name, c.gameObject).AddComponent (f.FieldType));
			}
		}
	}

	public static BoxCollider Box (GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider b = go.AddComponent<BoxCollider> ();
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	public static GameObject Text (string name, GameObject parent)
	{
		GameObject go = Obj (name, parent);
		go.AddComponent<tk2dTextMesh> ();
		return go;
	}

	public static GameObject Sprite (string name, GameObject parent)
	{
		GameObject go = Obj (name, parent);
		go.AddComponent<tk2dSprite> ();
		return go;
	}

	/// <summary>A shop button (sprite, tk2dUIItem, ShopButton) of a type, with its price text and costume head.</summary>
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

	/// <summary>A button of another script: a sprite with a tk2dUIItem and the script T.</summary>
	public static GameObject UIButton<T> (string name, GameObject parent) where T : Component
	{
		GameObject go = Sprite (name, parent);
		go.AddComponent<tk2dUIItem> ();
		go.AddComponent<T> ();
		return go;
	}

	/// <summary>A fixed label "Label": a text mesh that LocalizedTk2dTextMesh fills with the language table's text of key.</summary>
	static void Label (string key, GameObject parent)
	{
		Text ("Label", parent).AddComponent<LocalizedTk2dTextMesh> ().keyValue = key;
	}

	/// <summary>Finds a GameObject by name and clicks its tk2dUIItem.</summary>
	public static void Tap (string objectName)
	{
		GameObject go = GameObject.Find (objectName);
		if (go == null) throw new Exception ("no object " + objectName);
		go.GetComponent<tk2dUIItem> ().SimulateClick ();
	}

	static GameObject MainCamera (float orthographicSize)
	{
		GameObject cam = Obj ("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ().orthographicSize = orthographicSize;
		cam.AddComponent<tk2dCamera> ();
		return cam;
	}

	// ---------- what the Game object of both scenes holds ----------

	/// <summary>The pad poller and music source on the Game object; the achievement banner prefab; under "ShopGUI" the
	/// message box "ShopMessageBox", the loading and settings screens, the character scroller "CharacterScroller" (a card
	/// a character, named after it), the upgrade shop "UpgradeShop" (buttons "Next", "Retry", "Menu", "Skip"), the
	/// character page "PlayerUpgrades", the power-up shop "PowerUpShop" (PowerUpPacks), the surprise box screen
	/// "PopsBoxScreen" and the coin store "IAPScreen".</summary>
	static void GameParts (Game game)
	{
		game.gameObject.AddComponent<GameController> ();
		game.gameObject.AddComponent<AudioSource> ();
		game.achievementBanner = Banner ();
		GameObject gui = Obj ("ShopGUI");
		game.shopMessageBox = MessageBoxObj (gui);
		game.loadingScreen = Obj ("LoadingScreen", gui);
		game.loadingScreen.SetActive (false);
		game.settingsScreen = Settings (gui);

		// the character scroller: a card a page for each character
		game.shopPlayerScroller = Obj ("CharacterScroller", gui);
		GameObject cards = Obj ("Content", game.shopPlayerScroller);
		game.shopPlayerScroller.AddComponent<tk2dUIScrollableArea> ().contentContainer = cards;
		Scroller roster = game.shopPlayerScroller.AddComponent<Scroller> ();
		roster.maxPages = ScoreSystem.CharacterNames.Length;
		foreach (string name in ScoreSystem.CharacterNames) {
			ShopButton card = Button (name, ShopButton.Type.UpgradeCharacter, cards);
			card.scrollerIndex = ScoreSystem.IndexForCharacter (name);
			card.transform.localPosition = new Vector3 (card.scrollerIndex * roster.pageWidth, 0, 0);
			card.exclamationMark = Obj ("New", card.gameObject);
			card.exclamationMark.SetActive (false);
			GameObject group = Obj ("Group", card.gameObject);
			GameObject model = Obj ("PlayerModel", group);
			model.AddComponent<Costume> ();
			model.AddComponent<ParticleUpdate> ();
			model.AddComponent<Effects> ();
			Text ("Level", group);
			RosterCard (card, model, name);
		}
		game.shopPlayerScroller.SetActive (false);

		GUIScreen shop = Add<GUIScreen> ("UpgradeShop", gui);
		shop.upgradeShop = true;
		shop.CharacterScroller = game.shopPlayerScroller;
		shop.ButtonNext = Button ("Next", ShopButton.Type.Next, shop.gameObject).gameObject;
		shop.ButtonRetry = Button ("Retry", ShopButton.Type.Retry, shop.gameObject).gameObject;
		shop.ButtonMenu = Button ("Menu", ShopButton.Type.MainMenu, shop.gameObject).gameObject;
		shop.ButtonSkip = Button ("Skip", ShopButton.Type.Skip, shop.gameObject).gameObject;
		shop.upgradeShopMorePortalsText = Text ("MorePortals", shop.gameObject);
		shop.upgradeShopUntilNextText = Text ("UntilNext", shop.gameObject);
		shop.upgradeShopNextPrize = Sprite ("NextPrize", shop.gameObject);
		shop.gameObject.AddComponent<Animation> ().clip = new AnimationClip { name = UpgradeShopIntro };   // plays when shown
		game.shopUpgrades = Screen (shop).gameObject;

		game.shopPlayerUpgrades = Upgrades (gui).gameObject;

		game.shop = Obj ("PowerUpShop", gui);
		PowerUpPacks (game.shop);
		game.shop.SetActive (false);

		game.popsBoxScreen = PopsBox (gui).gameObject;
		Counters (game);
		game.iapScreen = IAPScreen (gui);
	}

	/// <summary>The upgrade shop's intro clip, whose end calls its GUIScreen.FinishUpgradeShopIntro (the portal prize meter).</summary>
	public const string UpgradeShopIntro = "UpgradeShop_Intro";

	/// <summary>The settings screen "SettingsScreen": the control options settingsScreenControlOption1..4 that it switches,
	/// a SettingsButton named after each type that SettingsButton acts on, with its label (the music and sound buttons
	/// with their off icon "Toggle"; the slider and d-pad buttons dim each other), the close button "CloseSettings" and the
	/// pad button "PadButton" that shows the pad's hint "PadHint" while held (JoystickButton).</summary>
	static GameObject Settings (GameObject gui)
	{
		GUIScreen s = Add<GUIScreen> ("SettingsScreen", gui);
		SettingsButton.Type[] types = { SettingsButton.Type.MusicOn, SettingsButton.Type.SfxOn, SettingsButton.Type.MovementSlider,
			SettingsButton.Type.MovementDpad, SettingsButton.Type.ResetData, SettingsButton.Type.RestorePurchases,
			SettingsButton.Type.PreviousControlType, SettingsButton.Type.NextControlType };
		SettingsButton[] buttons = new SettingsButton[types.Length];
		for (int i = 0; i < types.Length; i++) {
			buttons [i] = UIButton<SettingsButton> (types [i].ToString (), s.gameObject).GetComponent<SettingsButton> ();
			buttons [i].type = types [i];
			if (i < 2) buttons [i].toggleObject = Sprite ("Toggle", buttons [i].gameObject);   // music, sound: the off icon
			if (i < 6) Label ("PauseSettings_" + types [i], buttons [i].gameObject);           // the arrows have none
		}
		buttons [2].toggleObject = buttons [3].gameObject;
		buttons [3].toggleObject = buttons [2].gameObject;
		Button ("CloseSettings", ShopButton.Type.CloseSettings, s.gameObject);
		JoystickButton pad = UIButton<JoystickButton> ("PadButton", s.gameObject).GetComponent<JoystickButton> ();
		pad.targetObject = Obj ("PadHint", pad.gameObject);
		pad.targetObject.SetActive (false);
		return Screen (s).gameObject;
	}

	/// <summary>The counters that TextUpdate keeps: "Coins" on the upgrade shop and the power-up shop, the power-up counts
	/// "KeyboardCount", "GolfCartCount", "DoubleJumpCount" on the power-up shop, the skip cost "Cost" on the Skip button.</summary>
	static void Counters (Game game)
	{
		Text ("Coins", game.shopUpgrades).AddComponent<TextUpdate> ().type = TextUpdate.Type.LooseChange;
		Text ("Coins", game.shop).AddComponent<TextUpdate> ().type = TextUpdate.Type.LooseChange;
		PowerUpCounts (game.shop);
		Text ("Cost", game.shopUpgrades.GetComponent<GUIScreen> ().ButtonSkip).AddComponent<TextUpdate> ().type = TextUpdate.Type.LevelSkipCost;
	}

	/// <summary>The power-up counts "KeyboardCount", "GolfCartCount", "DoubleJumpCount" (TextUpdate) under parent.</summary>
	static void PowerUpCounts (GameObject parent)
	{
		Text ("KeyboardCount", parent).AddComponent<TextUpdate> ().type = TextUpdate.Type.PowerUpKeyboardCount;
		Text ("GolfCartCount", parent).AddComponent<TextUpdate> ().type = TextUpdate.Type.PowerUpGolfCartCount;
		Text ("DoubleJumpCount", parent).AddComponent<TextUpdate> ().type = TextUpdate.Type.PowerUpDoubleJumpCount;
	}

	/// <summary>A roster card's model shows its character's equipped costume (a textured renderer that the costume
	/// swaps); a card that is bought rather than won with portals gets its "UnlockGroup" with the button "Unlock".</summary>
	static void RosterCard (ShopButton card, GameObject model, string name)
	{
		MeshRenderer r = model.AddComponent<MeshRenderer> ();
		r.sharedMaterial = new Material ((Shader)null);
		r.sharedMaterial.mainTexture = (Texture)Resources.Load ("Textures/model_c1_2x");
		model.AddComponent<ResolutionAdjust> ();
		model.GetComponent<ParticleUpdate> ().renderers = new Renderer[] { r };
		model.GetComponent<Costume> ().characterName = name;
		if (!SaveSystem.CharacterUnlockedThroughPurchase (name)) return;
		card.unlockGroup = Obj ("UnlockGroup", card.gameObject);
		Button ("Unlock", ShopButton.Type.CharacterUnlock, card.unlockGroup).unlockCharacterType = (Player.Type)Enum.Parse (typeof (Player.Type), name);
	}

	/// <summary>The power-up shop's close button "ClosePowerUpShop" and a button for each pack that ShopButton sells
	/// ("Keyboard3x", "Keyboard15x", ... "DoubleJump50x").</summary>
	static void PowerUpPacks (GameObject shop)
	{
		Button ("ClosePowerUpShop", ShopButton.Type.ClosePowerUpShop, shop);
		foreach (ShopButton.Type t in Enum.GetValues (typeof (ShopButton.Type)))
			if (t.ToString ().StartsWith ("PurchasePowerUp")) Button (t.ToString ().Substring (15), t, shop);
	}

	/// <summary>The coin store "IAPScreen": a buy button for each coin pack ("CoinPack1".."CoinPack4"), its close
	/// button "CloseIAP" and the clip object whose outro ends the screen.</summary>
	static GameObject IAPScreen (GameObject parent)
	{
		GUIScreen s = Add<GUIScreen> ("IAPScreen", parent);
		s.iapScreen = true;
		s.gameObject.AddComponent<GameControllerSelection> ();
		s.animator = Obj ("Clip", s.gameObject);
		s.animator.AddComponent<Animation> ().AddClip (new AnimationClip { name = "IAP_Outro" }, "IAP_Outro");
		s.animator.AddComponent<AnimationCallback> ();
		Button ("CloseIAP", ShopButton.Type.CloseIAP, s.gameObject);
		for (int n = 1; n <= 4; n++) {
			ShopButton b = Button ("CoinPack" + n, ShopButton.Type.ConfirmIAP, s.gameObject);
			b.iapProductIdentifier = "ProdID_Coin_Pack_" + n;
			b.isConsumable = true;
			b.iapPriceText = b.priceText;
		}
		s.gameObject.SetActive (false);
		return s.gameObject;
	}

	/// <summary>The achievement banner prefab: title, text, icon, and the clip's object "Clip" that fires its end event.</summary>
	public static GameObject Banner ()
	{
		GameObject go = Obj ("AchievementBanner");
		AchievementBanner b = go.AddComponent<AchievementBanner> ();
		b.titleText = Add<tk2dTextMesh> ("Title", go);
		b.descriptionText = Add<tk2dTextMesh> ("Text", go);
		b.iconSprite = Add<tk2dSprite> ("Icon", go);
		Add<AnimationCallback> ("Clip", go);
		return Engine.Prefab (go);
	}

	static GameObject MessageBoxObj (GameObject parent)
	{
		MessageBox box = Add<MessageBox> ("ShopMessageBox", parent);
		box.ButtonConfirmCenter = Button ("ConfirmCenter", ShopButton.Type.Confirm, box.gameObject).gameObject;
		box.ButtonConfirmRight = Button ("Confirm", ShopButton.Type.Confirm, box.gameObject).gameObject;
		box.ButtonCancel = Button ("Cancel", ShopButton.Type.Cancel, box.gameObject).gameObject;
		box.title = Text ("Title", box.gameObject);
		box.text = Text ("Text", box.gameObject);
		box.cost = Text ("Cost", box.gameObject);
		box.ButtonGetMoreCoins = Button ("GetMoreCoins", ShopButton.Type.OpenIAP, box.gameObject).gameObject;
		box.itemPlaceHolder = Sprite ("itemPlaceHolder", box.gameObject);
		box.itemPlaceHolderHead = Sprite ("itemPlaceHolderHead", box.gameObject);
		Fill (box);
		box.gameObject.SetActive (false);
		return box.gameObject;
	}

	static GUIScreen Screen (GUIScreen s)
	{
		s.gameObject.AddComponent<GameControllerSelection> ();
		Fill (s);
		s.gameObject.SetActive (false);
		return s;
	}

	/// <summary>The character page: one upgrade row and one costume card as prototypes, each character's table.</summary>
	static PlayerUpgrade Upgrades (GameObject parent)
	{
		GameObject go = Obj ("PlayerUpgrades", parent);
		go.AddComponent<GameControllerSelection> ();
		PlayerUpgrade pu = go.AddComponent<PlayerUpgrade> ();
		pu.playerNameLabel = Text ("Name", go);
		pu.playerLevelSprite = Sprite ("LevelBar", go);
		pu.playerBGSprite2 = Sprite ("Background", go);
		pu.playerLevelUpText = Obj ("LevelUp", go);
		pu.playerLevelUpText.AddComponent<Animation> ();
		GameObject model = Obj ("Model");
		model.AddComponent<Costume> ();
		model.AddComponent<ParticleUpdate> ();
		model.AddComponent<Effects> ();
		pu.playerModel = Engine.Prefab (model);
		foreach (FieldInfo f in typeof (PlayerUpgrade).GetFields ())
			if (f.Name.StartsWith ("dataTextFile_")) f.SetValue (pu, Resources.Load ("Upgrades/" + f.Name.Substring (13)));
		PageButtons (pu);

		pu.scroller = Obj ("CostumeScroller", go);
		pu.scrollerContainer = Obj ("Content", pu.scroller);
		pu.scroller.AddComponent<tk2dUIScrollableArea> ().contentContainer = pu.scrollerContainer;
		pu.scroller.AddComponent<Scroller> ();
		pu.scrollerUpgrades = Obj ("UpgradeScroller", go);
		pu.scrollerUpgradesContainer = Obj ("Content", pu.scrollerUpgrades);
		pu.scrollerUpgrades.AddComponent<tk2dUIScrollableArea> ().contentContainer = pu.scrollerUpgradesContainer;

		UpgradeButton row = Add<UpgradeButton> ("UpgradeRow", pu.scrollerUpgradesContainer);
		row.levelNumberText = Text ("Level", row.gameObject);
		row.unlockedGroup = Obj ("Unlocked", row.gameObject);
		row.unlockedText = Text ("Text", row.unlockedGroup);
		row.unlockedGroupIconSprite = Sprite ("Icon", row.unlockedGroup);
		row.lockedGroup = Obj ("Locked", row.gameObject);
		row.lockedText = Text ("Text", row.lockedGroup);
		row.lockedGroupIconSprite = Sprite ("Icon", row.lockedGroup);
		row.lockedGroupCurrent = Obj ("Current", row.gameObject);
		row.lockedCurrentText = Text ("Text", row.lockedGroupCurrent);
		row.lockedCurrentCostText = Text ("Cost", row.lockedGroupCurrent);
		row.lockedGroupCurrentIconSprite = Sprite ("Icon", row.lockedGroupCurrent);
		row.lockedGroupCurrentButton = Button ("UnlockButton", ShopButton.Type.Upgrade1, row.lockedGroupCurrent).gameObject;
		pu.upgradeButtonPrototype = row.gameObject;

		UpgradeCostume card = Add<UpgradeCostume> ("CostumeCard", pu.scrollerContainer);
		card.playerModelLocked = Obj ("LockedModel", card.gameObject);
		card.playerModelUnlocked = Obj ("UnlockedModel", card.gameObject);
		card.lockedGroup = Obj ("Locked", card.gameObject);
		card.lockedGroupText = Text ("Cost", card.lockedGroup);
		card.unlockButton = Button ("Unlock", ShopButton.Type.UnlockCostume, card.lockedGroup).gameObject;
		card.unlockedGroup = Obj ("Unlocked", card.gameObject);
		ShopButton equip = Button ("Equip", ShopButton.Type.EquipCostume, card.unlockedGroup);
		equip.scroller = pu.scroller.GetComponent<tk2dUIScrollableArea> ();
		card.equipButton = equip.gameObject;
		card.equippedCheckMark = Obj ("Check", card.unlockedGroup);
		card.exclamationMark = Obj ("New", card.gameObject);
		pu.upgradeCostumePrototype = card.gameObject;
		go.SetActive (false);
		return pu;
	}

	/// <summary>The character page's buttons: "ClosePlayerUpgrades" back to the roster, "PreviousPlayer" and "NextPlayer".</summary>
	static void PageButtons (PlayerUpgrade pu)
	{
		Button ("ClosePlayerUpgrades", ShopButton.Type.ClosePlayerUpgrades, pu.gameObject);
		pu.ArrowLeftButton = Button ("PreviousPlayer", ShopButton.Type.PreviousPlayer, pu.gameObject).gameObject;
		pu.ArrowRightButton = Button ("NextPlayer", ShopButton.Type.NextPlayer, pu.gameObject).gameObject;
	}

	static PopsBoxScreen PopsBox (GameObject parent)
	{
		PopsBoxScreen p = Add<PopsBoxScreen> ("PopsBoxScreen", parent);
		Animation clips = p.gameObject.AddComponent<Animation> ();
		foreach (string c in new [] { "PopsBox_Idle_BeforePress", "PopsBox_reward", "PopsBox_Outro" }) clips.AddClip (new AnimationClip { name = c }, c);
		p.popsboxLargeButton = Button ("PopsBoxLarge", ShopButton.Type.PopsBoxOpen, p.gameObject).gameObject;
		p.popsboxLargeButton.AddComponent<BoxCollider> ();
		p.nextButton = Button ("MoveOn", ShopButton.Type.None, p.gameObject).gameObject;
		p.popsboxButton = Button ("BuyBox", ShopButton.Type.PopsBoxPurchase, p.gameObject).gameObject;
		p.nextPopsBoxButton = Button ("NextBox", ShopButton.Type.NextPopsBox, p.gameObject).gameObject;
		p.popsboxCount = Text ("popsboxCount", p.gameObject);
		p.coinsCount = Text ("coinsCount", p.gameObject);
		p.nextPopsBoxButtonText = Text ("nextPopsBoxButtonText", p.gameObject);
		p.coinRewardText = Text ("coinRewardText", p.gameObject);
		p.costumeHead = Sprite ("CostumeHead", p.gameObject);
		p.popsboxLargeButton.AddComponent<MeshRenderer> ();
		p.header = Obj ("header", p.gameObject);
		p.tapToOpenText = Obj ("tapToOpenText", p.gameObject);
		p.popsBoxStar = Obj ("popsBoxStar", p.gameObject);
		foreach (GameObject r in new [] { p.header, p.tapToOpenText, p.popsBoxStar }) r.AddComponent<MeshRenderer> ();
		Fill (p);
		foreach (GameObject g in new [] { p.lollipop, p.smallCoin, p.medCoin, p.largeCoin, p.hugeCoin, p.golfCart, p.doubleJump, p.keyboard, p.costume,
				p.lollipopText, p.costumeText, p.coinRewardText, p.golfCart1x, p.doubleJump1x, p.keyboard1x, p.golfCart3x, p.doubleJump3x, p.keyboard3x })
			g.SetActive (false);
		p.gameObject.SetActive (false);
		return p;
	}

	// ---------- menu ----------

	public static void Menu ()
	{
		GameObject cam = MainCamera (1);
		Obj ("SaveSystem").AddComponent<SaveSystem> ();

		MainMenu menu = Add<MainMenu> ("MainMenu");
		menu.cameraObject = cam;
		menu.loadingScreen = Obj ("LoadingScreen", menu.gameObject);
		menu.loadingScreen.SetActive (false);
		menu.chapterLabel = Obj ("ChapterLabel", menu.gameObject);
		menu.chapterLabel.AddComponent<tk2dTextMesh> ();
		menu.titleScreen = Obj ("TitleScreen", menu.gameObject);
		menu.UnlockAllLevelsButton = Obj ("UnlockAllLevelsButton", menu.gameObject);
		menu.LogoSpriteEN = Obj ("LogoSpriteEN", menu.gameObject);
		menu.LogoSpriteTranslate = Obj ("LogoSpriteTranslate", Obj ("LogoTranslate", menu.gameObject));
		menu.MoreCNLogoSpriteEN = Obj ("MoreCNLogoSpriteEN", menu.gameObject);
		menu.MoreCNLogoSpriteTranslate = Obj ("MoreCNLogoSpriteTranslate", Obj ("MoreCNLogoTranslate", menu.gameObject));

		// level buttons: LevelButtons/Levels_Group/Level_n
		menu.levelButtons = Obj ("LevelButtons", menu.gameObject);
		GameObject levelsGroup = Obj ("Levels_Group", menu.levelButtons);
		for (int n = 1; n <= 10; n++) {
			GameObject b = Obj ("Level_" + n, levelsGroup);
			b.AddComponent<tk2dUIItem> ();
			b.AddComponent<tk2dSprite> ();
			b.AddComponent<tk2dUITweenItem> ();
			LevelButton lb = b.AddComponent<LevelButton> ();
			lb.levelNumber = n;
			lb.star1 = Obj ("Star1", b);
			lb.star2 = Obj ("Star2", b);
			lb.star3 = Obj ("Star3", b);
			lb.lockedGroup = Obj ("Locked", b);
			lb.lockedGroupText = Obj ("LockedText", lb.lockedGroup);
			lb.lockedGroupText.AddComponent<tk2dTextMesh> ();
		}
		menu.levelButtons.SetActive (false);

		// the scroller with the chapter buttons, named after their scenes
		menu.scroller = Obj ("Scroller", menu.gameObject);
		tk2dUIScrollableArea area = menu.scroller.AddComponent<tk2dUIScrollableArea> ();
		area.contentContainer = Obj ("Content", menu.scroller);
		menu.scroller.AddComponent<Scroller> ();
		menu.scroller.AddComponent<GameControllerSelection> ();
		Chapters (menu, area.contentContainer);
		// the scroller is shown at boot (the title screen's play animation is not played here)

		Game game = Add<Game> ("Game");
		game.inMainMenu = true;
		game.cameraObject = cam;
		GameParts (game);
		game.titleScreenIntroBG = Obj ("TitleScreenIntroBG", game.gameObject);
		game.titleScreenIntroBG.AddComponent<Animation> ().AddClip (new AnimationClip { name = "main_menu_fade_out_black" }, "main_menu_fade_out_black");
		game.titleScreenMordecaiRigbyAnimator = Obj ("TitleScreenAnimator", game.gameObject);
		game.titleScreenMordecaiRigbyAnimator.AddComponent<Animator> ();
		game.titleScreenMordecaiRigbyAnimator.SetActive (false);
		MenuScreens (menu, game);
	}

	/// <summary>A chapter button on the scroller's page n - 1 for each chapter scene that ScoreSystem names, named after
	/// its scene, with its locked group and, from chapter 2, the stars it needs ("StarsNeededGroup/StarsNeeded",
	/// TextUpdate); Scroller.maxPages is their count.</summary>
	static void Chapters (MainMenu menu, GameObject content)
	{
		Scroller scroller = menu.scroller.GetComponent<Scroller> ();
		scroller.maxPages = ChapterScenes.Length;
		scroller.chapterLabel = menu.chapterLabel;
		for (int n = 1; n <= ChapterScenes.Length; n++) {
			GameObject chapter = Obj (ChapterScenes [n - 1], content);
			chapter.transform.localPosition = new Vector3 ((n - 1) * scroller.pageWidth, 0, 0);
			ChapterButton cb = chapter.AddComponent<ChapterButton> ();
			cb.uiItem = chapter.AddComponent<tk2dUIItem> ();
			cb.chapterNumber = n;
			cb.scroller = menu.scroller;
			cb.levelButtons = menu.levelButtons;
			cb.buttonGraphic = Obj ("Graphic", chapter);
			cb.buttonGraphic.AddComponent<tk2dSprite> ();
			cb.buttonGroup = chapter;
			chapter.AddComponent<tk2dUITweenItem> ();
			cb.lockedGroup = Obj ("Locked", chapter);
			if (n > 1) Text ("StarsNeeded", Obj ("StarsNeededGroup", chapter)).AddComponent<TextUpdate> ().type = TextUpdate.Type.PortalsNeededForChapter2 + (n - 2);
		}
	}

	/// <summary>What the menu's buttons open, besides the chapters and levels:
	/// the star total "StarsTotal" (TextUpdate) and a "Back" button (to the title) on the scroller, a "Back" button (to
	/// the chapters) on the level list; the pad's selections: the scroller's bracket "ScrollerSelectionBrackets" and a
	/// "Selection" marker on each level button;
	/// the CN menu "CNMenuCommon/CNMenu", open at boot, with a labelled CNMenuButton of each name that CNMenuButton acts
	/// on, its screens "CreditsScreen" and "InstructionsScreen" with their "close", the web view's "CloseWebView"; the
	/// settings screen, the upgrade shop (with "CloseMenuShop" and "OpenPowerUpShop"), its character scroller, the
	/// power-up shop (with the HUD's shelf, MenuShelf) and the IAP screen are the Game's; the title screen's models
	/// "MordecaiModel" and "RigbyModel" (ResolutionAdjust) under its animator.</summary>
	static void MenuScreens (MainMenu menu, Game game)
	{
		Text ("StarsTotal", menu.scroller).AddComponent<TextUpdate> ().type = TextUpdate.Type.RankTotal;
		UIButton<BackButton> ("Back", menu.scroller);
		UIButton<BackButton> ("Back", menu.levelButtons);

		GameControllerSelection chapters = menu.scroller.GetComponent<GameControllerSelection> ();
		chapters.scroller = menu.scroller;
		chapters.containsScrollerBracket = true;
		chapters.selections.Add (Obj ("ScrollerSelectionBrackets", menu.scroller).transform);
		GameControllerSelection levels = menu.levelButtons.AddComponent<GameControllerSelection> ();
		foreach (LevelButton b in menu.levelButtons.GetComponentsInChildren<LevelButton> (true))
			levels.selections.Add (Obj ("Selection", b.gameObject).transform);

		menu.CNMenuCommon = Obj ("CNMenuCommon", menu.gameObject);
		menu.CNMenu = Obj ("CNMenu", menu.CNMenuCommon);
		UIButton<CNMenuButton> ("close", menu.CNMenu);
		foreach (string n in new [] { "privacy_policy", "terms_of_use", "achievements", "leaderboards", "more_tallavex", "credits", "settings", "instructions", "ShopButton", "rate_this_game" })
			Label ("CN_Menu_" + n, UIButton<CNMenuButton> (n, menu.CNMenu));
		menu.CreditsScreen = Obj ("CreditsScreen", menu.CNMenuCommon);
		UIButton<CNMenuButton> ("close", menu.CreditsScreen);
		menu.InstructionsScreen = Obj ("InstructionsScreen", menu.CNMenuCommon);
		UIButton<CNMenuButton> ("close", menu.InstructionsScreen);
		menu.CloseWebView = UIButton<CNMenuButton> ("CloseWebView", menu.gameObject);
		foreach (GameObject s in new [] { menu.CreditsScreen, menu.InstructionsScreen, menu.CloseWebView }) s.SetActive (false);

		menu.SettingsScreen = game.settingsScreen;
		menu.UpgradeShop = game.shopUpgrades;
		Button ("CloseMenuShop", ShopButton.Type.CloseMainMenuUpgradeShop, game.shopUpgrades);
		menu.UpgradeShopScroller = game.shopPlayerScroller;
		menu.PowerUpShop = game.shop;
		Button ("OpenPowerUpShop", ShopButton.Type.OpenPowerUpShop, game.shopUpgrades);
		MenuShelf (game);
		menu.IAPScreen = game.iapScreen;

		foreach (string n in new [] { "Mordecai", "Rigby" }) {
			MeshRenderer r = Obj (n + "Model", game.titleScreenMordecaiRigbyAnimator).AddComponent<MeshRenderer> ();
			r.enabled = false;
			r.sharedMaterial = new Material ((Shader)null);
			r.sharedMaterial.mainTexture = new Texture2D (1, 1) { name = n.ToLower () + "_c1_1x" };
			r.gameObject.AddComponent<ResolutionAdjust> ();
		}
	}

	/// <summary>The menu's HUD "GameUI" (GameComponent): of it the power-up shop shows only its shelf "PowerUpShelf",
	/// with the power-up counts "KeyboardCount", "GolfCartCount", "DoubleJumpCount".</summary>
	static void MenuShelf (Game game)
	{
		game.gameUI = Obj ("GameUI");
		GameObject shelf = Obj ("PowerUpShelf", game.gameUI);
		game.gameUI.AddComponent<GameComponent> ().gameUIPowerUpShelfGroup = shelf;
		PowerUpCounts (shelf);
		shelf.SetActive (false);
	}

	// ---------- the chapters ----------

	/// <summary>A character prefab (Player, rigidbody, collider, model) whose pads are the given ones (or none); a melee
	/// character (Skips, MuscleMan, Gary, Death) with its MeleeAttack.</summary>
	public static GameObject Character (Player.Type type)
	{
		GameObject go = null;
		Engine.BuildScene (delegate {
			go = Obj (Player.TypeToName (type));
			go.AddComponent<Rigidbody> ();
			Box (go, new Vector3 (20, 40, 20), false);
			go.AddComponent<Effects> ();
			Player p = go.AddComponent<Player> ();
			p.type = type;
			p.moveTouchPad = pads [0];
			p.fireTouchPad = pads [1];
			p.jumpTouchPad = pads [2];
			p.playerModel = Obj ("Model", go);
			p.playerModel.AddComponent<Costume> ();
			p.playerModel.AddComponent<ParticleUpdate> ();
			p.playerAnimator = p.playerModel.AddComponent<Animator> ();
			p.playerArrow = Obj ("Arrow", go);
			p.gunObject = Obj ("Gun", go);
			p.gunObject.AddComponent<Animator> ();
			p.particleGreenSwitch = Obj ("GreenSwitch", go);
			p.particleGreenSwitch.SetActive (false);
			p.powerUpShield = Obj ("Shield", go);
			p.powerUpStrength = Obj ("Strength", go);
			p.powerUpSpeed = Obj ("Speed", go);
			if (Melee (type)) p.meleeAttack = MeleeAttack (go);
			if (type == Player.Type.GolfCart) CartAttack (go);
			Engine.Prefab (go);
		});
		return go;
	}

	static PlayerJoystick[] pads = new PlayerJoystick[3];

	/// <summary>The characters who hit instead of shooting.</summary>
	static bool Melee (Player.Type type)
	{
		return type == Player.Type.Skips || type == Player.Type.MuscleMan || type == Player.Type.Gary || type == Player.Type.Death;
	}

	/// <summary>The golf cart's "GolfCartAttack" (tagged "Attack", which the portals leave on): a hit in front of the cart
	/// on whatever it runs into.</summary>
	static void CartAttack (GameObject cart)
	{
		GameObject go = Obj ("GolfCartAttack", cart);
		go.tag = "Attack";
		go.transform.localPosition = new Vector3 (20, 0, 0);
		go.AddComponent<Rigidbody> ().isKinematic = true;
		Box (go, new Vector3 (20, 40, 20), true);
		Projectile hit = go.AddComponent<Projectile> ();
		hit.melee = true;
		hit.damage = 100;
	}

	/// <summary>A melee character's hit: the trigger "Attack" in front of it, which Player.StartMelee turns on and
	/// FinishMelee off (the clip's events).</summary>
	static Attack MeleeAttack (GameObject character)
	{
		GameObject go = Obj ("Attack", character);
		go.transform.localPosition = new Vector3 (30, 0, 0);
		Box (go, new Vector3 (30, 30, 20), true);
		return go.AddComponent<Attack> ();
	}

	/// <summary>A portal's character prefabs: one for each of its fields, prefabMordecai .. prefabDeath (prefabHiFiveGhost
	/// for HighFiveGhost) and prefabGolfCart, the golf cart power-up's leader; built once, or those of sharedWith.</summary>
	static void Characters (Portal p, Portal sharedWith)
	{
		foreach (Player.Type type in Enum.GetValues (typeof (Player.Type))) {
			string name = type == Player.Type.HighFiveGhost ? "HiFiveGhost" : Player.TypeToName (type);
			FieldInfo field = typeof (Portal).GetField ("prefab" + name);
			field.SetValue (p, sharedWith != null ? field.GetValue (sharedWith) : Character (type));
		}
	}

	/// <summary>A projectile prototype in the scene, tagged "Attack" (the portal finds it by name and hides it), with its
	/// small and large shots "bulletSmall" and "bulletLarge" (the large one while the strength power-up lasts) and the power
	/// shot "PowerShot" (off; a fully upgraded character's shots show it).</summary>
	public static GameObject ProjectileProto (string name)
	{
		GameObject go = Obj (name);
		go.tag = "Attack";
		go.AddComponent<Rigidbody> ().useGravity = false;
		Box (go, new Vector3 (10, 10, 20), false);
		Projectile p = go.AddComponent<Projectile> ();
		p.prototype = true;
		p.speed = 300;
		p.timed = true;
		p.lifeTime = 2;
		p.disableTime = 2;
		p.bulletSmall = Sprite ("bulletSmall", go);
		p.bulletLarge = Sprite ("bulletLarge", go);
		PowerShot (p);
		return go;
	}

	/// <summary>A shot's power shot "PowerShot": off, shown on a fully upgraded character's shots.</summary>
	static void PowerShot (Projectile p)
	{
		p.upgradeObject = Obj ("PowerShot", p.gameObject);
		p.upgradeObject.SetActive (false);
	}

	/// <summary>The enemy types that each chapter's waves bring, in turn (chapter 1 first).</summary>
	public static readonly NPC.Type[][] ChapterEnemies = {
		new [] { NPC.Type.GhostIce },
		new [] { NPC.Type.GhostIce, NPC.Type.GhostOrange, NPC.Type.GhostLLCool },
		new [] { NPC.Type.GhostIceReskin, NPC.Type.GhostOrange, NPC.Type.GhostBasketball },
		new [] { NPC.Type.GhostOrangeReskin, NPC.Type.GhostLLCool, NPC.Type.GhostCharger },
		new [] { NPC.Type.GhostIceReskin, NPC.Type.GhostOrangeReskin, NPC.Type.GhostBasketball },
	};

	/// <summary>The type that each enraging type turns into.</summary>
	public static readonly Dictionary<NPC.Type, NPC.Type> Enraged = new Dictionary<NPC.Type, NPC.Type> {
		{ NPC.Type.GhostIceReskin, NPC.Type.GhostIceReskinEnraged },
		{ NPC.Type.GhostOrange, NPC.Type.GhostOrangeEnraged },
		{ NPC.Type.GhostOrangeReskin, NPC.Type.GhostOrangeReskinEnraged },
	};

	/// <summary>A prefab of every enemy type (each NPC.Type but the boss and the hot dog guy, GhostIce first) and the
	/// chapter's ten levels, whose spawner brings its enemies at the door.</summary>
	static void Enemies (SpawnController sc, int chapter, Transform door)
	{
		foreach (NPC.Type type in Enum.GetValues (typeof (NPC.Type)))
			if (type != NPC.Type.Jebediah && type != NPC.Type.HotDogGuy) sc.npcPrefabs.Add (Enemy (type).transform);
		for (int n = 1; n <= 10; n++) sc.levels.Add (Level (chapter, n, door));
	}

	/// <summary>An enemy prefab of a type, tagged "Enemy", its model a renderer (whose material the hit flash tints); an
	/// enraging type names its enraged type, the thrower has its ball (a prefab: the portals hide the scene's objects
	/// tagged "Attack").</summary>
	public static GameObject Enemy (NPC.Type type)
	{
		GameObject go = Obj ("NPC_" + type);
		go.tag = "Enemy";
		go.AddComponent<Rigidbody> ().isKinematic = true;
		Box (go, new Vector3 (30, 30, 20), false);
		go.AddComponent<Effects> ();
		NPC npc = go.AddComponent<NPC> ();
		npc.type = type;
		if (Enraged.ContainsKey (type)) npc.enrageType = Enraged [type];
		if (type == NPC.Type.GhostBasketball) npc.projectilePrefab = Engine.Prefab (ProjectileProto ("Basketball"));
		npc.prototype = true;
		npc.health = 10;
		npc.hurtClips = new AudioClip[] { new AudioClip () };
		npc.deathClips = new AudioClip[] { new AudioClip () };
		npc.hitParticle = Engine.Prefab (Obj ("HitParticle")).transform;
		npc.explosionPrefab = Engine.Prefab (Obj ("Explosion"));
		npc.animatorGameObject = Obj ("Model", go);
		npc.animator = npc.animatorGameObject.AddComponent<Animator> ();
		npc.animatorGameObject.AddComponent<MeshRenderer> ().sharedMaterial = new Material ((Shader)null);
		return Engine.Prefab (go);
	}

	/// <summary>Level data of a chapter: level n lasts 40 s with one wave of three enemies along "path1", the chapter's
	/// types in turn (ChapterEnemies, named by type), those with an enraged type enraging, and from level 2 a seeker of
	/// the chapter's first type; level 10 is endless; chapter 1's level 1 has no hot dog guy; chapter 5's levels bring the
	/// walking boss.</summary>
	public static SpawnLevel Level (int chapter, int n, Transform door)
	{
		SpawnLevel level = new SpawnLevel ();
		level.level = n;
		level.timed = n != 10;
		level.length = 40;
		level.playerType = Player.Type.Mordecai;
		if (chapter == 1 && n == 1) level.hotDogGuyCap = 0;
		level.bossWalkingEnabled = chapter == 5;
		SpawnWave wave = new SpawnWave ();
		wave.name = "wave1";
		wave.length = 0;
		SpawnSpawner spawner = new SpawnSpawner ();
		spawner.door = door;
		spawner.pathnames.Add ("path1");
		spawner.pathTime = 8;
		spawner.rate = 3;
		spawner.cap = 3;
		spawner.enemiesTotal = 3;
		foreach (NPC.Type type in ChapterEnemies [chapter - 1]) {
			SpawnEnemy e = new SpawnEnemy ();
			e.cap = 3;
			e._cap = 3;
			e.canEnrage = Enraged.ContainsKey (type);
			e.objectVars.Add (new SpawnEnemyVars { type = type });
			spawner.enemies.Add (e);
		}
		if (n > 1) Seeker (spawner, ChapterEnemies [chapter - 1] [0]);
		wave.spawners.Add (spawner);
		level.waves.Add (wave);
		return level;
	}

	/// <summary>A seeker among a spawner's enemies: one more enemy of a type that chases the leader (SpawnEnemy.canSeek,
	/// at its default seek speeds) instead of following the path.</summary>
	static void Seeker (SpawnSpawner spawner, NPC.Type type)
	{
		SpawnEnemy e = new SpawnEnemy ();
		e.canSeek = true;
		e.objectVars.Add (new SpawnEnemyVars { type = type });
		spawner.enemies.Add (e);
		spawner.enemiesTotal++;
	}

	/// <summary>A timed pickup prefab: it blinks its "Blink" child, then expires; the death sandwich's "Blast" sets off a
	/// melee hit all around it when picked up.</summary>
	public static GameObject PickupPrefab (string name, Pickup.Type type)
	{
		GameObject go = Obj (name);
		go.AddComponent<Rigidbody> ();
		// a solid capsule: the pickup is collected on a collision and floats down onto the ground
		CapsuleCollider c = go.AddComponent<CapsuleCollider> ();
		c.radius = 6;
		c.height = 12;
		Pickup p = go.AddComponent<Pickup> ();
		p.type = type;
		p.floats = true;
		p.timed = true;
		p.blinkSprite = Obj ("Blink", go);
		if (type == Pickup.Type.DeathSandwich) p.activateCollider = Blast (go);
		return Engine.Prefab (go);
	}

	/// <summary>An effect prefab that goes by itself after a second (SelfDestruct).</summary>
	static GameObject Effect (string name)
	{
		GameObject go = Obj (name);
		go.AddComponent<SelfDestruct> ();
		return Engine.Prefab (go);
	}

	/// <summary>Death's attack fire "DeathAttackFire": a melee hit where the attack lands, with its fully upgraded look
	/// "PowerShot" (off), gone after a second.</summary>
	static GameObject DeathAttackFire ()
	{
		GameObject go = Effect ("DeathAttackFire");
		go.AddComponent<Rigidbody> ().isKinematic = true;
		Box (go, new Vector3 (30, 30, 20), true);
		Projectile fire = go.AddComponent<Projectile> ();
		fire.melee = true;
		PowerShot (fire);
		return go;
	}

	/// <summary>The death sandwich's blast: a melee trigger over the screen, off until the pickup.</summary>
	static GameObject Blast (GameObject sandwich)
	{
		GameObject go = Obj ("Blast", sandwich);
		go.AddComponent<Rigidbody> ().isKinematic = true;
		Box (go, new Vector3 (2000, 2000, 100), true);
		Projectile blast = go.AddComponent<Projectile> ();
		blast.melee = true;
		blast.damage = 100;
		go.SetActive (false);
		return go;
	}

	/// <summary>The hot dog guy: a trigger the leader walks into to open his shop.</summary>
	static GameObject HotDogGuy ()
	{
		GameObject go = Obj ("HotDogGuy");
		go.AddComponent<Rigidbody> ().isKinematic = true;
		// clear of the floor: a trigger on the floor gets its stay there, and his shop check runs once per 0.1 s of stays
		Box (go, new Vector3 (30, 30, 20), true);
		NPC npc = go.AddComponent<NPC> ();
		npc.type = NPC.Type.HotDogGuy;
		npc.health = 1;
		npc.explosionPrefab = Engine.Prefab (Obj ("Explosion"));
		npc.animatorGameObject = Obj ("Model", go);
		npc.animator = npc.animatorGameObject.AddComponent<Animator> ();
		return Engine.Prefab (go);
	}

	/// <summary>The hot dog guy's shop "HotDogGuyShop" (Game.shopInGame): its clips (their ends call its AnimationCallback),
	/// particles, and under "Items" the slots "Item1".."Item3" and the close button "Close".</summary>
	static GameObject HotDogGuyShop (GameObject parent)
	{
		GameObject go = Obj ("HotDogGuyShop", parent);
		GUIScreen s = go.AddComponent<GUIScreen> ();
		s.hotDogGuyShop = true;
		s.particleSystemObject = Obj ("Particles", go);
		s.particleSystemObject.AddComponent<ParticleSystem> ();
		Animation a = go.AddComponent<Animation> ();
		foreach (string c in new [] { "HotdogGuy_Shop_intro", "HotdogGuy_Shop_outro", "HotdogGuy_Shop_outro_purchased" }) a.AddClip (new AnimationClip { name = c }, c);
		go.AddComponent<AnimationCallback> ();
		GameObject items = Obj ("Items", go);
		GameObject[] slots = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			slots [i] = Button ("Item" + (i + 1), ShopButton.Type.None, items).gameObject;
			Box (slots [i], new Vector3 (40, 40, 1), true).enabled = false;
		}
		s.hotDogGuyShopItem1 = slots [0];
		s.hotDogGuyShopItem2 = slots [1];
		s.hotDogGuyShopItem3 = slots [2];
		s.hotDogGuyShopCloseButton = Button ("Close", ShopButton.Type.CloseShopInGame, items).gameObject;
		go.SetActive (false);
		return go;
	}

	/// <summary>Chapter 5's boss: the walking boss prefab (PickupManager.prefabJebediah) on the paths "bossA"/"bossB", the
	/// big head "BigHead" (its clips' ends call its AnimationCallback) and the attack platforms "Platform0"/"Platform1"
	/// (each an Animation, whose sound event calls its AnimationCallback).</summary>
	static void Boss (PickupManager pm)
	{
		pm.prefabJebediah = Jebediah ();
		BossPath ("bossA", new Vector3 (300, 20, 0), new Vector3 (-300, 20, 0));
		BossPath ("bossB", new Vector3 (-300, 20, 0), new Vector3 (300, 20, 0));
		pm.bossBigHead = Obj ("BigHead", pm.gameObject);
		Animation head = pm.bossBigHead.AddComponent<Animation> ();
		foreach (string c in new [] { "intro", "laugh", "idle" }) head.AddClip (new AnimationClip { name = "Stage5_JBigHead_" + c }, "Stage5_JBigHead_" + c);
		pm.bossBigHead.AddComponent<AnimationCallback> ();
		pm.bossBigHead.SetActive (false);
		for (int i = 0; i < 2; i++) {
			GameObject platform = Obj ("Platform" + i, pm.gameObject);
			platform.AddComponent<Animation> ();
			platform.AddComponent<AnimationCallback> ();
			platform.SetActive (false);
			pm.attackPlatforms.Add (platform.transform);
		}
	}

	static void BossPath (string name, Vector3 from, Vector3 to)
	{
		iTweenPath path = Add<iTweenPath> (name);
		path.pathName = name;
		path.nodes = new List<Vector3> { from, to };
		path.nodeCount = 2;
	}

	/// <summary>The walking boss: capsule; the model's fade, attack and outro clips, whose ends call the model's
	/// AnimationCallback (its target the boss); the spin, light and NPC animations; the four beams (NPCAttack) that its
	/// attack turns on.</summary>
	static GameObject Jebediah ()
	{
		GameObject go = Obj ("Jebediah");
		go.tag = "Enemy";
		go.AddComponent<Rigidbody> ().isKinematic = true;
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider> ();
		capsule.radius = 20;
		capsule.height = 60;
		go.AddComponent<Effects> ();
		NPC npc = go.AddComponent<NPC> ();
		npc.type = NPC.Type.Jebediah;
		npc.prototype = true;
		npc.pathTime = 8;
		npc.pathnames.Add ("bossA");
		npc.pathnames.Add ("bossB");
		npc.hurtClips = new AudioClip[] { new AudioClip () };
		npc.explosionPrefab = Engine.Prefab (Obj ("BossExplosion"));
		npc.animatorGameObject = Obj ("Model", go);
		Animation clips = npc.animatorGameObject.AddComponent<Animation> ();
		foreach (string c in new [] { "FadeIn", "FadeOut", "Attack", "Attack_Outro" }) clips.AddClip (new AnimationClip { name = "Jebidiah_Fullbody_" + c }, "Jebidiah_Fullbody_" + c);
		npc.animatorGameObject.AddComponent<AnimationCallback> ().target = go;
		npc.animator = npc.animatorGameObject.AddComponent<Animator> ();
		npc.prefabSpinAnimation = Obj ("Spin", go);
		npc.prefabSpinAnimation.AddComponent<tk2dSpriteAnimator> ();
		npc.prefabNPCAnimation = Obj ("NPCAnimation", go);
		npc.prefabLightFXAnimation = Obj ("LightFX", go);
		npc.prefabNPCAttackObjects = Obj ("Beams", go);
		GameObject[] beams = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			beams [i] = Obj ("Beam" + i, npc.prefabNPCAttackObjects);
			beams [i].AddComponent<Rigidbody> ().isKinematic = true;
			// down and up: upright; left and right: level with the boss
			Box (beams [i], i < 2 ? new Vector3 (20, 300, 20) : new Vector3 (300, 20, 20), false);
			beams [i].AddComponent<NPCAttack> ();
		}
		npc.prefabNPCAttackDown = beams [0];
		npc.prefabNPCAttackUp = beams [1];
		npc.prefabNPCAttackLeft = beams [2];
		npc.prefabNPCAttackRight = beams [3];
		return Engine.Prefab (go);
	}

	static Portal PortalObj (string name, string type, Game game, GameObject container, Portal sharedWith = null)
	{
		GameObject go = Obj (name);
		go.transform.position = new Vector3 (200, 20, 0);
		Box (go, new Vector3 (30, 40, 20), true).enabled = false;   // armed when its intro ends (Portal.Done)
		Portal p = go.AddComponent<Portal> ();
		p.game = game;
		p.portalType = type;
		p.portalDelay = 5;
		p.animationSprite = Add<tk2dAnimatedSprite> ("Sprite", go);
		p.animationFBX = Obj ("Model", go);
		p.portalsContainer = container;
		p.portalClosedParticles = Obj ("ClosedParticles", go);
		p.portalClosedParticles.AddComponent<ParticleSystem> ();
		p.prefabExplosion = Engine.Prefab (Obj ("Explosion"));
		Characters (p, sharedWith);
		p.tutorialGreenPortal = Obj ("TutorialGreenPortal");   // where the tutorial's green portal opens (ahead of the spawn)
		p.tutorialGreenPortal.transform.position = new Vector3 (120, 20, 0);
		p.tutorialPurplePortal = Obj ("TutorialPurplePortal", go);
		return p;
	}

	/// <summary>Chapter 1's scene.</summary>
	public static void Chapter () { Chapter (1); }

	/// <summary>The scene of a chapter (1 to 5): its level data, and in chapter 5 the boss.</summary>
	public static void Chapter (int chapter)
	{
		GameObject cam = MainCamera (160);
		cam.AddComponent<CameraFollow> ();

		Game game = Add<Game> ("Game");
		game.cameraObject = cam;
		GameParts (game);

		// the three pads, on screen fractions
		PlayerJoystick.TouchType[] types = { PlayerJoystick.TouchType.touchMove, PlayerJoystick.TouchType.touchFire, PlayerJoystick.TouchType.touchJump };
		string[] padNames = { "PadMove", "PadFire", "PadJump" };
		for (int i = 0; i < 3; i++) {
			GameObject pad = Obj (padNames [i]);
			pad.AddComponent<GUITexture> ();
			pads [i] = pad.AddComponent<PlayerJoystick> ();
			pads [i].touchType = types [i];
			pads [i].touchPad = true;
		}

		// the floor and the spawn point
		GameObject floor = Obj ("Floor");
		floor.tag = "Floor";
		floor.transform.position = new Vector3 (0, -10, 0);
		Box (floor, new Vector3 (4000, 20, 100), false);
		Obj ("PlayerSpawn").transform.position = SpawnPoint;

		// the scene's stand-in character until the green portal brings the level's one
		GameObject placeholder = Obj ("PlayerPlaceholder");
		placeholder.AddComponent<Rigidbody> ().isKinematic = true;
		Box (placeholder, new Vector3 (20, 40, 20), false);
		Player pp = placeholder.AddComponent<Player> ();
		pp.moveTouchPad = pads [0];
		pp.fireTouchPad = pads [1];
		pp.jumpTouchPad = pads [2];
		pp.playerModel = Obj ("Model", placeholder);
		pp.playerAnimator = pp.playerModel.AddComponent<Animator> ();
		pp.playerArrow = Obj ("Arrow", placeholder);
		game.playersInGame.Add (placeholder.transform);

		// the shots of the characters who shoot, found by name
		foreach (Player.Type type in Enum.GetValues (typeof (Player.Type)))
			if (!Melee (type) && type != Player.Type.GolfCart) ProjectileProto ("Projectile" + type);

		// enemies: a door and a path across the floor
		GameObject door = Obj ("Door");
		door.transform.position = new Vector3 (500, 20, 0);
		iTweenPath path = Add<iTweenPath> ("Path1");
		path.pathName = "path1";
		path.nodes = new List<Vector3> { new Vector3 (500, 20, 0), new Vector3 (-100, 20, 0) };
		path.nodeCount = 2;

		SpawnController sc = Add<SpawnController> ("SpawnController");
		Enemies (sc, chapter, door.transform);
		game.spawnController = sc;

		// portals
		GameObject portals = Obj ("Portals");
		for (int i = 0; i < 3; i++) Obj ("Portal" + i, portals).transform.position = new Vector3 (60 + 60 * i, 20, 0);
		Portal green = PortalObj ("PortalGreen", "Green", game, portals);
		game.greenPortalPrefab = green.gameObject;
		PortalObj ("PortalPurple", "Purple", game, portals, green);   // the same character prefabs

		// pickups
		PickupManager pm = Add<PickupManager> ("PickupManager");
		pm.spawnLocations = Obj ("PickupLocations", pm.gameObject);
		Obj ("Location1", pm.spawnLocations).transform.position = new Vector3 (150, 20, 0);
		pm.hotDogGuyLocations = Obj ("HotDogGuyLocations", pm.gameObject);
		Obj ("Location1", pm.hotDogGuyLocations).transform.position = new Vector3 (250, 20, 0);
		pm.prefabCoin = PickupPrefab ("Coin", Pickup.Type.Coin);
		pm.prefabDeathSandwich = PickupPrefab ("DeathSandwich", Pickup.Type.DeathSandwich);
		pm.prefabPowerUpPickle = PowerUp ("PowerUp_Pickle", "PowerUp_Pickle_Activation");   // handed to Game at its Start
		pm.prefabPowerUpSpeed = PowerUp ("PowerUp_Speed", "PowerUp_Speed");
		pm.prefabPowerUpStrength = PowerUp ("PowerUp_Strength", "PowerUp_Strength");
		pm.prefabHotDogGuy = HotDogGuy ();
		pm.prefabPicklesExplosion = Engine.Prefab (Obj ("PicklesExplosion"));
		pm.prefabCriticalHit = Effect ("CriticalHit");
		Text ("Text", pm.prefabCriticalHit);
		pm.prefabDeathAttackFire = DeathAttackFire ();
		if (chapter == 5) Boss (pm);

		// HUD and screens
		GameObject gui = Obj ("GUI");
		game.gameUI = Obj ("GameUI", gui);
		GameComponent hud = game.gameUI.AddComponent<GameComponent> ();
		Fill (hud);
		Text ("StageLabel", game.gameUI).AddComponent<TextUpdate> ().type = TextUpdate.Type.StageStartNumber;
		hud.gameUIPowerUpKeyboardButtonFill.AddComponent<tk2dClippedSprite> ();
		hud.gameUIPowerUpGolfCartButtonFill.AddComponent<tk2dClippedSprite> ();
		hud.gameUIPowerUpDoubleJumpFill.AddComponent<tk2dClippedSprite> ();
		hud.gameUIPowerUpDoubleJumpActivate.AddComponent<Animation> ();
		game.controlsUI = Obj ("ControlsUI", gui);
		Fill (game.controlsUI.AddComponent<GameComponent> ());
		game.almostThereScreen = ScreenObj ("AlmostThereScreen", gui, false);
		game.stageClearScreen = ScreenObj ("StageClearScreen", gui, false);
		game.gameOverScreen = ScreenObj ("GameOverScreen", gui, false);
		game.gameOverScreen.AddComponent<GameControllerSelection> ();
		GameOverButtons (game.gameOverScreen);
		game.pauseScreen = ScreenObj ("PauseScreen", gui, false);
		game.shopInGame = HotDogGuyShop (gui);
		game.resultsScreen = ScreenObj ("ResultsScreen", gui, true);
		Button ("OpenPowerUpShop", ShopButton.Type.OpenPowerUpShop, gui);
		HudButtons (game);
		TutorialObj (gui, chapter);
		Background ();
		Props ();
		WayPoints ();
		GameplayCamera ();
	}

	/// <summary>The HUD's power-up buttons "PowerUpKeyboard", "PowerUpGolfCart" and "PowerUpDoubleJump" on its power-up
	/// shelf, its "Pause" button, and the pause screen's "Resume" button; the shelf's pad selection (PowerUpShelf) goes
	/// through a "Brackets" marker on each, the pause button first with its pad shortcut "Button" (UIEvent Pause). The pops box count gets a group of its own
	/// ("PopsBoxGroup"), which the game hides while there is no pops box (the label's parent), so the HUD stays.</summary>
	static void HudButtons (Game game)
	{
		GameComponent hud = game.gameUI.GetComponent<GameComponent> ();
		hud.gameUIPopsBoxLabel.transform.parent = Obj ("PopsBoxGroup", game.gameUI).transform;
		GameObject shelf = hud.gameUIPowerUpShelfGroup;
		GameControllerSelection pad = shelf.AddComponent<GameControllerSelection> ();
		pad.selectionType = GameControllerSelection.ControllerSelectionType.PowerUpShelf;
		GameObject pause = Button ("Pause", ShopButton.Type.Pause, game.gameUI).gameObject;
		pad.selections.Add (Obj ("Brackets", pause).transform);
		Obj ("Button", pause).AddComponent<UIEvent> ().type = UIEvent.Type.Pause;
		foreach (ShopButton.Type type in new [] { ShopButton.Type.PowerUpKeyboard, ShopButton.Type.PowerUpGolfCart, ShopButton.Type.PowerUpDoubleJump })
			pad.selections.Add (Obj ("Brackets", Button (type.ToString (), type, shelf).gameObject).transform);
		Button ("Resume", ShopButton.Type.Resume, game.pauseScreen);
	}

	/// <summary>The tutorial "Tutorial" with its steps "Step0".."Step15" (the indices that Tutorial shows), on in chapter 1's
	/// scene (Tutorial itself keeps it to the levels it teaches in).</summary>
	static void TutorialObj (GameObject gui, int chapter)
	{
		Tutorial t = Add<Tutorial> ("Tutorial", gui);
		t.tutorialOn = chapter == 1;
		for (int i = 0; i < 16; i++) t.steps.Add (Obj ("Step" + i, t.gameObject).transform);
	}

	/// <summary>The background "Background": the layer "ParallaxLayer" (Parallax, at half the camera's x speed), the far
	/// layer "BackgroundLayer" (BackgroundParallax) and the tracker "Tracker" (TrackPlayer), on its ellipse (radii 10, 5)
	/// round (300, 150) at the side facing the leader.</summary>
	static void Background ()
	{
		GameObject bg = Obj ("Background");
		Add<Parallax> ("ParallaxLayer", bg).speedX = 0.5f;
		Add<BackgroundParallax> ("BackgroundLayer", bg);
		TrackPlayer t = Add<TrackPlayer> ("Tracker", bg);
		t.startingPosition = new Vector3 (300, 150, 0);
		t.a = 10;
		t.b = 5;
	}

	/// <summary>The level's props that pause freezes: the particles "Sparks" (GameParticle) and the sign "Sign", a legacy
	/// animation with its clip "wave" (GameAnimation).</summary>
	static void Props ()
	{
		Add<ParticleSystem> ("Sparks").gameObject.AddComponent<GameParticle> ();
		Animation sign = Add<Animation> ("Sign");
		sign.AddClip (new AnimationClip { name = "wave" }, "wave");
		sign.gameObject.AddComponent<GameAnimation> ();
	}

	/// <summary>The waypoints "WayPoints" (WayPointAIManager over its own children): "WayPoint1" on the enemies' path and
	/// "WayPoint2" at the spawn point, linked to it; each records the last character or enemy that touched it.</summary>
	static void WayPoints ()
	{
		WayPointAIManager manager = Add<WayPointAIManager> ("WayPoints");
		manager.waypoints = manager.gameObject;
		GameObject onPath = Obj ("WayPoint1", manager.gameObject);
		onPath.transform.position = new Vector3 (400, 20, 0);
		onPath.AddComponent<WayPoint> ();
		GameObject atSpawn = Obj ("WayPoint2", manager.gameObject);
		atSpawn.transform.position = SpawnPoint;
		atSpawn.AddComponent<WayPoint> ().connections.Add (onPath.transform);
	}

	/// <summary>The gameplay camera rig "Follow" (SmoothFollow): its three linked cameras "Cam0".."Cam2" (it starts on the
	/// third), the tk2d camera "GameplayCamera" that it keeps centred on its target, and that target, which no script
	/// sets (the inspector's part): the spawn point "PlayerSpawn".</summary>
	static void GameplayCamera ()
	{
		SmoothFollow follow = Add<SmoothFollow> ("Follow");
		follow.linkedCameras = new [] { Obj ("Cam0", follow.gameObject), Obj ("Cam1", follow.gameObject), Obj ("Cam2", follow.gameObject) };
		follow.Selectedtk2dCamera = Add<tk2dCamera> ("GameplayCamera").gameObject;
		follow.target = GameObject.Find ("PlayerSpawn").transform;
	}

	/// <summary>A power-up's effect object (off until used) with its clip on the child the game plays.</summary>
	static GameObject PowerUp (string child, string clip)
	{
		GameObject go = Obj (child + "Effect");
		Obj (child, go).AddComponent<Animation> ().AddClip (new AnimationClip { name = clip }, clip);
		go.SetActive (false);
		return go;
	}

	static void ResultsButton (GameObject button, ShopButton.Type type)
	{
		button.AddComponent<tk2dUIItem> ();
		button.AddComponent<ShopButton> ().type = type;
	}

	/// <summary>The game over screen's buttons "Retry" and "Menu" (ShopButton acts on them by name) and "Upgrades", which
	/// opens the upgrade shop (where Skip is offered after a loss).</summary>
	static void GameOverButtons (GameObject screen)
	{
		ResultsButton (Obj ("Retry", screen), ShopButton.Type.Retry);
		ResultsButton (Obj ("Menu", screen), ShopButton.Type.MainMenu);
		ResultsButton (Obj ("Upgrades", screen), ShopButton.Type.ShowUpgrades);
	}

	/// <summary>The results screen's clips (on its animationObject, which has an AnimationCallback for their events).</summary>
	public static readonly string[] ResultsClips = { "results_intro", "results_finish_icontrigger", "results_ghost_icontrigger",
		"results_portals_icontrigger", "results_largeGhost_countupintro", "results_largePortal_countupintro", "results_outro" };

	static GameObject ScreenObj (string name, GameObject parent, bool results)
	{
		GameObject go = Obj (name, parent);
		if (results) {
			GUIScreen s = go.AddComponent<GUIScreen> ();
			s.resultsScreen = true;
			go.AddComponent<GameControllerSelection> ();
			s.ButtonMenu = Obj ("Menu", go);
			s.ButtonRetry = Obj ("Retry", go);
			s.ButtonNext = Obj ("Next", go);
			Fill (s);
			Animation a = s.animationObject.AddComponent<Animation> ();
			foreach (string clip in ResultsClips) a.AddClip (new AnimationClip { name = clip }, clip);
			s.animationObject.AddComponent<AnimationCallback> ();
			foreach (GameObject g in new [] { s.StarGold1, s.StarGold2, s.StarGold3, s.resultsScreenStarReward1, s.resultsScreenStarReward2, s.resultsScreenStarReward3 })
				g.SetActive (false);
			ResultsButton (Obj ("NextScreen", go), ShopButton.Type.NextScreen);
			ResultsButton (s.ButtonMenu, ShopButton.Type.MainMenu);
			ResultsButton (s.ButtonRetry, ShopButton.Type.Retry);
			ResultsButton (s.ButtonNext, ShopButton.Type.Next);
		} else {
			go.AddComponent<AnimationCallback> ();
		}
		go.SetActive (false);
		return go;
	}
}
