using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Playing a level (issue 11, items 5-8): pause, tutorial, enemies, the chapter 5 boss.</summary>
public class LevelTests : EngineTest
{
	/// <summary>A chapter's scene at a level (shared by the level test files); waves false clears its waves.</summary>
	internal static void Chapter (int chapter, int level, Action extra = null, bool waves = true)
	{
		ScoreSystem.CurrentChapter = chapter;
		ScoreSystem.CurrentLevel = level;
		Screen.SetResolution (1136, 640, true);
		Build (delegate {
			Scenes.Chapter ();
			if (!waves) foreach (SpawnLevel l in Level ().GetComponent<SpawnController> ().levels) l.waves.Clear ();
			if (extra != null) extra ();
		});
	}

	static GameObject Level () { return GameObject.Find ("SpawnController"); }
	static SpawnLevel Data () { return Game.game.spawnController.levels [SpawnController.currentLevel]; }
	static Player Leader () { return Game.game.playersInGame [0].GetComponent<Player> (); }

	static iTweenPath Path (string name, Vector3 from, Vector3 to)
	{
		iTweenPath path = Scenes.Add<iTweenPath> (name);
		path.pathName = name;
		path.nodes = new List<Vector3> { from, to };
		path.nodeCount = 2;
		return path;
	}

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
		ParticleSystem particles = null;
		Animation clips = null;
		Chapter (1, 2, delegate {
			particles = Scenes.Add<ParticleSystem> ("Sparks");
			particles.gameObject.AddComponent<GameParticle> ();
			clips = Scenes.Add<Animation> ("Sign");
			clips.AddClip (new AnimationClip (), "wave");
			clips.gameObject.AddComponent<GameAnimation> ();
		});
		NPC npc = FirstEnemy ();
		Frames (5);
		Player leader = Leader ();

