/*
 * Drives the menu scene through the test engine and checks what it shows and where its buttons
 * lead: camera and tk2d scaling, the title models, localized labels and logos, chapter and level
 * selection with their star locks, the CN menu's screens and shops, the web view, and the return
 * to a chapter page. MenuScene holds the steps several tests share: building the menu and stepping
 * its first frame, finding a named child, clicking it, reading the shop message box's title, and
 * writing chapter 1 star scores. Each test starts from MenuScene.Build or the base class's Build,
 * then taps, steps Frames and asserts on the state that results. The asserts that follow a tap
 * step no frame, so each tap's effect is expected at once.
 */
using UnityEngine;
using Xunit;

/// <summary>The example's menu and what its tests read there.</summary>
static class MenuScene
{
	/// <summary>Builds the menu and steps its first frame.</summary>
	public static MainMenu Build ()
	{
		// The scene is built first; then one step of 1/30 s runs the menu's first frame, and only
		// after that is MainMenu.menu read and returned.
		Engine.BuildScene (Scenes.Menu);
		Engine.Run (1, 1f / 30f);
		return MainMenu.menu;
	}

	/// <summary>
	/// Transform.Find takes a name or a slash path below parent and returns null when nothing
	/// matches, so a missing child ends in a NullReferenceException here rather than a null result.
	/// </summary>
	public static GameObject Child (GameObject parent, string name) { return parent.transform.Find (name).gameObject; }

	/// <summary>
	/// Clicks the child's tk2dUIItem directly, with no touch input, so the button's handler runs
	/// the way a tap would run it.
	/// </summary>
	public static void Tap (GameObject parent, string name) { Child (parent, name).GetComponent<tk2dUIItem> ().SimulateClick (); }

	/// <summary>
	/// committedText is the text the title mesh last committed; tests read it to tell which dialog
	/// the shared shop message box is showing.
	/// </summary>
	public static string BoxTitle () { return Game.game.shopMessageBox.GetComponent<MessageBox> ().title.GetComponent<tk2dTextMesh> ().committedText; }

	/// <summary>Gives every normal level of chapter 1 up to last its three stars (portal, ghost and completed).</summary>
	public static void Stars (int last)
	{
		// l runs from 1 to last inclusive, so Stars (7) covers levels 1 to 7; at three stars each
		// that gives 7 × 3 = 21, the total the lock test expects.
		for (int l = 1; l <= last; l++) {
			// Score and Toasted both get 9999, and CompleteLevel then records the level as done,
			// so each level gets all three of its stars.
			PlayerPrefs.SetInt ("Chapter_1_Level_" + l + "_Score", 9999);
			PlayerPrefs.SetInt ("Chapter_1_Level_" + l + "_Toasted", 9999);
			ScoreSystem.CompleteLevel (1, l);
		}
	}
}

public class MenuTests : EngineTest
{
	[Fact]
	public void MenuAndLevelFitTheCameraAndTk2dScaleToTheScreen ()
	{
		// 1136x640 on "2x" is the reference: the size stays, tk2d scales by 2
		MainMenu menu = MenuScene.Build ();
		tk2dCameraResolutionOverride o = menu.cameraObject.GetComponent<tk2dCamera> ().resolutionOverride [0];
		Assert.Equal (1f, Camera.main.orthographicSize, 4);
		Assert.Equal (2f, o.scale, 4);
		Assert.Equal (1136, o.width);

		// a level at 2048x1536 on "4x" fits by height: 1536/4 = 384 against 320
		Engine.Reset ();
		// The menu is cleared by Engine.Reset, and the screen size and the "4x" platform are set
		// before the chapter is built, so its camera starts out with them.
		Screen.SetResolution (2048, 1536, true);
		tk2dSystem.CurrentPlatform = "4x";
		Build (Scenes.Chapter);
		o = Game.game.cameraObject.GetComponent<tk2dCamera> ().resolutionOverride [0];
		// Worked through: 1536 / 4 = 384 units high, 384 / 320 = 1.2, so the half-height of 160
		// becomes 160 × 1.2 = 192.
		Assert.Equal (160f * 1.2f, Camera.main.orthographicSize, 3);
		Assert.Equal (4f, o.scale, 4);
		Assert.Equal (1536, o.height);
		// lastScaleFactor keeps the scale the level used, the same 4 as the override.
		Assert.Equal (4f, Game.lastScaleFactor, 4);
	}

