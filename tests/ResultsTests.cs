/*
 * Plays level endings through the results, game-over, skip and surprise-box screens, using
 * ShopSceneTest's Chapter, Tap, TextOf and Box. WinAndCountUp meets level 2's portal and ghost
 * goals, wins, shows the results screen and calls its animation callbacks in order with frames
 * between; Results only wins and shows the screen. The tests check saved bests and unlocks, star
 * coins paid once, where Next, Retry and Menu lead, the skip price, surprise-box prizes and
 * prices, the star flags ResetData clears, and the endless count-up.
 */
using UnityEngine;
using Xunit;

public class ResultsTests : ShopSceneTest
{
	/// <summary>Wins level 2 with every star's goal met and plays the results screen's count-up to its end.</summary>
	static GUIScreen WinAndCountUp (Game game)
	{
		// Both counts are set to exactly what the level needs, so a goal met at equality must
		// still earn its star.
		game.ghostsToasted = ScoreSystem.GetGhostToastedScoreNeed (1, 2);
		game.portalsClosed = ScoreSystem.GetStagePortalScoreNeeded (1, 2);
		Game.GameWon ();
		Frames (1);
		Game.ShowResultsScreen ();
		Frames (1);
		// The intro, finish-icon and ghost-icon callbacks are called directly in that order, with
		// 20, 45 and 45 frames for each count-up to run.
		game.FinishedResultsScreenIntro ();
		Frames (20);
		game.FinishedResultsScreenFinishIconTrigger ();
		Frames (45);
		game.FinishedResultsScreenGhostIconTrigger ();
		Frames (45);
		return game.resultsScreen.GetComponent<GUIScreen> ();
	}

	[Fact]
	public void LevelEndSavesProgressAndResultsAwardEachStarsCoinsOnce ()
	{
		Game game = Chapter (2);
		int[] rewards = SaveSystem.GetCoinRewardLevel (1, 2);
		GUIScreen results = WinAndCountUp (game);

		// The win saves the bests, marks the level done, unlocks level 3 and ranks level 2 at
		// three stars.
		Assert.Equal (ScoreSystem.GetStagePortalScoreNeeded (1, 2), SaveSystem.GetBestPortalsForCurrent ());
		Assert.Equal (ScoreSystem.GetGhostToastedScoreNeed (1, 2), SaveSystem.GetBestGhostToastedForCurrent ());
		Assert.Equal (1, PlayerPrefs.GetInt ("Chapter_1_Level_2_Completed"));
		Assert.True (ScoreSystem.CheckUnlocked (1, 3));
		Assert.Equal (3, ScoreSystem.RankingForLevel (1, 2));

		Assert.True (results.StarGold1.activeSelf && results.StarGold2.activeSelf && results.StarGold3.activeSelf);
		// rewards holds one amount per star; index 2 is the third star's.
		Assert.Equal (rewards [2].ToString (), results.resultsScreenStarReward3Text.text);
		Assert.Equal (game.portalsClosed.ToString (), results.resultsScreenPortalCountUpText.text);
		Assert.Equal (rewards [0] + rewards [1] + rewards [2], SaveSystem.TotalLooseChange ());
		Frames (60);
		game.ActivateButton (ShopButton.Type.NextScreen);
		Frames (5);
		// Next after the count-up pays nothing more, so each star's coins are paid once.
		Assert.Equal (rewards [0] + rewards [1] + rewards [2], SaveSystem.TotalLooseChange ());

		game.FinishedResultsScreenOutro ();
		Assert.False (game.resultsScreen.activeSelf);
		// The outro's end leaves the results for the upgrade shop.
		Assert.True (game.shopUpgrades.activeSelf);
	}

	[Fact]
	public void SkippingTheCountUpAwardsOnlyTheStarsEarned ()
	{
		Game game = Chapter (2);
		// Zero ghosts fail star 2's goal while the portals meet star 1's.
		game.ghostsToasted = 0;
		game.portalsClosed = ScoreSystem.GetStagePortalScoreNeeded (1, 2);
		Game.GameWon ();
		Frames (1);
		Game.ShowResultsScreen ();
		Frames (1);
		// Next is pressed at once, skipping the count-up; stars 1 and 3 still turn gold and pay
		// rewards [0] + rewards [2], while star 2 pays nothing.
		game.ActivateButton (ShopButton.Type.NextScreen);
		GUIScreen results = game.resultsScreen.GetComponent<GUIScreen> ();
		Assert.True (results.StarGold1.activeSelf);
		Assert.False (results.StarGold2.activeSelf);
		Assert.True (results.StarGold3.activeSelf);
		int[] rewards = SaveSystem.GetCoinRewardLevel (1, 2);
		Assert.Equal (rewards [0] + rewards [2], SaveSystem.TotalLooseChange ());
	}