		Scenes.Tap ("Pause");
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
		for (int i = 1; i <= 3; i++) {
			Frames (50);
			Touch (1, fire);
			Assert.Equal (i, Tutorial.currentStep);
		}
		Frames (50);
		Assert.Equal (timer, Game.game.spawnController.levelTimer);
		// step 3 waits for a move (the move pad's press), step 4 for a jump, step 5 for a shot
		Touch (2, jump);
		Touch (1, fire);
		Assert.Equal (3, Tutorial.currentStep);
		Touch (0, move);
		Assert.Equal (4, Tutorial.currentStep);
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
		Assert.True (Game.game.spawnController.levelTimer > timer + 0.5f);
	}

	[Fact]
	public void EnemiesFollowTheirPathsSeekTheLeaderRecordWayPointsAndHitOnContact ()
	{
		GameObject wayPoint = null, wayPointAtLeader = null;
		Chapter (1, 2, delegate {
			WayPointAIManager manager = Scenes.Add<WayPointAIManager> ("WayPoints");
			manager.waypoints = manager.gameObject;
			wayPoint = Scenes.Obj ("WayPoint1", manager.gameObject);
			wayPoint.transform.position = new Vector3 (250, 20, 0);
			wayPoint.AddComponent<WayPoint> ();
			wayPointAtLeader = Scenes.Obj ("WayPoint2", manager.gameObject);
			wayPointAtLeader.transform.position = Scenes.SpawnPoint;
			wayPointAtLeader.AddComponent<WayPoint> ().connections.Add (wayPoint.transform);
		});
		NPC npc = FirstEnemy ();
		Player leader = Leader ();
		NPC seeker = ((GameObject)UnityEngine.Object.Instantiate (Game.game.spawnController.npcPrefabs [0].gameObject, new Vector3 (-300, 200, 0), Quaternion.identity)).GetComponent<NPC> ();
		seeker.prototype = false;
		seeker.seekPlayer = true;
		Frames (2);
		float seekerDistance = Vector3.Distance (seeker.transform.position, leader.transform.position);
		float x = npc.transform.position.x;
		Frames (30);
		Assert.True (npc.transform.position.x < x);
		Assert.Equal (20f, npc.transform.position.y, 3);
		Assert.True (Vector3.Distance (seeker.transform.position, leader.transform.position) < seekerDistance - 20);
		Assert.Same (wayPointAtLeader, leader.lastWayPointTouched);
		for (int i = 0; i < 300 && npc.lastWayPointTouched == null; i++) Frames (1);
		Assert.Same (wayPoint, npc.lastWayPointTouched);
		Assert.False (Game.gameOver);
		for (int i = 0; i < 300 && !Game.gameOver; i++) Frames (1);
		Assert.True (Game.gameOver);
		Assert.Empty (Game.game.playersInGame);
	}

	[Fact]
	public void CameraFollowersTrackWhatTheyFollow ()
	{
		SmoothFollow follow = null;
		GameObject camera = null;
		Chapter (1, 2, delegate {
			follow = Scenes.Add<SmoothFollow> ("Follow");
			follow.linkedCameras = new [] { Scenes.Obj ("Cam0"), Scenes.Obj ("Cam1"), Scenes.Obj ("Cam2") };
			camera = Scenes.Obj ("GameplayCamera");
			camera.AddComponent<tk2dCamera> ();
			follow.Selectedtk2dCamera = camera;
		}, false);
		Frames (2);
		Parallax parallax = GameObject.Find ("ParallaxLayer").GetComponent<Parallax> ();
		BackgroundParallax background = GameObject.Find ("BackgroundLayer").GetComponent<BackgroundParallax> ();
		TrackPlayer tracker = GameObject.Find ("Tracker").GetComponent<TrackPlayer> ();
		Transform leader = Game.game.playersInGame [0];
		follow.target = leader;
		Vector3 cam0 = Camera.main.transform.position;
		leader.position = new Vector3 (600, 20, 0);
		Frames (45);
		Vector3 cam = Camera.main.transform.position;
		Assert.NotEqual (cam0.x, cam.x);
		Assert.Equal (-cam0.x + cam.x * 0.5f, parallax.transform.position.x, 3);
		Assert.Equal (cam.y * 0.88f, parallax.transform.position.y, 3);
		Assert.Equal (420 + cam.x * 0.88f, background.transform.position.x, 3);
		// on its ellipse (radii 10, 5) round its start, on the leader's side
		Vector3 d = tracker.transform.position - tracker.startingPosition;
		Assert.Equal (1f, d.x * d.x / 100 + d.y * d.y / 25, 3);
		Assert.True (d.y * (leader.position.y - tracker.startingPosition.y) > 0);
		Assert.Equal (leader.position.x - 480, camera.transform.position.x, 1);
		Assert.Equal (leader.position.y - 320, camera.transform.position.y, 1);
	}

	[Fact]
	public void AThrowersBallHitsTheLeader ()
	{
		Chapter (1, 2, delegate {
			// the ball is a prefab: a scene object tagged "Attack" is hidden by the portals at the start, and its clones with it
			GameObject ball = Engine.Prefab (Scenes.ProjectileProto ("Basketball"));
			GameObject thrower = Scenes.Enemy (NPC.Type.GhostBasketball);
			thrower.GetComponent<NPC> ().projectilePrefab = ball;
			foreach (SpawnLevel l in Level ().GetComponent<SpawnController> ().levels) l.waves [0].spawners [0].enemies [0].objects [0] = thrower.transform;
		});
		NPC npc = FirstEnemy ();
		// within reach it stops to attack; the host plays the attack state the Attack flag asks for
		for (int i = 0; i < 300 && !npc.animator.GetBool ("Attack"); i++) Frames (1);
		Assert.True (npc.animator.GetBool ("Attack"));
		npc.animator.Play ("attack");
		Frames (1);
		Vector3 at = npc.transform.position;
		Assert.DoesNotContain (UnityEngine.Object.FindObjectsOfType<Projectile> (), p => !p.prototype);
		for (int i = 0; i < 60 && !Game.gameOver; i++) Frames (1);
		Assert.True (Game.gameOver);
		Assert.Contains (UnityEngine.Object.FindObjectsOfType<Projectile> (), p => p.name == "Basketball(Clone)" && p.speed < 0);
		Assert.Equal (at, npc.transform.position);
	}

	/// <summary>The walking boss: paths bossA/bossB, capsule, beams (NPCAttack), spin, light and fade clips.</summary>
	static GameObject BossPrefab ()
	{
		GameObject go = null;
		Engine.BuildScene (delegate {
			go = Scenes.Obj ("Jebediah");
			go.tag = "Enemy";
			go.AddComponent<Rigidbody> ().isKinematic = true;
			CapsuleCollider capsule = go.AddComponent<CapsuleCollider> ();
			capsule.radius = 20;
			capsule.height = 60;
			go.AddComponent<Effects> ();
			NPC npc = go.AddComponent<NPC> ();
			npc.type = NPC.Type.Jebediah;
			npc.prototype = true;
			npc.pathTime = 4;
			npc.pathnames.Add ("bossA");
			npc.pathnames.Add ("bossB");
			npc.hurtClips = new AudioClip[1];
			npc.explosionPrefab = Engine.Prefab (Scenes.Obj ("BossExplosion"));
			npc.animatorGameObject = Scenes.Obj ("Model", go);
			Animation clips = npc.animatorGameObject.AddComponent<Animation> ();
			foreach (string c in new [] { "FadeIn", "FadeOut", "Attack", "Attack_Outro" }) clips.AddClip (new AnimationClip (), "Jebidiah_Fullbody_" + c);
			npc.animator = npc.animatorGameObject.AddComponent<Animator> ();
			npc.prefabSpinAnimation = Scenes.Obj ("Spin", go);
			npc.prefabSpinAnimation.AddComponent<tk2dSpriteAnimator> ();
			npc.prefabNPCAnimation = Scenes.Obj ("NPCAnimation", go);
			npc.prefabLightFXAnimation = Scenes.Obj ("LightFX", go);
			npc.prefabNPCAttackObjects = Scenes.Obj ("Beams", go);
			GameObject[] beams = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				beams [i] = Scenes.Obj ("Beam" + i, npc.prefabNPCAttackObjects);
				beams [i].AddComponent<Rigidbody> ().isKinematic = true;
				Scenes.Box (beams [i], new Vector3 (i < 2 ? 300 : 20, i < 2 ? 20 : 300, 20), false);
				beams [i].AddComponent<NPCAttack> ();
			}
			npc.prefabNPCAttackDown = beams [0];
			npc.prefabNPCAttackUp = beams [1];
			npc.prefabNPCAttackLeft = beams [2];
			npc.prefabNPCAttackRight = beams [3];
			Engine.Prefab (go);
		});
		return go;
	}

	static void BossLevel (Action<SpawnLevel, PickupManager> set)
	{
		Chapter (5, 1, delegate {
			PickupManager pm = GameObject.Find ("PickupManager").GetComponent<PickupManager> ();
			pm.prefabJebediah = BossPrefab ();
			foreach (SpawnLevel l in Level ().GetComponent<SpawnController> ().levels) {
				l.bossWalkingEnabled = true;
				l.bossWalkingHealth = 250;
				l.bossPlatformMinDelay = l.bossPlatformMaxDelay = 100;
				l.bossWalkingTeleportMinDelay = l.bossWalkingTeleportMaxDelay = 100;
				set (l, pm);
			}
		}, false);
		Frames (1);
	}

	static NPC SpawnBoss (PickupManager pm)
	{
		for (int i = 0; i < 600 && !pm.bossBigHead.GetComponent<Animation> ().IsPlaying ("Stage5_JBigHead_laugh"); i++) Frames (1);
		pm.FinishHideBossForm1 ();
		Frames (2);
		NPC boss = pm.bossObject.GetComponent<NPC> ();
		boss.FinishedFadeIn ();
		return boss;
	}

	[Fact]
	public void Chapter5BossAttacksPlatformsShowsTheBigHeadTeleportsAndFallsUnderHits ()
	{
		GameObject[] platforms = new GameObject[2];
		BossLevel (delegate (SpawnLevel l, PickupManager pm) {
			l.bossPlatformInitialDelay = 1;
			l.bossMinAttackRate = l.bossMaxAttackRate = 1;
			l.bossWalkingInitialDelay = 5;
			l.bossWalkingTeleportMinDelay = l.bossWalkingTeleportMaxDelay = 3;
			if (platforms [0] != null) return;
			for (int i = 0; i < 2; i++) {
				platforms [i] = Scenes.Obj ("Platform" + i, pm.gameObject);
				platforms [i].AddComponent<Animation> ();
				platforms [i].SetActive (false);
			}
			pm.attackPlatforms.Add (platforms [0].transform);
			pm.attackPlatforms.Add (platforms [1].transform);
			pm.bossBigHead = Scenes.Obj ("BigHead", pm.gameObject);
			Animation head = pm.bossBigHead.AddComponent<Animation> ();
			foreach (string c in new [] { "intro", "laugh", "idle" }) head.AddClip (new AnimationClip (), "Stage5_JBigHead_" + c);
			pm.bossBigHead.SetActive (false);
			Path ("bossA", new Vector3 (400, 20, 0), new Vector3 (500, 20, 0));
			Path ("bossB", new Vector3 (800, 20, 0), new Vector3 (900, 20, 0));
		});
		PickupManager manager = PickupManager.manager;
		Frames (70);
		Assert.Single (platforms, p => p.activeSelf);
		Assert.False (manager.bossBigHead.activeSelf);
		Frames (30);
		Assert.True (manager.bossBigHead.activeSelf);
		Assert.True (manager.bossBigHead.GetComponent<Animation> ().IsPlaying ("Stage5_JBigHead_intro"));

		NPC boss = SpawnBoss (manager);
		Assert.False (manager.bossBigHead.activeSelf);
		Assert.True (manager.bossSpawned);
		Vector3 start = iTweenPath.GetPath (boss.PathName) [0];
		Assert.Equal (start, boss.transform.position);
		Frames (30);
		Assert.True (boss.transform.position.x > start.x);
		// the teleport: fade out, then onto the start of a path again
		for (int i = 0; i < 120 && !boss.animatorGameObject.GetComponent<Animation> ().IsPlaying ("Jebidiah_Fullbody_FadeOut"); i++) Frames (1);
		Assert.False (boss.GetComponent<CapsuleCollider> ().enabled);
		boss.FinishedFadeOut ();
		Assert.Equal (iTweenPath.GetPath (boss.PathName) [0], boss.transform.position);
		boss.FinishedFadeIn ();
		Assert.True (boss.GetComponent<CapsuleCollider> ().enabled);

		// hits take the boss's health down until it is beaten
		int hits = 0;
		while (manager.bossSpawned && hits < 10) {
			int health = manager.bossHealth;
			boss.Hit (100, false);
			Frames (2);
			Assert.True (manager.bossHealth < health);
			hits++;
		}
		Assert.Equal (3, hits);
		Assert.False (manager.bossSpawned);
		Assert.True (boss.animator.GetBool ("Dead"));
		Frames (50);
		Assert.True (boss == null);
	}

	[Fact]
	public void TheBossAttacksAtTheLevelsRateAndItsBeamsHitTheLeader ()
	{
		BossLevel (delegate (SpawnLevel l, PickupManager pm) {
			l.bossPlatformInitialDelay = 100;
			l.bossMinAttackRate = l.bossMaxAttackRate = 4;
			l.bossWalkingInitialDelay = 1;
			if (pm.bossBigHead != null) return;
			pm.bossBigHead = Scenes.Obj ("BigHead", pm.gameObject);
			pm.bossBigHead.AddComponent<Animation> ().AddClip (new AnimationClip (), "Stage5_JBigHead_laugh");
			Path ("bossA", new Vector3 (60, 20, 0), new Vector3 (80, 20, 0));
			Path ("bossB", new Vector3 (-60, 20, 0), new Vector3 (-80, 20, 0));
		});
		NPC boss = SpawnBoss (PickupManager.manager);
		// the level's boss rate (4 s), not the enemies' default delay
		Frames (100);
		Assert.False (boss.prefabSpinAnimation.activeSelf);
		Frames (30);
		Assert.True (boss.prefabSpinAnimation.activeSelf);
		Assert.False (Game.gameOver);
		boss.prefabSpinAnimation.GetComponent<tk2dSpriteAnimator> ().CompleteAnimation ();
		Assert.True (boss.prefabNPCAttackDown.activeSelf);
		Frames (2);
		Assert.True (Game.gameOver);
	}
}
