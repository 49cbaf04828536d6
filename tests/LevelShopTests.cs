using System;
using UnityEngine;
using Xunit;

/// <summary>The hot dog guy's shop in a level: he comes by the level's rate, touching him opens his
/// shop, a slot sells a power-up for coins, and the power-up acts on the leader until it runs out.</summary>
public class LevelShopTests : EngineTest
{
	/// <summary>Chapter 1 level 7 (his items there are always speed, strength and shield), waves off; he comes after
	/// 1 s, then every 2 s.</summary>
	static void Level ()
	{
		LevelTests.Chapter (1, 7, delegate {
			foreach (SpawnLevel l in GameObject.Find ("SpawnController").GetComponent<SpawnController> ().levels) {
				l.hotDogGuyInitialDelay = 1;
				l.hotDogGuyRate = 2;
			}
		}, false);
	}

	static GameObject Shop { get { return Game.game.shopInGame; } }
	static GameObject[] Items {
		get {
			GUIScreen s = Shop.GetComponent<GUIScreen> ();
			return new [] { s.hotDogGuyShopItem1, s.hotDogGuyShopItem2, s.hotDogGuyShopItem3 };
		}
	}

	static Player Leader () { return Game.game.playersInGame [0].GetComponent<Player> (); }

	static NPC Guy ()
	{
		foreach (NPC n in UnityEngine.Object.FindObjectsOfType<NPC> ())
			if (n.type == NPC.Type.HotDogGuy) return n;
		return null;
	}

	/// <summary>Waits for him and walks the leader into him: the shop opens.</summary>
	static NPC OpenShop ()
	{
		for (int i = 0; i < 120 && Guy () == null; i++) Frames (1);
		NPC guy = Guy ();
		Leader ().transform.position = guy.transform.position;
		Frames (3);
		return guy;
	}

	static ShopButton Slot (ShopButton.Type type)
	{
		foreach (GameObject item in Items)
			if (item.GetComponent<ShopButton> ().type == type) return item.GetComponent<ShopButton> ();
		throw new Exception ("no slot " + type);
	}

	// the leader's walk in 15 frames on the move pad
	static float Walk ()
	{
		Player p = Leader ();
		float x = p.transform.position.x;
		Input.SetTouches (new Touch (0, new Vector2 (300, 100), TouchPhase.Began));
		Frames (1);
		Input.SetTouches (new Touch (0, new Vector2 (350, 100), TouchPhase.Moved));
		Frames (15);
		Input.SetTouches (new Touch (0, new Vector2 (350, 100), TouchPhase.Ended));
		Frames (1);
		Input.SetTouches ();
		Frames (1);
		return p.transform.position.x - x;
	}

	[Fact]
	public void HeComesByTheLevelsRateHisShopSellsSpeedForCoinsAndItLastsTenSeconds ()
	{
		SaveSystem.AddToTotalLooseChange (30);
		Level ();
		Frames (20);
		Assert.Null (Guy ());
		Frames (45);
		NPC guy = Guy ();
		Assert.NotNull (guy);
		Assert.Equal (new Vector3 (250, 20, 0), guy.transform.position);
		float walk = Walk ();
		Assert.False (Game.paused);

		OpenShop ();
		Assert.True (Game.paused);
		Assert.True (Shop.activeSelf);
		Assert.True (Shop.GetComponent<Animation> ().IsPlaying ("HotdogGuy_Shop_intro"));
		Assert.True (Items [0].GetComponent<BoxCollider> ().enabled);
		ShopButton speed = Slot (ShopButton.Type.SpeedIncrease);
		Assert.Equal ("25", speed.priceText.GetComponent<tk2dTextMesh> ().text);

		speed.GetComponent<tk2dUIItem> ().SimulateClick ();
		speed.GetComponent<tk2dUIItem> ().SimulateClick ();
		Assert.Equal (5, SaveSystem.TotalLooseChange ());
		Assert.True (Shop.GetComponent<Animation> ().IsPlaying ("HotdogGuy_Shop_outro_purchased"));
		Frames (30);
		Assert.True (guy == null);
		// the end of the outro (its clip event) closes the shop and starts the power-up
		Shop.GetComponent<AnimationCallback> ().FinishedHotDogGuyOutro ();
		Assert.False (Game.paused);
		Assert.False (Shop.activeSelf);
		GameObject effect = PickupManager.manager.prefabPowerUpSpeed;
		Assert.True (effect.activeSelf);
		Frames (1);
		Assert.Equal (Leader ().powerUpSpeed.transform.position, effect.transform.position);
		Assert.Equal (walk * 1.5f, Walk (), 0);

		// 10 s, counted with the time spent in the shop (about 1 s here) added, as Resume moves its start on by the pause
		Frames (265);
		Assert.True (effect.activeSelf);
		Frames (75);
		Assert.False (effect.activeSelf);
		Assert.True (Leader ().particleGreenSwitch.activeSelf);
		Assert.Equal (walk, Walk (), 0);
	}

