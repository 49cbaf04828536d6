using UnityEngine;
using Xunit;

/// <summary>IAP and SocialSystem: the store and sign-in façades as the menu's buttons reach them.</summary>
public class StoreTests : ShopSceneTest
{
	/// <summary>The menu, with the message box and loading screen that the store's answers show.</summary>
	static Game Menu ()
	{
		Build (Scenes.Menu);
		Frames (2);
		return Game.game;
	}

	/// <summary>The IAP screen's buy button of a product (a SaveSystem product name).</summary>
	static void BuyButton (string product, bool consumable)
	{
		Build (delegate {
			ShopButton b = Scenes.UIButton<ShopButton> ("Buy", null).GetComponent<ShopButton> ();
			b.type = ShopButton.Type.ConfirmIAP;
			b.iapProductIdentifier = product;
			b.isConsumable = consumable;
			b.iapPriceText = Scenes.Text ("Price", b.gameObject);
		});
		Frames (1);
	}

	[Fact]
	public void BuyingWhileTheStoreAnswersUnpaidShowsPurchaseFailedAndGivesNoCoins ()
	{
		Game game = Menu ();
		BuyButton ("ProdID_Coin_Pack_1", true);
		int coins = SaveSystem.TotalLooseChange ();
		Assert.Equal (AppStore.defaultPrice, GameObject.Find ("Price").GetComponent<tk2dTextMesh> ().text);

		Scenes.Tap ("Buy");
		Assert.True (game.loadingScreen.activeSelf);
		Frames (3);

		Assert.False (game.loadingScreen.activeSelf);
		Assert.True (game.shopMessageBox.activeSelf);
		Assert.Equal (Language.Get ("PurchaseFailed_Header"), TextOf (Box.title));
		Assert.Equal (coins, SaveSystem.TotalLooseChange ());
	}

	[Fact]
	public void APaidPurchaseDeliversAndRestoreGivesItBackAfterAReset ()
	{
		Game game = Menu ();
		BuyButton ("ProdID_Coin_Pack_1", true);
		int coins = SaveSystem.TotalLooseChange ();
		AppStore.MarkPaid (SaveSystem.ProdID_Coin_Pack_1);
		Scenes.Tap ("Buy");
		Frames (3);
		Assert.Equal (coins + 2500, SaveSystem.TotalLooseChange ());
		Assert.Equal ("purchase successful", TextOf (Box.title));
		game.CloseMessageBox ();

		Assert.False (ScoreSystem.CheckUnlockedChapter (5));
		AppStore.MarkPaid (SaveSystem.ProdID_Unlock_All_Stages);
		IAP.PurchaseProduct (SaveSystem.ProdID_Unlock_All_Stages);
		Frames (3);
		Assert.True (ScoreSystem.CheckUnlockedChapter (5));
		Assert.True (ScoreSystem.CheckUnlocked (5, 9));

		// a new device: the saved data is gone, the store still knows what was bought
		PlayerPrefs.DeleteAll ();
		Restart ();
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
		Scenes.Tap ("achievements");
		Assert.True (game.shopMessageBox.activeSelf);
		Assert.Equal (Language.Get ("Achievements_Unavailable_Header"), TextOf (Box.title));
		Scenes.Tap ("leaderboards");
		Assert.Equal (Language.Get ("CN_Menu_LeaderboardsUnavailable"), TextOf (Box.title));
	}
}