	/// <summary>Wins the level and shows the results screen.</summary>
	static GUIScreen Results ()
	{
		Game.GameWon ();
		Frames (1);
		Game.ShowResultsScreen ();
		Frames (1);
		return Game.game.resultsScreen.GetComponent<GUIScreen> ();
	}

	[Fact]
	public void TheResultsScreensNextRetryAndMenuGoWhereTheySay ()
	{
		Game game = Chapter (2);
		Tap (Results ().ButtonNext);
		Frames (2);
		Assert.Equal (3, ScoreSystem.CurrentLevel);
		Assert.Equal (Scenes.ChapterScene, Application.loadedLevelName);
		// Next loads the chapter scene at level 3 with a new Game.
		Assert.NotSame (game, Game.game);

		game = Game.game;
		Tap (Results ().ButtonRetry);
		Frames (2);
		Assert.Equal (3, ScoreSystem.CurrentLevel);
		// Retry reloads the same level 3, again with a new Game.
		Assert.NotSame (game, Game.game);

		Tap (Results ().ButtonMenu);
		Frames (2);
		Assert.Equal ("menu", Application.loadedLevelName);
		// Menu loads the "menu" scene and the new Game reports it is in the main menu.
		Assert.True (Game.game.inMainMenu);
	}

	[Fact]
	public void AfterALossTheGameOverScreensUpgradesOffersSkipWhichCostsItsCoinsAfterAConfirm ()
	{
		Game game = Chapter (3);
		Game.GameOver ();
		// Thirty frames after the loss the game-over screen is up.
		Frames (30);
		Assert.True (game.gameOverScreen.activeSelf);
		Tap (GameObject.Find ("GameOverScreen/Upgrades"));
		Assert.False (game.gameOverScreen.activeSelf);
		Assert.True (game.shopUpgrades.activeSelf);
		GameObject skip = game.shopUpgrades.GetComponent<GUIScreen> ().ButtonSkip;
		Assert.True (skip.activeSelf);
		// After a loss the upgrade shop offers Skip in place of Next.
		Assert.False (game.shopUpgrades.GetComponent<GUIScreen> ().ButtonNext.activeSelf);
		SaveSystem.AddToTotalLooseChange (299);
		Tap (skip);
		Assert.Equal ("Not Enough Coins", TextOf (Box.title));
		// 299 coins fall one short of the price of 300: the box says so, shows the cost, and hides
		// its confirm button.
		Assert.Equal ("300", TextOf (Box.cost));
		Assert.False (Box.ButtonConfirmRight.activeSelf);
		Tap (Box.ButtonCancel);

		SaveSystem.AddToTotalLooseChange (1);
		Tap (skip);
		Assert.Equal ("Skip Level", TextOf (Box.title));
		Assert.Equal (300, SaveSystem.TotalLooseChange ());
		Tap (Box.ButtonConfirmRight);
		Frames (2);
		// With 300 coins the confirm spends all of them, unlocks level 4 and loads it with a new
		// Game.
		Assert.Equal (0, SaveSystem.TotalLooseChange ());
		Assert.True (ScoreSystem.CheckUnlocked (1, 4));
		Assert.Equal (4, ScoreSystem.CurrentLevel);
		Assert.NotSame (game, Game.game);
	}