	[Fact]
	public void WithTooFewCoinsASlotShowsNotEnoughCoinsWithTheSlotsItem ()
	{
		Level ();
		OpenShop ();
		Slot (ShopButton.Type.SpeedIncrease).GetComponent<tk2dUIItem> ().SimulateClick ();
		MessageBox box = Game.game.shopMessageBox.GetComponent<MessageBox> ();
		Assert.Equal ("Not Enough Coins", box.title.GetComponent<tk2dTextMesh> ().text);
		Assert.True (box.ButtonGetMoreCoins.activeSelf);
		Assert.True (box.itemPlaceHolder.activeSelf);
		Assert.Equal ("menus_hotdogguy_items_speed", box.itemPlaceHolder.GetComponent<tk2dSprite> ().CurrentSprite.name);
		Assert.True (Shop.activeSelf);
	}

	[Fact]
	public void AFailedRollForHimLetsTheNextTryBringHim ()
	{
		Level ();
		foreach (SpawnLevel l in Game.game.spawnController.levels) l.hotDogGuyCap = 2;
		PickupManager manager = GameObject.Find ("PickupManager").GetComponent<PickupManager> ();
		manager.npcHotDogGuyChance = 0;
		Frames (75);
		Assert.Null (Guy ());
		manager.npcHotDogGuyChance = 100;
		Frames (75);
		Assert.NotNull (Guy ());
	}

	[Fact]
	public void ClosingHisShopSendsHimOffAndPlayGoesOn ()
	{
		Level ();
		NPC guy = OpenShop ();
		Shop.GetComponent<GUIScreen> ().hotDogGuyShopCloseButton.GetComponent<tk2dUIItem> ().SimulateClick ();
		Assert.True (Shop.GetComponent<Animation> ().IsPlaying ("HotdogGuy_Shop_outro"));
		Frames (30);
		Assert.True (guy == null);
		Shop.GetComponent<AnimationCallback> ().FinishedHotDogGuyOutro ();
		Assert.False (Game.isPaused ());
		Assert.False (Shop.activeSelf);
	}

	[Fact]
	public void ThePickleShieldTakesTheNextHitInsteadOfTheLeader ()
	{
		SaveSystem.AddToTotalLooseChange (25);
		Level ();
		OpenShop ();
		Slot (ShopButton.Type.PickleShieldIncrease).GetComponent<tk2dUIItem> ().SimulateClick ();
		Assert.Equal (0, SaveSystem.TotalLooseChange ());
		Shop.GetComponent<AnimationCallback> ().FinishedHotDogGuyOutro ();
		GameObject shield = PickupManager.manager.prefabPowerUpPickle;
		Assert.True (shield.activeSelf);
		Assert.True (shield.transform.Find ("PowerUp_Pickle").GetComponent<Animation> ().IsPlaying ("PowerUp_Pickle_Activation"));
		Frames (5);
		Player leader = Leader ();
		leader.Hit (1);
		Frames (1);
		Assert.False (Game.gameOver);
		Assert.Same (leader.transform, Game.game.playersInGame [0]);
		Assert.False (shield.activeSelf);
		Assert.NotNull (GameObject.Find ("PicklesExplosion(Clone)"));
		// the next hit, once its grace time is over, takes the leader
		Frames (90);
		leader.Hit (1);
		Assert.True (Game.gameOver);
	}
}