	[Fact]
	public void TheTitleModelsSwapTheirTextureToThePlatformsOneWhenShown ()
	{
		MenuScene.Build ();
		Frames (5);   // the title's animator with its models shows 0.1 s in
		ResolutionAdjust ra = GameObject.Find ("TitleScreenAnimator/MordecaiModel").GetComponent<ResolutionAdjust> ();
		// The suffix _2x matches the reference platform the menu builds with; both the name the
		// component reports and the loaded texture's own name must carry it.
		Assert.Equal ("mordecai_c1_2x", ra.CurrentTextureName ());
		Assert.Equal ("mordecai_c1_2x", ra.CurrentTexture.name);
		Assert.True (ra.GetComponent<MeshRenderer> ().enabled);
	}

	[Fact]
	public void ALabelShowsItsKeysTextLowercasedInEnglishAndKeepsItForAMissingKey ()
	{
		MenuScene.Build ();
		Scenes.Tap ("settings");
		Frames (1);
		GameObject label = GameObject.Find ("ResetData/Label");
		tk2dTextMesh mesh = label.GetComponent<tk2dTextMesh> ();
		// The key's English text arrives lowercased, and the label also takes a line spacing of
		// -3.
		Assert.Equal ("reset data", mesh.committedText);
		Assert.Equal (-3f, mesh.LineSpacing);

		// An unknown key leaves the text already committed in place instead of blanking it.
		label.GetComponent<LocalizedTk2dTextMesh> ().LocalizeTextMesh ("No_Such_Key");
		Assert.Equal ("reset data", mesh.committedText);
	}

	[Fact]
	public void TheMenuShowsTheEnglishLogoOrTheTranslatedOne ()
	{
		MainMenu menu = MenuScene.Build ();
		Assert.True (menu.LogoSpriteEN.activeSelf);
		// The translated logo is checked through its parent, the group that stays hidden in
		// English.
		Assert.False (menu.LogoSpriteTranslate.transform.parent.gameObject.activeSelf);

		Restart ();
		// The language is switched after Restart and before the build, so the new menu starts out
		// in Spanish.
		Language.SwitchLanguage (LanguageCode.ES);
		menu = MenuScene.Build ();
		Assert.Equal (LanguageCode.ES, SaveSystem.currentLanguage);
		Assert.False (menu.LogoSpriteEN.activeSelf);
		// activeInHierarchy needs every parent active too, so this also shows the group hidden in
		// English is now shown.
		Assert.True (menu.LogoSpriteTranslate.activeInHierarchy);
		Assert.True (menu.MoreCNLogoSpriteTranslate.activeInHierarchy);
	}

	[Fact]
	public void TappingTheChapterThenALevelLoadsTheChaptersSceneAtThatLevel ()
	{
		bool loaded = false;
		// loaded turns true only when the chapter scene is loaded, so the test can tell the level
		// tap really led to a load.
		Engine.RegisterScene (Scenes.ChapterScene, delegate { loaded = true; });
		MainMenu menu = MenuScene.Build ();
		// The chapter tap swaps the chapter scroller for the level buttons and fills the label
		// with the chapter's lowercased name.
		Scenes.Tap (Scenes.ChapterScene);
		Assert.True (menu.levelButtons.activeSelf);
		Assert.False (menu.scroller.activeSelf);
		Assert.Equal ("chapter 1", menu.chapterLabel.GetComponent<tk2dTextMesh> ().committedText);

		Scenes.Tap ("Level_1");
		// The loading screen shows at once; the scene load itself comes on the next frame, after
		// which the scene name and the chapter and level pair are checked.
		Assert.True (menu.loadingScreen.activeSelf);
		Frames (1);
		Assert.True (loaded);
		Assert.Equal (Scenes.ChapterScene, Application.loadedLevelName);
		Assert.Equal (1, ScoreSystem.CurrentChapter);
		Assert.Equal (1, ScoreSystem.CurrentLevel);
	}

