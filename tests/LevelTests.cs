/*
 * Builds chapter scenes through Chapter and checks play: pause and resume, the tutorial's steps,
 * enemies, camera followers and the chapter 5 boss. Chapter sets the current chapter, the level
 * and a 1136 by 640 screen before Build, so the scene's scripts see them when Awake runs. Its
 * extra step runs inside the same build, before any frame. The tests drive touches through Touch
 * and wait for a path enemy in FirstEnemy. Where a clip's end event would fire, they call the
 * AnimationCallback methods directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Playing a level: pause, tutorial, enemies, the chapter 5 boss.</summary>
public class LevelTests : EngineTest
{
	/// <summary>A chapter's scene at a level (shared by the level test files); waves false clears its waves.</summary>
	internal static void Chapter (int chapter, int level, Action extra = null, bool waves = true)
	{
		ScoreSystem.CurrentChapter = chapter;
		ScoreSystem.CurrentLevel = level;
		Screen.SetResolution (1136, 640, true);
		Build (delegate {
			Scenes.Chapter (chapter);
			// With waves false every level's wave list is emptied, so no enemy spawns, while timed
			// pickups, portals and visitors still come by their rates.
			if (!waves) foreach (SpawnLevel l in Level ().GetComponent<SpawnController> ().levels) l.waves.Clear ();
			if (extra != null) extra ();
		});
	}

	/// <summary>
	/// Level returns the SpawnController object found by name, not a level's data, and Data indexes
	/// the controller's levels by SpawnController.currentLevel.
	/// </summary>
	static GameObject Level () { return GameObject.Find ("SpawnController"); }
	static SpawnLevel Data () { return Game.game.spawnController.levels [SpawnController.currentLevel]; }
	static Player Leader () { return Game.game.playersInGame [0].GetComponent<Player> (); }

	/// <summary>
	/// A touch with one id over three frames: Began, Moved 40 to the right, Ended back at the
	/// start, then no touches, so each call is a full press and release at that point.
	/// </summary>
	static void Touch (int id, Vector2 at)
	{
		Input.SetTouches (new Touch (id, at, TouchPhase.Began));
		Frames (1);
		Input.SetTouches (new Touch (id, at + new Vector2 (40, 0), TouchPhase.Moved));
		Frames (1);
		Input.SetTouches (new Touch (id, at, TouchPhase.Ended));
		Frames (1);
		Input.SetTouches ();
	}

	/// <summary>
	/// Returns the first SpawnedEnemy that has an iTween, meaning one on a path, and waits up to
	/// 300 frames (10 s); seekers have no iTween and are never returned.
	/// </summary>
	static NPC FirstEnemy ()
	{
		for (int i = 0; i < 300; i++) {
			foreach (SpawnedEnemy e in UnityEngine.Object.FindObjectsOfType<SpawnedEnemy> ())
				if (e.GetComponent<iTween> () != null) return e.GetComponent<NPC> ();
			Frames (1);
		}
		throw new Exception ("no enemy came");
	}

	[Fact]
	public void PauseButtonAndBackKeyFreezeAndResume ()
	{
		Chapter (1, 2);
		// A particle system and an animation clip in the scene are read so the pause can be
		// checked on them too.
		ParticleSystem particles = GameObject.Find ("Sparks").GetComponent<ParticleSystem> ();
		Animation clips = GameObject.Find ("Sign").GetComponent<Animation> ();
		NPC npc = FirstEnemy ();
		Frames (5);
		Player leader = Leader ();

		Scenes.Tap ("Pause");
		// Position, animator speeds and the level timer are read right after the tap, and none may
		// change over ten paused frames.
		Vector3 at = npc.transform.position;
		float timer = Game.game.spawnController.levelTimer;
		Frames (10);
		Assert.True (Game.paused);
		Assert.True (Game.game.pauseScreen.activeSelf);
		Assert.Equal (at, npc.transform.position);
		Assert.Equal (0f, npc.animator.speed);
		Assert.Equal (0f, leader.playerAnimator.speed);
		Assert.Equal (timer, Game.game.spawnController.levelTimer);
		Assert.True (particles.isPaused);
		Assert.Equal (0f, clips ["wave"].speed);

		// Resume sets the speeds back to 1 and lets the enemy and the timer move on.
		Scenes.Tap ("Resume");
		Frames (5);
		Assert.False (Game.paused);
		Assert.False (Game.game.pauseScreen.activeSelf);
		Assert.Equal (1f, npc.animator.speed);
		Assert.Equal (1f, leader.playerAnimator.speed);
		Assert.True (particles.isPlaying);
		Assert.Equal (1f, clips ["wave"].speed);
		Assert.NotEqual (at, npc.transform.position);
		Assert.True (Game.game.spawnController.levelTimer > timer);

		// the back key pauses and resumes too
		Input.SetKey (KeyCode.Escape, true);
		Frames (1);
		Input.SetKey (KeyCode.Escape, false);
		Frames (1);
		Assert.True (Game.paused);
		Assert.True (Game.game.pauseScreen.activeSelf);
		// Escape held again for one frame resumes, so each press toggles the pause.
		Input.SetKey (KeyCode.Escape, true);
		Frames (1);
		Assert.False (Game.paused);
	}

	[Fact]
	public void TutorialStepsAdvanceOnThePadsAndHoldTheWaves ()
	{
		Chapter (1, 1);
		Tutorial tutorial = GameObject.Find ("Tutorial").GetComponent<Tutorial> ();
		// the first run's pads: the right half split on its diagonal, jump in the corner below it
		Vector2 move = new Vector2 (200, 100), fire = new Vector2 (1000, 500), jump = new Vector2 (1000, 50);
		Frames (5);
		Assert.Equal (0, Tutorial.currentStep);
		Assert.True (tutorial.steps [0].gameObject.activeSelf);
		float timer = Game.game.spawnController.levelTimer;

		// steps 0-2 go on any pad, after each step's time on screen
		Touch (2, jump);
		Assert.Equal (0, Tutorial.currentStep);
		// For steps 1 to 3, 50 frames (about 1.7 s) and then a fire press each advance one step.
		for (int i = 1; i <= 3; i++) {
			Frames (50);
			Touch (1, fire);
			Assert.Equal (i, Tutorial.currentStep);
		}
		Frames (50);
		// The level timer has not moved, so the tutorial holds the waves.
		Assert.Equal (timer, Game.game.spawnController.levelTimer);
		// step 3 waits for a move (the move pad's press), step 4 for a jump, step 5 for a shot
		Touch (2, jump);
		Touch (1, fire);
		Assert.Equal (3, Tutorial.currentStep);
		Touch (0, move);
		Assert.Equal (4, Tutorial.currentStep);
		// Sixty frames let step 4's time on screen pass before the wrong pads are tried.
		Frames (60);
		Touch (0, move);
		Touch (1, fire);
		Assert.Equal (4, Tutorial.currentStep);
		Touch (2, jump);
		Assert.Equal (5, Tutorial.currentStep);
		Frames (60);
		Touch (2, jump);
		Assert.Equal (5, Tutorial.currentStep);
		Assert.Equal (timer, Game.game.spawnController.levelTimer);
		Touch (1, fire);
		Assert.Equal (6, Tutorial.currentStep);
		// then the waves go on
		Frames (30);
		// Thirty frames is 1 s, and the timer must have gained more than half of it.
		Assert.True (Game.game.spawnController.levelTimer > timer + 0.5f);

		// a lost level ends the tutorial and hides its step
		Assert.True (tutorial.steps [6].gameObject.activeSelf);
		Game.GameOver ();
		Frames (1);
		Assert.False (Tutorial.TutorialOn ());
		Assert.False (tutorial.steps [6].gameObject.activeSelf);
	}

	[Fact]
	public void LevelFoursTutorialHoldsPlayUntilTheGolfCartItGivesIsUsed ()
	{
		// Level 4's tutorial starts at step 12, paused, with one golf cart given and its arrow
		// shown.
		Chapter (1, 4);
		Frames (5);
		Assert.Equal (12, Tutorial.currentStep);
		Assert.True (Game.isPaused ());
		Assert.Equal (1, SaveSystem.GetCountForPowerUp ("GolfCart"));
		Assert.True (Game.game.gameUI.GetComponent<GameComponent> ().gameUIPowerUpGolfCartArrow.activeSelf);

		// Using the cart moves the tutorial to step 13 and unpauses, and the leader becomes the
		// cart one frame later.
		Scenes.Tap ("PowerUpGolfCart");
		Assert.Equal (13, Tutorial.currentStep);
		Assert.False (Game.isPaused ());
		Frames (1);
		Assert.Equal (Player.Type.GolfCart, Leader ().type);
		Assert.False (Game.game.gameUI.GetComponent<GameComponent> ().gameUIPowerUpGolfCartArrow.activeSelf);
	}

	[Fact]
	public void EnemiesFollowTheirPathsSeekTheLeaderRecordWayPointsAndHitOnContact ()
	{
		Chapter (1, 2);
		GameObject wayPoint = GameObject.Find ("WayPoint1"), wayPointAtLeader = GameObject.Find ("WayPoint2");
		NPC npc = FirstEnemy ();
		Player leader = Leader ();
		// The first enemy moves left along its path and stays at y 20, to 3 decimal places.
		float x = npc.transform.position.x;
		Frames (30);
		Assert.True (npc.transform.position.x < x);
		Assert.Equal (20f, npc.transform.position.y, 3);
		// The leader has touched WayPoint2 where it stands.
		Assert.Same (wayPointAtLeader, leader.lastWayPointTouched);
		// Waits up to 10 s for the enemy's first way point, which must be WayPoint1.
		for (int i = 0; i < 300 && npc.lastWayPointTouched == null; i++) Frames (1);
		Assert.Same (wayPoint, npc.lastWayPointTouched);
		// the level's seeker, on no path, closes in on the leader
		NPC seeker = null;
		// The seeker is found by its seekPlayer flag within 150 frames, and it has no iTween, so
		// it is not on a path.
		for (int i = 0; i < 150 && seeker == null; i++) {
			seeker = Array.Find (UnityEngine.Object.FindObjectsOfType<NPC> (), n => n.seekPlayer);
			Frames (1);
		}
		Assert.Null (seeker.GetComponent<iTween> ());
		float seekerDistance = Vector3.Distance (seeker.transform.position, leader.transform.position);
		Frames (30);
		// Over 30 frames the seeker must close in by more than 5 units.
		Assert.True (Vector3.Distance (seeker.transform.position, leader.transform.position) < seekerDistance - 5);
		Assert.False (Game.gameOver);
		// Contact ends the game within 300 frames, and the leader is taken out of the line.
		for (int i = 0; i < 300 && !Game.gameOver; i++) Frames (1);
		Assert.True (Game.gameOver);
		Assert.Empty (Game.game.playersInGame);
	}

	[Fact]
	public void CameraFollowersTrackWhatTheyFollow ()
	{
		// Waves are off, so no enemy moves the leader or the camera.
		Chapter (1, 2, null, false);
		Frames (2);
		SmoothFollow follow = GameObject.Find ("Follow").GetComponent<SmoothFollow> ();
		GameObject camera = follow.Selectedtk2dCamera;
		Parallax parallax = GameObject.Find ("ParallaxLayer").GetComponent<Parallax> ();
		BackgroundParallax background = GameObject.Find ("BackgroundLayer").GetComponent<BackgroundParallax> ();
		TrackPlayer tracker = GameObject.Find ("Tracker").GetComponent<TrackPlayer> ();
		Transform leader = Game.game.playersInGame [0];
		Vector3 cam0 = Camera.main.transform.position;
		// The leader and the camera's target are set apart, then 45 frames let the followers
		// settle.
		leader.position = new Vector3 (600, 20, 0);
		follow.target.position = new Vector3 (300, 60, 0);   // the gameplay camera's target, the scene's spawn point
		Frames (45);
		Vector3 cam = Camera.main.transform.position;
		Assert.NotEqual (cam0.x, cam.x);
		// The parallax x is half the camera's x minus the camera's start x: with cam0.x 100 and
		// cam.x 300 it is -100 + 150 = 50.
		Assert.Equal (-cam0.x + cam.x * 0.5f, parallax.transform.position.x, 3);
		Assert.Equal (cam.y * 0.88f, parallax.transform.position.y, 3);
		// The background takes 0.88 of the camera's x, plus an offset of 420.
		Assert.Equal (420 + cam.x * 0.88f, background.transform.position.x, 3);
		// on its ellipse (radii 10, 5) round its start, on the leader's side
		Vector3 d = tracker.transform.position - tracker.startingPosition;
		// x²/100 + y²/25 = 1 holds on the ellipse, so an offset of (6, 4) gives 0.36 + 0.64 = 1.
		Assert.Equal (1f, d.x * d.x / 100 + d.y * d.y / 25, 3);
		// Each product is positive only when the offset and the leader lie on the same side of the
		// start on that axis.
		Assert.True (d.y * (leader.position.y - tracker.startingPosition.y) > 0);
		Assert.True (d.x * (leader.position.x - tracker.startingPosition.x) > 0);
		// The tk2d camera's position is the target's minus (480, 320), to one decimal place.
		Assert.Equal (300f - 480, camera.transform.position.x, 1);
		Assert.Equal (60f - 320, camera.transform.position.y, 1);
	}

	[Fact]
	public void AThrowersBallHitsTheLeader ()
	{
		Chapter (1, 2, delegate {
			// Every level's first enemy of its first spawner becomes a GhostBasketball, so
			// FirstEnemy returns a thrower.
			foreach (SpawnLevel l in Level ().GetComponent<SpawnController> ().levels) l.waves [0].spawners [0].enemies [0].objectVars [0].type = NPC.Type.GhostBasketball;
		});
		NPC npc = FirstEnemy ();
		// within reach it stops to attack; the host plays the attack state the Attack flag asks for
		for (int i = 0; i < 300 && !npc.animator.GetBool ("Attack"); i++) Frames (1);
		Assert.True (npc.animator.GetBool ("Attack"));
		// The test plays the attack state itself once the flag is set, and a frame later no
		// projectile other than the prototype exists yet.
		npc.animator.Play ("attack");
		Frames (1);
		Vector3 at = npc.transform.position;
		Assert.DoesNotContain (UnityEngine.Object.FindObjectsOfType<Projectile> (), p => !p.prototype);
		// Within 60 frames the ball ends the game, a Basketball clone with negative speed exists,
		// and the thrower has not moved since its attack.
		for (int i = 0; i < 60 && !Game.gameOver; i++) Frames (1);
		Assert.True (Game.gameOver);
		Assert.Contains (UnityEngine.Object.FindObjectsOfType<Projectile> (), p => p.name == "Basketball(Clone)" && p.speed < 0);
		Assert.Equal (at, npc.transform.position);
	}

	/// <summary>Chapter 5 level 1, waves off, the boss's timing as the test sets it (platforms and teleports held off
	/// unless it says).</summary>
	static void BossLevel (Action<SpawnLevel> set)
	{
		Chapter (5, 1, delegate {
			foreach (SpawnLevel l in Level ().GetComponent<SpawnController> ().levels) {
				// Setting min equal to max fixes each delay, and 100 s keeps platforms and
				// teleports out of the test's time unless set overrides them afterwards.
				l.bossPlatformMinDelay = l.bossPlatformMaxDelay = 100;
				l.bossWalkingTeleportMinDelay = l.bossWalkingTeleportMaxDelay = 100;
				set (l);
			}
		}, false);
		// One frame starts the scene's scripts before the test reads the boss objects.
		Frames (1);
	}

	// the big head laughs; its clip's end brings the boss, whose fade-in clip then ends (the engine's part)
	static NPC SpawnBoss (PickupManager pm)
	{
		// Waits up to 600 frames for the laugh clip, then calls its end event directly, and two
		// frames later the boss exists and its fade-in end is called.
		for (int i = 0; i < 600 && !pm.bossBigHead.GetComponent<Animation> ().IsPlaying ("Stage5_JBigHead_laugh"); i++) Frames (1);
		pm.bossBigHead.GetComponent<AnimationCallback> ().FinishedJebediahBigHeadLaugh ();
		Frames (2);
		NPC boss = pm.bossObject.GetComponent<NPC> ();
		boss.animatorGameObject.GetComponent<AnimationCallback> ().FinishedJebediahFadeIn ();
		return boss;
	}

	[Fact]
	public void Chapter5BossAttacksPlatformsShowsTheBigHeadTeleportsAndFallsUnderHits ()
	{
		BossLevel (delegate (SpawnLevel l) {
			l.bossPlatformInitialDelay = 1;
			l.bossMinAttackRate = l.bossMaxAttackRate = 1;
			l.bossWalkingInitialDelay = 5;
			l.bossWalkingTeleportMinDelay = l.bossWalkingTeleportMaxDelay = 3;
		});
		Leader ().transform.position = new Vector3 (-1000, 20, 0);   // out of the boss's reach
		PickupManager manager = PickupManager.manager;
		// Seventy frames past the 1 s platform delay leave exactly one platform active and no big
		// head, and 30 more bring the big head's intro.
		Frames (70);
		Assert.Single (manager.attackPlatforms, p => p.gameObject.activeSelf);
		Assert.False (manager.bossBigHead.activeSelf);
		Frames (30);
		Assert.True (manager.bossBigHead.activeSelf);
		Assert.True (manager.bossBigHead.GetComponent<Animation> ().IsPlaying ("Stage5_JBigHead_intro"));

		NPC boss = SpawnBoss (manager);
		Assert.False (manager.bossBigHead.activeSelf);
		Assert.True (manager.bossSpawned);
		// The boss starts at the first node of the path PathName names and has left it 30 frames
		// later.
		Vector3 start = iTweenPath.GetPath (boss.PathName) [0];
		Assert.Equal (start, boss.transform.position);
		Frames (30);
		Assert.NotEqual (start, boss.transform.position);
		// the teleport: fade out, then onto the start of a path again
		Animation clips = boss.animatorGameObject.GetComponent<Animation> ();
		// With the teleport delay at 3 s, the fade-out starts within 120 frames, and the collider
		// is off during it.
		for (int i = 0; i < 120 && !clips.IsPlaying ("Jebidiah_Fullbody_FadeOut"); i++) Frames (1);
		Assert.False (boss.GetComponent<CapsuleCollider> ().enabled);
		// The fade-out's end puts the boss on the first node of the path PathName names
		// afterwards, and the fade-in's end turns the collider back on.
		boss.animatorGameObject.GetComponent<AnimationCallback> ().FinishedJebediahFadeOut ();
		Assert.Equal (iTweenPath.GetPath (boss.PathName) [0], boss.transform.position);
		boss.animatorGameObject.GetComponent<AnimationCallback> ().FinishedJebediahFadeIn ();
		Assert.True (boss.GetComponent<CapsuleCollider> ().enabled);

		// hits take the boss's health (1000) down until it is beaten
		int hits = 0;
		while (manager.bossSpawned && hits < 10) {
			int health = manager.bossHealth;
			// At 400 a hit against 1000, health goes to 600, then 200, then below zero, so three
			// hits beat the boss; the loop stops at 10 hits at most.
			boss.Hit (400, false);
			Frames (2);
			Assert.True (manager.bossHealth < health);
			hits++;
		}
		Assert.Equal (3, hits);
		Assert.False (manager.bossSpawned);
		Assert.True (boss.animator.GetBool ("Dead"));
		// Fifty frames later the boss object is destroyed, which makes it null by Unity's
		// comparison.
		Frames (50);
		Assert.True (boss == null);
	}

	[Fact]
	public void TheBossAttacksAtTheLevelsRateAndItsBeamsHitTheLeader ()
	{
		BossLevel (delegate (SpawnLevel l) {
			l.bossPlatformInitialDelay = 100;
			// The attack rate is fixed at 4 s, walking starts after 1 s, and platforms are held
			// off at 100 s.
			l.bossMinAttackRate = l.bossMaxAttackRate = 4;
			l.bossWalkingInitialDelay = 1;
		});
		NPC boss = SpawnBoss (PickupManager.manager);
		// the level's boss rate (4 s), not the enemies' default delay; by then its path has brought it to the leader
		Frames (100);
		// At 100 frames (3.3 s) the spin is not shown, and by 130 frames (4.3 s), past the 4 s
		// rate, it is.
		Assert.False (boss.prefabSpinAnimation.activeSelf);
		Frames (30);
		Assert.True (boss.prefabSpinAnimation.activeSelf);
		Assert.False (Game.gameOver);
		// Completing the spin shows the downward attack, and two frames later it has ended the
		// game.
		boss.prefabSpinAnimation.GetComponent<tk2dSpriteAnimator> ().CompleteAnimation ();
		Assert.True (boss.prefabNPCAttackDown.activeSelf);
		Frames (2);
		Assert.True (Game.gameOver);
	}
}
