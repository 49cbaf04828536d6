/*
 * Drives the store and sign-in buttons from the menu scene. An unpaid coin pack fails and gives no
 * coins. A pack marked paid through AppStore.MarkPaid adds coins. The unlock-all product opens
 * chapters, and Restore Purchases returns them after PlayerPrefs are wiped. Store answers arrive
 * over frames, so each purchase is followed by Frames (3) before its checks.
 */
using UnityEngine;
using Xunit;

/// <summary>IAP and SocialSystem: the store and sign-in façades as the menu's buttons reach them.</summary>
public class StoreTests : ShopSceneTest
{
	/// <summary>The menu, with the message box and loading screen that the store's answers show.</summary>
	static Game Menu ()
	{
		Build (Scenes.Menu);
		// Two frames are stepped before Game.game is returned.
		Frames (2);
		return Game.game;
	}

	[Fact]
	public void GetMoreCoinsLeadsToTheCoinStoreWhereAPackTheStoreAnswersUnpaidShowsPurchaseFailedAndGivesNoCoins ()
	{
		Game game = Menu ();
		SaveSystem.AddToTotalLooseChange (150);
		// The total is read after the 150 is added, so the final check proves the failed pack left
		// it unchanged.
		int coins = SaveSystem.TotalLooseChange ();
		game.shopUpgrades.SetActive (true);
		Frames (1);
		Scenes.Tap ("MuscleMan/UnlockGroup/Unlock");
		Assert.Equal ("Not Enough Coins", TextOf (Box.title));
		// Get More Coins turns the same box into the in-app purchases prompt, and confirming it
		// opens the store screen.
		Tap (Box.ButtonGetMoreCoins);
		Assert.Equal (Language.Get ("CostumeBonusSlot_InAppPurchases"), TextOf (Box.title));
		Tap (Box.ButtonConfirmCenter);
		Assert.True (game.iapScreen.activeSelf);
		Frames (1);
		ShopButton pack = GameObject.Find ("CoinPack1").GetComponent<ShopButton> ();

		Tap (pack.gameObject);
		// The loading screen shows at once and is gone three frames later, when the store's answer
		// is shown.
		Assert.True (game.loadingScreen.activeSelf);
		Frames (3);

		Assert.False (game.loadingScreen.activeSelf);
		Assert.True (game.shopMessageBox.activeSelf);
		Assert.Equal (Language.Get ("PurchaseFailed_Header"), TextOf (Box.title));
		Assert.Equal (coins, SaveSystem.TotalLooseChange ());

		// closing: the outro plays, and its end (the clip's event) hides the store
		Tap (Box.ButtonConfirmCenter);
		Scenes.Tap ("CloseIAP");
		GameObject clip = game.iapScreen.GetComponent<GUIScreen> ().animator;
		Assert.True (clip.GetComponent<Animation> ().IsPlaying ("IAP_Outro"));
		// The test calls the clip's end event itself, and that call is what hides the store
		// screen.
		clip.GetComponent<AnimationCallback> ().FinishedIAPOutro ();
		Assert.False (game.iapScreen.activeSelf);
	}

	[Fact]
	public void APaidPurchaseDeliversAndRestoreGivesItBackAfterAReset ()
	{
		Game game = Menu ();
		game.iapScreen.SetActive (true);
		int coins = SaveSystem.TotalLooseChange ();
		AppStore.MarkPaid (SaveSystem.ProdID_Coin_Pack_1);
		Scenes.Tap ("CoinPack1");
		Frames (3);
		// Coin pack 1 adds 2500, so a total of 150 becomes 2650.
		Assert.Equal (coins + 2500, SaveSystem.TotalLooseChange ());
		Assert.Equal ("purchase successful", TextOf (Box.title));
		game.CloseMessageBox ();

		Assert.False (ScoreSystem.CheckUnlockedChapter (5));
		AppStore.MarkPaid (SaveSystem.ProdID_Unlock_All_Stages);
		// The unlock-all product is bought through IAP directly rather than through a button.
		IAP.PurchaseProduct (SaveSystem.ProdID_Unlock_All_Stages);
		Frames (3);
		Assert.True (ScoreSystem.CheckUnlockedChapter (5));
		Assert.True (ScoreSystem.CheckUnlocked (5, 9));

		// a new device: the saved data is gone, the store still knows what was bought
		PlayerPrefs.DeleteAll ();
		Restart ();
		// Coins are read again after the reset, so the check below shows restore returns the
		// unlock but not the coin pack.
		game = Menu ();
		coins = SaveSystem.TotalLooseChange ();
		Assert.False (ScoreSystem.CheckUnlockedChapter (5));
		Scenes.Tap ("settings");
		Scenes.Tap ("RestorePurchases");
		Frames (3);
		Assert.True (ScoreSystem.CheckUnlockedChapter (5));
		Assert.Equal (coins, SaveSystem.TotalLooseChange ());
		Assert.Equal (Language.Get ("PauseSettings_RestorePurchases"), TextOf (Box.title));
	}

	[Fact]
	public void TappingAchievementsOrLeaderboardsWhileSignedOutShowsTheUnavailableBox ()
	{
		Game game = Menu ();
		// While signed out, each button shows the shop message box with its own unavailable title.
		Scenes.Tap ("achievements");
		Assert.True (game.shopMessageBox.activeSelf);
		Assert.Equal (Language.Get ("Achievements_Unavailable_Header"), TextOf (Box.title));
		Scenes.Tap ("leaderboards");
		Assert.Equal (Language.Get ("CN_Menu_LeaderboardsUnavailable"), TextOf (Box.title));
	}
}