	[Fact]
	public void SurpriseBoxOpensBuysAnotherAndLeavesForTheResults ()
	{
		Game game = Chapter (2);
		// A fixed seed makes the prize draw the same on every run.
		Random.seed = 7;
		// One owned box makes the results step show the surprise-box screen first.
		SaveSystem.AddToTotalPopsBox (1);
		Game.GameWon ();
		Frames (1);
		Game.ShowResultsScreen ();
		Assert.True (game.popsBoxScreen.activeSelf);
		Assert.False (game.resultsScreen.activeSelf);
		PopsBoxScreen box = game.popsBoxScreen.GetComponent<PopsBoxScreen> ();

		int coins = SaveSystem.TotalLooseChange ();
		int lollipops = SaveSystem.TotalLolliPopsCollected ();
		int powerups = SaveSystem.GetCountForPowerUp ("Keyboard") + SaveSystem.GetCountForPowerUp ("GolfCart") + SaveSystem.GetCountForPowerUp ("DoubleJump");
		foreach (GameObject label in new [] { box.lollipopText, box.costumeText, box.coinRewardText, box.golfCart1x, box.doubleJump1x, box.keyboard1x, box.golfCart3x, box.doubleJump3x, box.keyboard3x })
			Assert.False (label.activeSelf, label.name);
		Tap (box.popsboxLargeButton);
		Assert.Equal (0, SaveSystem.TotalPopsBox ());
		Assert.True (box.nextButton.activeSelf && box.popsboxButton.activeSelf);
		int won = 0;
		foreach (GameObject prize in new [] { box.lollipop, box.smallCoin, box.medCoin, box.largeCoin, box.hugeCoin, box.golfCart, box.doubleJump, box.keyboard, box.costume })
			if (prize.activeSelf) won++;
		// Exactly one prize shows, unless the shop opened.
		Assert.True (won == 1 || game.shop.activeSelf);
		// Some reward must have arrived: coins, lollipops, a costume, more power-ups, or the shop.
		bool rewarded = SaveSystem.TotalLooseChange () > coins || SaveSystem.TotalLolliPopsCollected () > lollipops || game.shop.activeSelf || box.costume.activeSelf
			|| SaveSystem.GetCountForPowerUp ("Keyboard") + SaveSystem.GetCountForPowerUp ("GolfCart") + SaveSystem.GetCountForPowerUp ("DoubleJump") > powerups;
		Assert.True (rewarded);

		// Coins are set to exactly 150, whatever the prize gave.
		SaveSystem.AddToTotalLooseChange (150 - SaveSystem.TotalLooseChange ());
		ShopButton buy = box.popsboxButton.GetComponent<ShopButton> ();
		Frames (1);
		Assert.Equal ("100", TextOf (buy.priceText));
		Tap (box.popsboxButton);
		Assert.Equal (1, SaveSystem.TotalPopsBox ());
		Assert.Equal (50, SaveSystem.TotalLooseChange ());
		// The first box costs 100, leaving 50, and the next price is 200; the large button takes
		// taps again and the buy button hides.
		Assert.Equal ("200", TextOf (buy.priceText));
		Assert.True (box.popsboxLargeButton.GetComponent<BoxCollider> ().enabled);
		Assert.False (box.popsboxButton.activeSelf);

		// the second box, then "Move on": the outro, whose end leaves for the results
		Tap (box.popsboxLargeButton);
		Tap (box.nextButton);
		Assert.True (game.popsBoxScreen.GetComponent<Animation> ().IsPlaying ("PopsBox_Outro"));
		// The outro's end is called directly; it closes the box screen and opens the results.
		box.FinishedOutro ();
		Assert.False (game.popsBoxScreen.activeSelf);
		Assert.True (game.resultsScreen.activeSelf);
	}

	[Fact]
	public void ResetClearsTheStarFlagsTheResultsScreenSet ()
	{
		Game game = Chapter (2);
		WinAndCountUp (game);
		// Each star's flag key is the level's score string plus this suffix and the star's number.
		string flag = ScoreSystem.GetChapterLevelScoreString (1, 2) + "_Previously_Awarded_Star_";
		Assert.Equal (1, PlayerPrefs.GetInt (flag + "1"));
		Assert.Equal (1, PlayerPrefs.GetInt (flag + "3"));
		SaveSystem.ResetData ();
		// PlayerPrefs.GetInt returns 0 for a missing key, so 0 here holds whether ResetData
		// cleared or deleted the flags.
		Assert.Equal (0, PlayerPrefs.GetInt (flag + "1"));
		Assert.Equal (0, PlayerPrefs.GetInt (flag + "2"));
		Assert.Equal (0, PlayerPrefs.GetInt (flag + "3"));
	}

	[Fact]
	public void TheEndlessCountUpShowsItsRunningCountPastStarOneAndEndsOnTheScore ()
	{
		Game game = Chapter (10);
		game.portalsClosed = 15;                                  // star 1 at 10
		Game.GameOver ();
		Frames (30);
		GUIScreen results = game.resultsScreen.GetComponent<GUIScreen> ();
		game.FinishedResultsScreenIntro ();
		Frames (40);                                              // 1 a tenth of a second after a short delay
		// After 40 frames star 1 is awarded and the running count sits between 10 and 14.
		Assert.True (results.awardStar1);
		Assert.InRange (int.Parse (results.resultsScreenPortalCountUpText.text), 10, 14);
		Frames (30);
		// Thirty more frames end the count on the score of 15.
		Assert.Equal ("15", results.resultsScreenPortalCountUpText.text);
	}

	[Fact]
	public void BiasedRandomNeverPicksAZeroWeight ()
	{
		Random.seed = 1;
		for (int i = 0; i < 200; i++) {
			// The result is taken as the index of the chosen weight: with (1, 0) it is always 0,
			// and with (3, 0, 2) never 1, over 200 draws from seed 1.
			Assert.Equal (0, Game.BiasedRandom (1, 0));
			Assert.NotEqual (1, Game.BiasedRandom (3, 0, 2));
		}
	}
}