	[Fact]
	public void LockedLevelsAndChaptersStayShutUntilTheirStarsAreThere ()
	{
		MainMenu menu = MenuScene.Build ();
		GameObject chapter2 = GameObject.Find ("scene_house");
		Assert.True (MenuScene.Child (chapter2, "Locked").activeSelf);
		// Clicking chapter 2 while it is locked leaves the scroller on page 0.
		chapter2.GetComponent<tk2dUIItem> ().SimulateClick ();
		Assert.Equal (0, menu.scroller.GetComponent<Scroller> ().CurrentPage ());

		Scenes.Tap (Scenes.ChapterScene);
		GameObject endless = GameObject.Find ("Level_10");
		// Level_10 is the endless level; its lock shows the 40 stars it needs.
		Assert.Equal ("40", MenuScene.Child (MenuScene.Child (endless, "Locked"), "LockedText").GetComponent<tk2dTextMesh> ().committedText);
		Assert.Equal ("menus_levelselect_lockedlevel", GameObject.Find ("Level_2").GetComponent<tk2dSprite> ().CurrentSprite.name);
		// A tap on a locked level shows no loading screen, so nothing starts to load.
		Scenes.Tap ("Level_2");
		Assert.False (menu.loadingScreen.activeSelf);

		// back to the chapters: 21 stars open chapter 2 (20 needed) and its level 1; the endless level needs 40
		Scenes.Tap ("Back");
		Assert.True (menu.scroller.activeSelf);
		// With no stars yet, chapter 2's button shows the 20 it needs.
		Assert.Equal ("20", GameObject.Find ("scene_house/StarsNeededGroup/StarsNeeded").GetComponent<tk2dTextMesh> ().committedText);
		// Stars writes PlayerPrefs directly; the scroller is turned off and on so its chapter
		// buttons show the new stars before the asserts.
		MenuScene.Stars (7);
		menu.scroller.SetActive (false);
		menu.scroller.SetActive (true);
		Assert.False (MenuScene.Child (chapter2, "Locked").activeSelf);
		Assert.False (MenuScene.Child (chapter2, "StarsNeededGroup").activeSelf);
		Assert.Equal ("21", GameObject.Find ("StarsTotal").GetComponent<tk2dTextMesh> ().committedText);
		Assert.True (ScoreSystem.CheckUnlockedLevel (2, 1));
		// 21 stars are still under the endless level's 40, so it stays locked.
		Assert.False (ScoreSystem.CheckUnlockedLevel (1, 10));
		chapter2.GetComponent<tk2dUIItem> ().SimulateClick ();
		// Ten frames give the scroll time to reach page 1, chapter 2's page.
		Frames (10);
		Assert.Equal (1, menu.scroller.GetComponent<Scroller> ().CurrentPage ());

		// the scroller's back button goes to the title
		Scenes.Tap ("Back");
		Assert.False (menu.scroller.activeSelf);
		Assert.True (menu.titleScreen.activeSelf);
	}

