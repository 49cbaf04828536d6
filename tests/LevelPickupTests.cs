/*
 * Plays chapter 1 level 7 with its spawn data changed per test and checks pickups and power-ups
 * against the level's rates and the leader's contacts. Level moves the enemies' path out of reach
 * inside the scene build, and an optional extra change runs in the same build. The tests then edit
 * the live SpawnLevel through Rates and wait with Until, which steps frames and ends portal clips
 * at once. As a result, the time asserts measure the rates rather than clip lengths. Touch puts
 * the leader on an object and runs two frames so the contact registers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level: portals, coins and the death sandwich, the hot-dog-guy shop, shelf power-ups.</summary>
public class LevelPickupTests : EngineTest
{
	// chapter 1 level 7 (no tutorial); the enemies' path runs high above the floor, out of the leader's reach
	static void Level (Action extra = null)
	{
		// The nodes are replaced inside the build so the enemies' tweens start on the new path:
		// both nodes at y 300, from x 400 to -100.
		LevelTests.Chapter (1, 7, delegate {
			GameObject.Find ("Path1").GetComponent<iTweenPath> ().nodes = new List<Vector3> { new Vector3 (400, 300, 0), new Vector3 (-100, 300, 0) };
			if (extra != null) extra ();
		});
	}

	/// <summary>
	/// Each use reads levels [6] afresh, so assignments through Rates change the running level's
	/// data.
	/// </summary>
	static SpawnLevel Rates { get { return Game.game.spawnController.levels [6]; } }
	static PickupManager Manager { get { return GameObject.Find ("PickupManager").GetComponent<PickupManager> (); } }
	static Player Leader { get { return Game.game.playersInGame [0].GetComponent<Player> (); } }
	/// <summary>
	/// Portals are found by name, which is Portal followed by the colour, as in PortalGreen.
	/// </summary>
	static Portal PortalOf (string type) { return GameObject.Find ("Portal" + type).GetComponent<Portal> (); }

	// frames until the condition holds; portal clips end as they start (the engine's part)
	static void Until (Func<bool> done, int max = 600)
	{
		// Stops after max frames (600 is 20 s at the default 1/30 s) and then asserts the
		// condition, so a timeout fails the test instead of looping on.
		for (int i = 0; i < max && !done (); i++) {
			Frames (1);
			// Any portal clip still playing is completed each frame, so portal animations add no
			// clip time to the waits.
			foreach (Portal p in UnityEngine.Object.FindObjectsOfType<Portal> ())
				if (p.animationSprite.Playing) p.animationSprite.CompleteAnimation ();
		}
		Assert.True (done ());
	}

	/// <summary>
	/// Only enemies with health above zero count, so toasted ones still in the scene are left out.
	/// </summary>
	static NPC[] Enemies () { return UnityEngine.Object.FindObjectsOfType<SpawnedEnemy> ().Select (e => e.GetComponent<NPC> ()).Where (n => n.health > 0).ToArray (); }

	static void Touch (Transform t) { Leader.transform.position = t.position; Frames (2); }

	[Fact]
	public void PortalsOpenByRatesAndTheLeaderClosesThem ()
	{
		// Two unlocked characters give the green portal someone to swap to and the purple portal
		// someone to add.
		SaveSystem.UnlockCharacter ("Mordecai");
		SaveSystem.UnlockCharacter ("Rigby");
		Level ();
		// The purple delay of 8 s lies past the green opening at about 5 s, so the two openings
		// are checked apart.
		Rates.purplePortalInitialDelay = 8;
		Portal green = PortalOf ("Green"), purple = PortalOf ("Purple");
		Until (() => green.animationSprite.CurrentClipName == "Portal_Green_Intro");
		Assert.InRange (Time.time, 5f, 5.5f);                     // the green portal's delay after the level's first swap
		Until (() => green.collider.enabled);
		Assert.Equal (Player.Type.Mordecai, Leader.type);

		Touch (green.transform);
		Assert.Equal (Player.Type.Rigby, Leader.type);           // the other unlocked character leads
		// The swap replaces the leader, and the line stays at one.
		Assert.Single (Game.game.playersInGame);
		Assert.Equal (1, Game.game.portalsClosed);
		Assert.Equal ("1", Game.game.gameUI.GetComponent<GameComponent> ().gameUIPortalLabel.text);

		Until (() => purple.animationSprite.CurrentClipName == "Portal_Purple_Intro");
		Assert.InRange (Time.time, 8f, 8.5f);                     // the level's purple initial delay
		Until (() => purple.collider.enabled);
		// The purple portal adds the other unlocked character behind the leader: two in line, with
		// Rigby still first.
		Touch (purple.transform);
		Assert.Equal (2, Game.game.playersInGame.Count);
		Assert.Equal (Player.Type.Rigby, Leader.type);
		Assert.Equal (Player.Type.Mordecai, Game.game.playersInGame [1].GetComponent<Player> ().type);
		Assert.Equal ("2", Game.game.gameUI.GetComponent<GameComponent> ().gameUIPortalLabel.text);
	}

	// the purple portal opens only while the line is shorter than both Max (4) and the characters unlocked
	[Theory]
	[InlineData (3, 3)]
	[InlineData (6, 4)]
	public void PurplePortalAddsFollowersOnlyWhileTheLineHasRoom (int unlocked, int most)
	{
		// Unlocks the first entries of CharacterNames, 3 or 6 of them.
		for (int i = 0; i < unlocked; i++) SaveSystem.UnlockCharacter (ScoreSystem.CharacterNames [i]);
		Level (delegate {
			PortalOf ("Green").portalDelay = 1000;                  // no leader swaps
		});
		// A delay and rate of 1 s with a cap of 10 let the portal reopen often, so the line's
		// limit is what stops it.
		Rates.purplePortalInitialDelay = 1;
		Rates.purplePortalRate = 1;
		Rates.purplePortalCap = 10;
		Portal purple = PortalOf ("Purple");
		// Each opening adds one: for (3, 3) the line grows to 2 and then 3, and for (6, 4) to 2, 3
		// and 4.
		for (int n = 2; n <= most; n++) {
			Until (() => purple.collider.enabled);
			Touch (purple.transform);
			Assert.Equal (n, Game.game.playersInGame.Count);
		}
		float full = Time.time;
		Until (() => Time.time > full + 10);                     // ten purple delays: it stays closed
		Assert.False (purple.collider.enabled);
		Assert.Equal (most, Game.game.playersInGame.Count);
		// The number of distinct types equals the count, so no character joins twice.
		Assert.Equal (most, Game.game.playersInGame.Select (t => t.GetComponent<Player> ().type).Distinct ().Count ());
	}

	[Fact]
	public void ToastedEnemyDropsCoinsTheLeaderCollectsDoubled ()
	{
		// The doubler is stored in CryptoPlayerPrefs before the level loads, so each coin
		// collected counts as two.
		CryptoPlayerPrefs.SetInt ("IAP_Unlocked_Coin_Doubler", 1);
		Level ();
		// A chance of 100 makes the toasted enemy drop coins for certain, though the number, 2 to
		// 4, still varies.
		Manager.pickupCoinChance = 100;
		Until (() => Enemies ().Length > 0);
		NPC npc = Enemies () [0];
		// A hit for the enemy's whole health toasts it in one go.
		npc.Hit (npc.health, false);
		Assert.Equal (1, Game.game.ghostsToasted);
		Pickup[] coins = UnityEngine.Object.FindObjectsOfType<Pickup> ();
		Assert.InRange (coins.Length, 2, 4);
		Assert.Equal (coins.Length, Manager.coinsCount);

		// One touch may collect several coins lying together, so the checks use the number left:
		// with 3 coins and 1 left, coinsCollected is 2 × 2 = 4.
		Touch (coins [0].transform);
		int left = UnityEngine.Object.FindObjectsOfType<Pickup> ().Length;
		Assert.True (left < coins.Length);
		Assert.Equal (2 * (coins.Length - left), Game.game.coinsCollected);
		// The saved total started at zero after the test's PlayerPrefs were cleared, so it equals
		// this level's coins.
		Assert.Equal (Game.game.coinsCollected, SaveSystem.TotalLooseChange ());
		Assert.Equal ("" + Game.game.coinsCollected, Game.game.gameUI.GetComponent<GameComponent> ().gameUICoinsLabel.text);
		Assert.Equal (left, Manager.coinsCount);
	}

	static Pickup[] Sandwiches () { return UnityEngine.Object.FindObjectsOfType<Pickup> ().Where (p => p.type == Pickup.Type.DeathSandwich).ToArray (); }

	[Fact]
	public void DeathSandwichSpawnsByRateAndItsPickupToastsTheEnemiesAround ()
	{
		Level ();
		// With an initial delay of 4 s and a rate of 1 s, the first sandwich appears between 4 and
		// 4.5 s, and 30 more frames of tries add no second one.
		Rates.pickupInitialDelay = 4;
		Rates.pickupRate = 1;
		Until (() => Sandwiches ().Length > 0);
		Assert.InRange (Time.time, 4f, 4.5f);
		Assert.Equal (1, Manager.pickupDeathSandwichCount);
		Frames (30);
		Assert.Single (Sandwiches ());                            // one at a time
		// held where it is, it bobs by its amplitude
		Pickup sandwich = Sandwiches () [0];
		// Kinematic keeps physics from moving it, so only the bob changes y, and 70 frames must
		// show a swing of 1.5 to 2 amplitudes.
		sandwich.rigidbody.isKinematic = true;
		float low = float.MaxValue, high = float.MinValue;
		for (int i = 0; i < 70; i++) {
			Frames (1);
			low = Math.Min (low, sandwich.transform.position.y);
			high = Math.Max (high, sandwich.transform.position.y);
		}
		Assert.InRange (high - low, 1.5f * sandwich.amplitude, 2 * sandwich.amplitude + 0.01f);
		// Enemies alive before the pickup must all be at zero health after it, and the toasted
		// count must equal their number.
		NPC[] around = Enemies ();
		Assert.NotEmpty (around);

		Touch (Sandwiches () [0].transform);
		Assert.Equal (0, Manager.pickupDeathSandwichCount);
		Assert.All (around, n => Assert.Equal (0, n.health));
		Assert.Equal (around.Length, Game.game.ghostsToasted);
	}

	[Fact]
	public void ExpiredDeathSandwichLetsTheNextOneSpawn ()
	{
		Level ();
		Rates.pickupInitialDelay = 1;
		Rates.pickupRate = 2;
		Rates.pickupCap = 10;                                     // tries while one is out count too
		Until (() => Sandwiches ().Length > 0);
		Pickup first = Sandwiches () [0];
		float at = Time.time;
		Until (() => !first.blinkSprite.activeSelf);              // 10 s, then it blinks
		Assert.InRange (Time.time - at, 10f, 10.5f);
		Until (() => first == null);                              // for 3 s
		Assert.InRange (Time.time - at, 13f, 13.5f);
		// The expiry frees the count, so the next sandwich spawns within 60 frames, the 2 s rate.
		Assert.Equal (0, Manager.pickupDeathSandwichCount);
		Until (() => Sandwiches ().Length > 0, 60);

		// the next one, taken in its last 0.5 s of blinking, is counted down once
		Rates.pickupRate = 100;
		Pickup second = Sandwiches () [0];
		second.time = 0;
		Frames (80);
		Touch (second.transform);
		Until (() => second == null);
		Assert.Equal (0, Manager.pickupDeathSandwichCount);
	}

	[Fact]
	public void KeyboardShowsItsCloneAndTheEnemiesOnScreenGo ()
	{
		// One keyboard is saved, so using it leaves zero.
		SaveSystem.AddToPowerup (1, "Keyboard");
		Level ();
		Until (() => Enemies ().Length >= 2);
		NPC[] present = Enemies ();
		Assert.Equal (0, Game.game.ghostsToasted);

		// Scenes.Tap presses the shelf item by name, and one frame later every enemy present is at
		// zero health.
		Scenes.Tap ("PowerUpKeyboard");
		Frames (1);
		Assert.All (present, n => Assert.Equal (0, n.health));
		Assert.Equal (0, Game.game.ghostsToasted);                 // they go silently
		Assert.Equal (0, SaveSystem.GetCountForPowerUp ("Keyboard"));
		GameObject clone = GameObject.Find (Game.game.gameUI.GetComponent<GameComponent> ().gameUIPowerUpKeyboard.name + "(Clone)");
		Assert.True (clone.activeSelf);
		// 151 frames at 1/30 s is just over 5 s.
		Frames (151);
		Assert.Null (GameObject.Find (clone.name));                // shown for 5 s

		// Enemies spawned after the keyboard are untouched, and some are still alive 30 frames
		// later.
		Until (() => Enemies ().Length > 0);                        // later enemies live
		Frames (30);
		Assert.NotEmpty (Enemies ());
		Assert.False (Game.game.shop.activeSelf);
		Scenes.Tap ("PowerUpKeyboard");                             // none left: the power-up shop
		Assert.True (Game.game.shop.activeSelf);
		Assert.True (Game.isPaused ());
	}

	[Fact]
	public void GolfCartLeadsImmuneRunningEnemiesDownForItsTimeThenCoolsDown ()
	{
		// Two carts are saved, so one is left after the first use and the later tap fails on the
		// cooldown, not on the count.
		SaveSystem.AddToPowerup (2, "GolfCart");
		Level ();
		Frames (5);
		Until (() => Enemies ().Length > 0);
		Scenes.Tap ("PowerUpGolfCart");
		Frames (1);
		Assert.Equal (Player.Type.GolfCart, Leader.type);
		Assert.Equal (1, SaveSystem.GetCountForPowerUp ("GolfCart"));
		NPC npc = Enemies () [0];
		// With the leader on the enemy, two frames pass without a game over, and the enemy ends up
		// destroyed (null by Unity's comparison) or at zero health.
		Leader.transform.position = npc.transform.position;
		Frames (2);
		Assert.False (Game.gameOver);                               // contact does not hurt the cart
		Assert.True (npc == null || npc.health <= 0);               // its GolfCartAttack runs the enemy down
		// 300 frames is 10 s at 1/30 s, after which Mordecai leads again.
		Frames (300);
		Assert.Equal (Player.Type.Mordecai, Leader.type);         // back after 10 s

		Scenes.Tap ("PowerUpGolfCart");                             // cooling down: the shop instead
		Assert.True (Game.game.shop.activeSelf);
		// The count stays at 1, because the shop opened instead of a second use.
		Assert.Equal (1, SaveSystem.GetCountForPowerUp ("GolfCart"));
	}

	[Fact]
	public void DoubleJumpUsesOneUntilItIsSpent ()
	{
		// The first tap arms the double jump and spends the only one, and while
		// doubleJumpActivated stays true the next tap opens the shop.
		SaveSystem.AddToPowerup (1, "DoubleJump");
		Level ();
		Frames (5);
		Scenes.Tap ("PowerUpDoubleJump");
		Assert.True (Player.doubleJumpActivated);
		Assert.Equal (0, SaveSystem.GetCountForPowerUp ("DoubleJump"));
		Assert.False (Game.game.shop.activeSelf);
		Scenes.Tap ("PowerUpDoubleJump");                           // still armed: the shop instead
		Assert.True (Game.game.shop.activeSelf);
	}
}
