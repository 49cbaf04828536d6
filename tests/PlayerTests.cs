/*
 * Plays chapter 1's level 8 through simulated touches and checks the player characters: the
 * leader's arrival, the move, jump and fire pads, the strength power-up, followers that shoot with
 * the leader and trail its path, swaps through the green portal, melee hits, and losing players to
 * enemy contact. StartLevel fixes the controls, builds the level, holds the spawn waves so only
 * the test's own enemies appear, and returns the leader. Touch sets one touch at height 100, whose
 * x picks the pad; AddFollower brings a character in through the purple portal, and EnemyAt places
 * an ice ghost with a chosen health. Tests then step Frames and assert on positions, animator
 * flags, health and the players list.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : EngineTest
{
	/// <summary>
	/// The leader is always the first entry of playersInGame, so after a swap or a death this names
	/// the new one.
	/// </summary>
	static Player Leader { get { return Game.game.playersInGame [0].GetComponent<Player> (); } }

	/// <summary>Chapter 1 level 8 (past the tutorial) with the settings a first run gives (fixed pads, normal jump), waves held.</summary>
	static Player StartLevel ()
	{
		SaveSystem.SettingsControlTypePref (1);
		SaveSystem.SettingsNormalJumpOn ();
		ScoreSystem.CurrentLevel = 8;
		Build (Scenes.Chapter);
		// Waves are held so no spawned enemy touches the players during a test.
		SpawnController.PauseWave ();
		// Three frames let the level's character arrive before it is returned, as the arrival test
		// checks.
		Frames (3);
		return Leader;
	}

	// screen 1136x640: move pad x < 568, fire 568..931, jump 931..1136
	static void Touch (int finger, float x, TouchPhase phase)
	{
		// Each call sets only this touch, so just one finger is down at a time; SetTouches with no
		// touch lifts all of them.
		Input.SetTouches (new Touch (finger, new Vector2 (x, 100), phase));
	}

	static Player AddFollower (Player.Type type)
	{
		// The purple portal adds a character beside the first player; after one frame the newest
		// one is last in the list.
		GameObject.Find ("PortalPurple").GetComponent<Portal> ().ActivatePortalWithPlayerType (type, Game.game.playersInGame [0]);
		Frames (1);
		return Game.game.playersInGame [Game.game.playersInGame.Count - 1].GetComponent<Player> ();
	}

	static NPC EnemyAt (float x, int health)
	{
		Transform prefab = Game.game.spawnController.NPCPrefabFromType (NPC.Type.GhostIce);
		NPC npc = ((Transform)Object.Instantiate (prefab, new Vector3 (x, 20, 0), Quaternion.identity)).GetComponent<NPC> ();
		// prototype is cleared so the copy counts as a live enemy, the same flag a live projectile
		// carries.
		npc.prototype = false;
		npc.health = health;
		return npc;
	}

	[Fact]
	public void LevelStartBringsInTheLevelsCharacterAsLeader ()
	{
		ScoreSystem.CurrentLevel = 8;
		Build (Scenes.Chapter);
		GameObject placeholder = GameObject.Find ("PlayerPlaceholder");
		Frames (3);
		Assert.Single (Game.game.playersInGame);
		Player p = Leader;
		Assert.Equal (Player.Type.Mordecai, p.type);
		Assert.True (p.leader);
		Assert.Equal ("Player", p.gameObject.tag);
		Assert.Equal (Scenes.SpawnPoint, p.transform.position);
		// Unity's == treats a destroyed object as null, so this shows the placeholder was
		// destroyed by the leader's arrival.
		Assert.True (placeholder == null);
		Assert.Equal ("gui_portrait_Mordecai", Game.game.gameUI.GetComponent<GameComponent> ().gameUIPortraitSprite.CurrentSprite.name);
	}

	[Fact]
	public void MovePadMovesTheLeaderThatWayUntilLifted ()
	{
		Player p = StartLevel ();
		float x0 = p.transform.position.x;
		Touch (0, 300, TouchPhase.Began);
		Frames (1);
		Touch (0, 250, TouchPhase.Moved);
		Frames (15);
		// A press at 300 dragged to 250 points left; over 15 frames the leader moves more than 30
		// units that way and stays at the spawn height.
		Assert.True (p.transform.position.x < x0 - 30, "x " + p.transform.position.x);
		Assert.True (p.playerFacingLeft);
		Assert.True (p.playerAnimator.GetBool ("Run"));
		Assert.Equal (Scenes.SpawnPoint.y, p.transform.position.y, 1);

		Touch (0, 250, TouchPhase.Ended);
		Frames (2);
		float x1 = p.transform.position.x;
		Frames (5);
		// Two frames after the lift let the stop settle; the next five must leave x unchanged.
		Assert.Equal (x1, p.transform.position.x);
		Assert.False (p.playerAnimator.GetBool ("Run"));

		// a lift on a frame with no fixed step stops the move too, and the same finger moves the leader again
		Touch (0, 300, TouchPhase.Began);
		Frames (1);
		Touch (0, 250, TouchPhase.Moved);
		Frames (3);
		Touch (0, 250, TouchPhase.Ended);
		// The zero is the frame's second argument; the touches are then cleared before the next
		// frames.
		Frames (1, 0f);
		Input.SetTouches ();
		Frames (2);
		x1 = p.transform.position.x;
		Frames (5);
		Assert.Equal (x1, p.transform.position.x);
		Touch (0, 300, TouchPhase.Began);
		Frames (1);
		Touch (0, 350, TouchPhase.Moved);
		Frames (5);
		// Pressing at 300 and dragging to 350 must move the leader more than 10 units right in
		// five frames, so the earlier lift left finger 0 free.
		Assert.True (p.transform.position.x > x1 + 10, "x " + p.transform.position.x);
	}

	[Fact]
	public void JumpPadJumpsAndJumpsAgainInTheAirOnlyWithTheDoubleJump ()
	{
		Player p = StartLevel ();
		Touch (1, 1000, TouchPhase.Began);
		Frames (6);
		// Finger 1 at x 1000 is on the jump pad; six frames lift the leader more than 20 units.
		Assert.True (p.transform.position.y > Scenes.SpawnPoint.y + 20, "y " + p.transform.position.y);
		Assert.True (p.playerAnimator.GetBool ("Jump"));

		// a second press in the air without the power-up: still falling faster
		Touch (1, 1000, TouchPhase.Ended);
		Frames (1);
		// The speed is read after the release, so the change after the next press comes from that
		// press alone.
		float v = p.movementControl.verticalSpeed;
		Touch (1, 1000, TouchPhase.Began);
		Frames (1);
		Assert.True (p.movementControl.verticalSpeed < v);

		// with it: a new jump, and the power-up is used up
		Player.doubleJumpActivated = true;
		Touch (1, 1000, TouchPhase.Ended);
		Frames (1);
		v = p.movementControl.verticalSpeed;
		Touch (1, 1000, TouchPhase.Began);
		Frames (1);
		// A gain of more than 100 in vertical speed marks a fresh jump, and the power-up's flag is
		// cleared by it.
		Assert.True (p.movementControl.verticalSpeed > v + 100);
		Assert.False (Player.doubleJumpActivated);

		Touch (1, 1000, TouchPhase.Ended);
		Frames (60);
		// Sixty frames bring the leader back down to the spawn height with the Jump flag off.
		Assert.Equal (Scenes.SpawnPoint.y, p.transform.position.y, 1);
		Assert.False (p.playerAnimator.GetBool ("Jump"));

		// the keyboard's Jump button jumps as the pad does
		Input.SetButton ("Jump", true);
		Frames (6);
		Assert.True (p.transform.position.y > Scenes.SpawnPoint.y + 20, "y " + p.transform.position.y);
	}

	[Fact]
	public void FirePadShootsAProjectileThatHurtsAnEnemy ()
	{
		Player p = StartLevel ();
		NPC npc = EnemyAt (100, 300);
		// The fire pad is pressed and released; two frames later a live projectile owned by the
		// leader exists and the enemy is still at 300.
		Touch (2, 700, TouchPhase.Began);
		Frames (1);
		Touch (2, 700, TouchPhase.Ended);
		Frames (2);
		Projectile shot = Object.FindObjectOfType<Projectile> ();
		Assert.False (shot.prototype);
		Assert.Same (p, shot.player);
		Assert.Equal (300, npc.health);
		Frames (20);
		// Twenty frames on, one hit has taken 100 health and the shot is gone.
		Assert.Equal (200, npc.health);
		Assert.True (shot == null);
	}

	[Fact]
	public void WithTheStrengthPowerUpTheShotIsTheLargeOneAndHitsHarder ()
	{
		StartLevel ();
		NPC npc = EnemyAt (100, 300);
		// Strength is turned on before the press, so the new shot shows its large bullet and hides
		// the small one.
		Game.game.ActivatePowerUpStrength ();
		Touch (2, 700, TouchPhase.Began);
		Frames (1);
		Projectile shot = Object.FindObjectOfType<Projectile> ();
		Assert.True (shot.bulletLarge.activeSelf);
		Assert.False (shot.bulletSmall.activeSelf);
		Touch (2, 700, TouchPhase.Ended);
		Frames (20);
		// The large shot takes 200 of the 300 where a normal one takes 100.
		Assert.Equal (100, npc.health);
	}

	[Fact]
	public void FollowersShootOnlyWhenTheLeaderDoes ()
	{
		Player p = StartLevel ();
		Player f = AddFollower (Player.Type.Rigby);
		Frames (30);
		// Thirty idle frames produce no projectile, so the follower doesn't fire on its own.
		Assert.Empty (Object.FindObjectsOfType<Projectile> ());
		Touch (2, 700, TouchPhase.Began);
		Frames (1);
		Projectile[] shots = Object.FindObjectsOfType<Projectile> ();
		Assert.Equal (2, shots.Length);
		// FindObjectsOfType gives no set order, so the follower's shot is picked out by its owner.
		Projectile fs = shots [0].player == f ? shots [0] : shots [1];
		Assert.Same (f, fs.player);
		Assert.True (fs.followerProjectile);
		// Unity adds "(Clone)" to an instantiated object's name, so the follower fires its own
		// character's projectile.
		Assert.Equal ("ProjectileRigby(Clone)", fs.name);
	}

	[Fact]
	public void EachCharacterComesThroughTheGreenPortalToLead ()
	{
		StartLevel ();
		Portal green = GameObject.Find ("PortalGreen").GetComponent<Portal> ();
		foreach (Player.Type type in System.Enum.GetValues (typeof (Player.Type))) {
			// GolfCart is skipped; every other type swaps in as leader in turn.
			if (type == Player.Type.GolfCart) continue;
			green.ActivatePortalWithPlayerType (type, Game.game.playersInGame [0]);
			Frames (1);
			Assert.Equal (type, Leader.type);
			// The two != tests form an exclusive or: each character has exactly one of a melee
			// attack and a projectile.
			Assert.True ((Leader.meleeAttack != null) != (Leader.gunProjectileProto != null));   // hits or shoots
		}
	}

	[Fact]
	public void MeleeCharactersAttackHurtsAnEnemyBetweenTheClipsEvents ()
	{
		StartLevel ();
		GameObject.Find ("PortalGreen").GetComponent<Portal> ().ActivatePortalWithPlayerType (Player.Type.Skips, Game.game.playersInGame [0]);
		Frames (1);
		Player p = Leader;
		Assert.Equal (Player.Type.Skips, p.type);
		// The enemy stands 40 units right of Skips, within reach of its attack.
		NPC npc = EnemyAt (p.transform.position.x + 40, 300);
		Frames (2);
		Assert.Equal (300, npc.health); // the attack is off until the clip starts it

		Touch (2, 700, TouchPhase.Began);
		Frames (1);
		Assert.True (p.playerAnimator.GetBool ("Shoot"));
		// StartMelee and FinishMelee are the clip's two events, called directly with two frames
		// between them.
		p.StartMelee ();
		Frames (2);
		p.FinishMelee ();
		Touch (2, 700, TouchPhase.Ended);
		Frames (2);
		// The attack window took 200 of the 300 health, and releasing the pad clears Shoot.
		Assert.Equal (100, npc.health);
		Assert.False (p.playerAnimator.GetBool ("Shoot"));
	}

	[Fact]
	public void FollowerRetracesTheLeadersRecordedPath ()
	{
		Player p = StartLevel ();
		Player f = AddFollower (Player.Type.Rigby);
		Assert.Equal (2, Game.game.playersInGame.Count);
		Assert.Equal ("Follower", f.gameObject.tag);
		Touch (0, 300, TouchPhase.Began);
		Frames (1);
		Touch (0, 250, TouchPhase.Moved);
		Frames (50);
		Touch (1, 1000, TouchPhase.Began); // a jump on the way
		Frames (50);
		// The follower keeps this many frames behind in the leader's recorded path, so its
		// position must equal that recorded spot exactly.
		int back = Game.game.framesOffsetFromLeader + Game.game.framesOffsetFromOthers;
		Assert.Equal (p.GetFollowerPosition (back), f.transform.position);
		// The leader walked left, so the follower trailing its path is more than 20 units to its
		// right, facing left, and kinematic, so physics doesn't move it.
		Assert.True (f.transform.position.x > p.transform.position.x + 20);
		Assert.True (f.rigidbody.isKinematic);
		Assert.True (f.playerFacingLeft);
	}

	// Game.cs:1091: once the leader stops, the follower winds back through the newest frames and faces as the leader did there.
	[Fact]
	public void FollowerWindingBackFacesAsTheLeaderDidInThoseFrames ()
	{
		Player p = StartLevel ();
		Player f = AddFollower (Player.Type.Rigby);
		Touch (0, 300, TouchPhase.Began);
		Frames (1);
		Touch (0, 250, TouchPhase.Moved);
		Frames (30);
		Touch (0, 300, TouchPhase.Moved); // turn right for a few frames, then stop
		Frames (4);
		Touch (0, 300, TouchPhase.Ended);
		// Steps up to 20 frames, stopping once the follower has wound back to index 1, where the
		// leader last moved right.
		for (int i = 0; i < 20 && f.lastFollowedIndex != 1; i++) Frames (1);
		Assert.Equal (1, f.lastFollowedIndex);
		Assert.True (f.forceRight);
		Assert.False (f.forceLeft);
	}

	[Fact]
	public void EnemyContactCostsTheLeaderThenEndsTheGameAndTheShieldTakesOneHit ()
	{
		Player p = StartLevel ();
		Player f = AddFollower (Player.Type.Rigby);
		Frames (70); // past the portal's unhittable time
		// The shield goes on before the enemy lands on the leader.
		Game.game.ActivatePowerUpShield ();
		EnemyAt (p.transform.position.x, 300);
		Frames (2);
		Assert.Equal (2, Game.game.playersInGame.Count);
		// After the first contact both players remain, and the shield's flag has been used up.
		Assert.False (Game.game.playerAttributeShieldIncrease);

		Frames (70); // the shield's unhittable time runs out against the enemy
		Assert.True (p == null);
		Assert.Single (Game.game.playersInGame);
		// The leader is destroyed; the follower moves to the front of the list and takes the
		// leader's tag and portrait, and the game goes on.
		Assert.Same (f.transform, Game.game.playersInGame [0]);
		Assert.True (f.leader);
		Assert.Equal ("Player", f.gameObject.tag);
		Assert.Equal ("gui_portrait_Rigby", Game.game.gameUI.GetComponent<GameComponent> ().gameUIPortraitSprite.CurrentSprite.name);
		Assert.False (Game.gameOver);

		Frames (90);
		// Ninety more frames with the enemy left in place end the game and show its screen.
		Assert.True (Game.gameOver);
		Assert.True (Game.game.gameOverScreen.activeSelf);
	}
}