	[Fact]
	public void WithEveryStageBoughtChapterFivesButtonTurnsToItsPageAndItsLevelLoadsItsScene ()
	{
		bool loaded = false;
		Engine.RegisterScene ("scene_jebidia5", delegate { loaded = true; });
		MainMenu menu = MenuScene.Build ();
		// The product is marked paid before the purchase, and three frames follow before any
		// chapter is tapped, so the unlock has landed when chapter 5 is used.
		AppStore.MarkPaid (SaveSystem.ProdID_Unlock_All_Stages);
		IAP.PurchaseProduct (SaveSystem.ProdID_Unlock_All_Stages);
		Frames (3);
		Scenes.Tap ("scene_jebidia5");
		Frames (10);
		// Pages count from 0, so chapter 5's page is 4; the first tap only scrolls there and the
		// second opens its level list.
		Assert.Equal (4, menu.scroller.GetComponent<Scroller> ().CurrentPage ());

		Scenes.Tap ("scene_jebidia5");
		Assert.Equal ("chapter 5", menu.chapterLabel.GetComponent<tk2dTextMesh> ().committedText);
		Scenes.Tap ("Level_1");
		Frames (1);
		Assert.True (loaded);
		Assert.Equal (5, ScoreSystem.CurrentChapter);
	}

	[Fact]
	public void CNMenuButtonsOpenAndCloseTheirScreens ()
	{
		MainMenu menu = MenuScene.Build ();
		MenuScene.Tap (menu.CNMenu, "credits");
		// Credits replaces the CN menu, and its close button brings the menu back.
		Assert.True (menu.CreditsScreen.activeSelf);
		Assert.False (menu.CNMenu.activeSelf);
		MenuScene.Tap (menu.CreditsScreen, "close");
		Assert.False (menu.CreditsScreen.activeSelf);
		Assert.True (menu.CNMenu.activeSelf);

		MenuScene.Tap (menu.CNMenu, "instructions");
		Assert.True (menu.InstructionsScreen.activeSelf);
		MenuScene.Tap (menu.InstructionsScreen, "close");
		Assert.True (menu.CNMenu.activeSelf);

		// with settings open the other buttons do nothing
		MenuScene.Tap (menu.CNMenu, "settings");
		Assert.True (menu.SettingsScreen.activeSelf);
		MenuScene.Tap (menu.CNMenu, "credits");
		Assert.False (menu.CreditsScreen.activeSelf);
		// CloseSettings is the settings screen's own close button, found by name.
		Scenes.Tap ("CloseSettings");
		Assert.False (menu.SettingsScreen.activeSelf);

		MenuScene.Tap (menu.CNMenu, "ShopButton");
		Assert.True (menu.UpgradeShop.activeSelf);
		Assert.True (menu.UpgradeShopScroller.activeSelf);
		// The upgrade shop and its scroller open in place of the title screen.
		Assert.False (menu.titleScreen.activeSelf);

		// its power-up shop shows the HUD's shelf with the counts, sells, and gives the pad back to the upgrade screen
		Scenes.Tap ("OpenPowerUpShop");
		GameObject shelf = Game.game.gameUI.GetComponent<GameComponent> ().gameUIPowerUpShelfGroup;
		Assert.True (menu.PowerUpShop.activeSelf && shelf.activeSelf);
		// The upgrade shop's pad selection is off while the power-up shop is open, and turns back
		// on when that shop closes.
		Assert.False (menu.UpgradeShop.GetComponent<GameControllerSelection> ().enabled);
		// The expected count is the current one plus the 3 of a 3x pack, taken before buying so
		// earlier counts don't matter.
		int keyboards = SaveSystem.GetCountForPowerUp ("Keyboard") + 3;
		// 250 coins are added for the purchase, which is then confirmed with the message box's
		// right button.
		SaveSystem.AddToTotalLooseChange (250);
		Scenes.Tap ("Keyboard3x");
		Game.game.shopMessageBox.GetComponent<MessageBox> ().ButtonConfirmRight.GetComponent<tk2dUIItem> ().SimulateClick ();
		Assert.Equal (keyboards, SaveSystem.GetCountForPowerUp ("Keyboard"));
		// The shelf shows the new count in its text field right after the purchase.
		Assert.Equal (keyboards.ToString (), MenuScene.Child (shelf, "KeyboardCount").GetComponent<tk2dTextMesh> ().text);
		Scenes.Tap ("ClosePowerUpShop");
		Assert.False (menu.PowerUpShop.activeSelf || shelf.activeSelf);
		Assert.True (menu.UpgradeShop.GetComponent<GameControllerSelection> ().enabled);
		Scenes.Tap ("CloseMenuShop");
		Assert.False (menu.UpgradeShop.activeSelf);
		Assert.True (menu.titleScreen.activeSelf);

		MenuScene.Tap (menu.CNMenu, "close");
		// The CN menu's close hides its common group and leaves the title screen up.
		Assert.False (menu.CNMenuCommon.activeSelf);
		Assert.True (menu.titleScreen.activeSelf);
	}

	[Fact]
	public void PrivacyAndTermsOpenTheWebViewOrTheNoInternetBox ()
	{
		MainMenu menu = MenuScene.Build ();
		MenuScene.Tap (menu.CNMenu, "privacy_policy");
		Assert.EndsWith ("app_privacy.html", WebViewObject.Instance.url);
		Assert.True (WebViewObject.Instance.visible);
		// The web view opens visible on the privacy page with a top margin of 120, and the close
		// button shows with it.
		Assert.Equal (120, WebViewObject.Instance.marginTop);
		Assert.True (menu.CloseWebView.activeSelf);
		Scenes.Tap ("CloseWebView");
		Assert.False (WebViewObject.Instance.visible);
		// Closing hides the view and points it at about:blank.
		Assert.Equal ("about:blank", WebViewObject.Instance.url);
		Assert.False (menu.CloseWebView.activeSelf);

		// With no network the terms page isn't loaded, so the URL stays about:blank, and the shop
		// message box reports the missing connection instead.
		Application.internetReachability = NetworkReachability.NotReachable;
		MenuScene.Tap (menu.CNMenu, "terms_of_use");
		Assert.Equal ("about:blank", WebViewObject.Instance.url);
		Assert.True (Game.game.shopMessageBox.activeSelf);
		Assert.Equal ("No Internet Connection", MenuScene.BoxTitle ());

		// the rating page goes through SocialSystem, which tells the game that it can't open
		Game.game.CloseMessageBox ();
		MenuScene.Tap (menu.CNMenu, "rate_this_game");
		Assert.True (Game.game.shopMessageBox.activeSelf);
		Assert.Equal ("No Internet Connection", MenuScene.BoxTitle ());
	}

	[Fact]
	public void ComingBackFromAChapterOpensItsPageInEnglishToo ()
	{
		// A dirty chapter of 2, set before the build, makes the menu open the scroller on chapter
		// 2's page, index 1, instead of the title, and reset the key to 0.
		PlayerPrefs.SetInt ("Game_Progress_Chapter_Dirty", 2);
		MainMenu menu = MenuScene.Build ();
		Frames (10);
		Assert.False (menu.titleScreen.activeSelf);
		Assert.True (menu.scroller.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("Game_Progress_Chapter_Dirty"));
		Scroller scroller = menu.scroller.GetComponent<Scroller> ();
		Assert.Equal (1, scroller.CurrentPage ());

		// an instant scroll while another scroll runs lands on its own page
		scroller.ScrollToPage (3);
		Frames (1);
		scroller.ScrollToPageInstant (0);
		Frames (10);
		Assert.Equal (0, scroller.CurrentPage ());
	}

	[Fact]
	public void TheStageLabelShowsItsNumberFromTheFirstFrame ()
	{
		// CurrentLevel is set before the build and no frame is stepped, so the label must read
		// "Stage 3" straight from the build.
		ScoreSystem.CurrentLevel = 3;
		Build (Scenes.Chapter);
		Assert.Equal ("Stage 3", GameObject.Find ("StageLabel").GetComponent<tk2dTextMesh> ().committedText);
	}
}
