/*
 * Runs chapter 1 levels whose SpawnController levels are replaced by ones built here, and steps
 * frames, often at 0.1 s each. The tests check timing, enemies moving along a path, wave order,
 * enraging, pausing, wave max and weight, spawner caps and endless scoring. Enemies are found
 * through SpawnedEnemy and killed by NPC.Hit with their full health.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnTests : EngineTest
{
	/// <summary>Chapter 1 at the given level; the scene's level data is replaced by the one the test gives.</summary>
	static SpawnController Chapter (int n, SpawnLevel level, Action<SpawnLevel> waves = null)
	{
		SpawnController sc = null;
		LevelTests.Chapter (1, n, delegate {
			// The callback clears the scene's levels, adds only the given one, and then hands it
			// to waves to fill.
			sc = GameObject.Find ("SpawnController").GetComponent<SpawnController> ();
			sc.levels.Clear ();
			sc.levels.Add (level);
			if (waves != null) waves (level);
		});
		return sc;
	}

	static SpawnLevel Level (int n, bool timed, float length)
	{
		SpawnLevel level = new SpawnLevel ();
		level.level = n;
		level.timed = timed;
		level.length = length;
		level.playerType = Player.Type.Mordecai;
		return level;
	}

	/// <summary>
	/// A wave of one spawner at a door of the test's own, high above the floor, bringing total enemies of a prefab
	/// every rate s along "spawnpath" (from the door through two points 150 units apart to its left, in 6 s). The door
	/// is off the path's start, so the tween's path holds the door first (NPC.SpawnEnrageType copies its first two points).
	/// </summary>
	static SpawnWave Wave (int rank, Transform prefab, int total, float rate)
	{
		// The door and path are created once per scene, so later waves in the same level reuse
		// them.
		if (GameObject.Find ("SpawnDoor") == null) {
			Scenes.Obj ("SpawnDoor").transform.position = new Vector3 (300, 200, 0);
			iTweenPath path = Scenes.Add<iTweenPath> ("SpawnPath");
			path.pathName = "spawnpath";
			path.nodes = new List<Vector3> { new Vector3 (150, 200, 0), new Vector3 (0, 200, 0) };
		}
		SpawnWave wave = new SpawnWave ();
		wave.rank = rank;
		SpawnSpawner spawner = new SpawnSpawner ();
		spawner.door = GameObject.Find ("SpawnDoor").transform;
		spawner.pathnames.Add ("spawnpath");
		spawner.pathTime = 6;
		spawner.rate = rate;
		spawner.enemiesTotal = total;
		SpawnEnemy e = new SpawnEnemy ();
		e.cap = e._cap = total;
		e.objects.Add (prefab);
		spawner.enemies.Add (e);
		wave.spawners.Add (spawner);
		return wave;
	}

	static Transform Ghost { get { return Prefab (NPC.Type.GhostIce); } }
	static Transform Prefab (NPC.Type type) { return GameObject.Find ("SpawnController").GetComponent<SpawnController> ().NPCPrefabFromType (type); }

	static List<NPC> Enemies ()
	{
		// Sorting by spawnerEnemyCount lets tests index the list, as group[0] and group[1] do.
		return UnityEngine.Object.FindObjectsOfType<SpawnedEnemy> ().Select (s => s.GetComponent<NPC> ()).OrderBy (n => n.GetComponent<SpawnedEnemy> ().spawnerEnemyCount).ToList ();
	}

	[Fact]
	public void TimedLevelShowsAlmostThereThenStageClearAtItsLengthAndRecordsTheLevel ()
	{
		// A 20 s timed level at 0.1 s frames: nothing at 9.5 s, Almost There by 10.5 s with no
		// win, then by 20.5 s Stage Clear, the timer stopped between 20 and 20.2, level 3 recorded
		// and level 4 unlocked.
		SpawnController sc = Chapter (3, Level (3, true, 20));
		Frames (95, 0.1f);
		Assert.False (Game.game.almostThereScreen.activeSelf);
		Frames (10, 0.1f);
		Assert.True (Game.game.almostThereScreen.activeSelf);
		Assert.False (Game.game.stageClearScreen.activeSelf);
		Assert.False (Game.gameWon);
		Frames (100, 0.1f);
		Assert.True (Game.game.stageClearScreen.activeSelf);
		Assert.True (Game.gameWon);
		Assert.InRange (sc.levelTimer, 20f, 20.2f);
		Assert.Equal (1, PlayerPrefs.GetInt ("Chapter_1_Level_3_Completed"));
		Assert.True (ScoreSystem.CheckUnlocked (1, 4));
	}

	[Fact]
	public void NextAfterChapterOnesLastLevelLoadsChapterTwoWhoseWavesBringItsTypesAndItsLevelIsWon ()
	{
		MenuScene.Stars (9);                                       // 27 stars: chapter 2 is open
		Scenes.Register ();
		ScoreSystem.CurrentChapter = 1;
		ScoreSystem.CurrentLevel = 9;
		Application.LoadLevel ("menu");
		Frames (1);
		Application.LoadLevel (Scenes.ChapterScene);
		Frames (2);
		// Winning level 9 and tapping Next on the opened shop screen loads chapter 2, level 1, in
		// scene_house.
		Game.GameWon ();
		Frames (1);
		Game.game.shopUpgrades.SetActive (true);
		Scenes.Tap ("Next");
		Frames (2);
		Assert.Equal ("scene_house", Application.loadedLevelName);
		Assert.Equal (2, ScoreSystem.CurrentChapter);
		Assert.Equal (1, ScoreSystem.CurrentLevel);

		// the player toasts each enemy as it comes in
		HashSet<NPC.Type> types = new HashSet<NPC.Type> ();
		// At most 450 frames of 0.1 s, 45 s in all; the win must come with the timer at 40 to zero
		// decimals, and the kills must cover exactly chapter 2's types, index 1 of ChapterEnemies.
		for (int i = 0; i < 450 && !Game.gameWon; i++) {
			foreach (NPC n in Enemies ().Where (n => n.health > 0)) {
				types.Add (n.type);
				n.Hit (n.health, false);
			}
			Frames (1, 0.1f);
		}
		Assert.True (Game.gameWon);
		Assert.DoesNotContain (Engine.Log, l => l.StartsWith ("Exception") || l.StartsWith ("Error"));
		Assert.Equal (40f, Game.game.spawnController.levelTimer, 0);
		Assert.True (types.SetEquals (Scenes.ChapterEnemies [1]));
		Frames (30);
		Assert.Equal (1, PlayerPrefs.GetInt ("Chapter_2_Level_1_Completed"));
	}

	[Fact]
	public void SpawnerBringsEnemiesAlongTheirPathAndTheNextWaveFollowsOnceTheyAreKilled ()
	{
		// Rank 0 brings two ghosts, and rank 1 one more.
		Chapter (3, Level (3, true, 100), l => {
			l.waves.Add (Wave (0, Ghost, 2, 1));
			l.waves.Add (Wave (1, Ghost, 1, 1));
		});
		Frames (2);
		NPC a = Assert.Single (Enemies ());
		// The first ghost appears at the door, (300, 200), and follows spawnpath to the left,
		// reaching x 245 to 255 by the time the second one appears.
		Assert.Equal (new Vector3 (300, 200, 0), a.transform.position);
		Frames (30);
		Assert.Equal (2, Enemies ().Count);
		Assert.Equal ("spawnpath", a.PathName);
		Assert.InRange (a.transform.position.x, 245f, 255f);
		Assert.Equal (200f, a.transform.position.y, 1f);

		// Killing one ghost of two keeps the wave at 0; killing the second moves to wave 1, whose
		// ghost carries wave and rank index 1, and the toast count reaches 2.
		a.Hit (a.health, false);
		a.ActivateExplosionPrefab ();
		Frames (30);
		Assert.Equal (0, SpawnController.currentWave);
		Assert.Single (Enemies (), n => n.health > 0);
		NPC b = Enemies ().First (n => n.health > 0);
		b.Hit (b.health, false);
		Frames (2);
		Assert.Equal (1, SpawnController.currentWave);
		SpawnedEnemy c = Assert.Single (Enemies (), n => n.health > 0).GetComponent<SpawnedEnemy> ();
		Assert.Equal (1, c.waveIndex);
		Assert.Equal (1, c.rankIndex);
		Assert.Equal (2, Game.game.ghostsToasted);
	}

	[Fact]
	public void EndlessStageNeverWinsAndItsGameOverLeadsToResultsKeepingTheBestScore ()
	{
		Chapter (10, Level (10, false, 5));
		SaveSystem.SetBestPortalsForCurrent (9);
		// Ten seconds into a 5 s untimed level, there is still no win and no Almost There.
		Frames (100, 0.1f);
		Assert.True (SpawnController.endless);
		Assert.False (Game.gameWon);
		Assert.False (Game.game.almostThereScreen.activeSelf);

		// A 7-portal game stays below the saved best of 9, so 9 is kept, while the 4 toasted
		// ghosts become the saved best; the level is not marked complete.
		Game.game.portalsClosed = 7;
		Game.game.ghostsToasted = 4;
		// One hit on the first player ends the game, and 30 frames later the results screen, not
		// the game over screen, is showing.
		Game.game.playersInGame [0].GetComponent<Player> ().Hit (1);
		Assert.True (Game.gameOver);
		Frames (30);
		Assert.True (Game.game.resultsScreen.activeSelf);
		Assert.False (Game.game.gameOverScreen.activeSelf);
		Assert.Equal (9, SaveSystem.GetBestPortalsForCurrent ());
		Assert.Equal (4, SaveSystem.GetBestGhostToastedForCurrent ());
		Assert.Equal (0, PlayerPrefs.GetInt ("Chapter_1_Level_10_Completed"));
	}

	[Fact]
	public void EnragingEnemyIsReplacedByItsEnragedTypeKeepingHealthPathAndIndices ()
	{
		Chapter (3, Level (3, true, 100), l => {
			SpawnWave wave = Wave (0, Prefab (NPC.Type.GhostOrange), 1, 1);
			SpawnEnemy e = wave.spawners [0].enemies [0];
			e.canEnrage = true;
			// Minimum and maximum enrage waits are both 2, so the swap comes at a fixed time.
			e.enragedMinWaitTime = e.enragedMaxWaitTime = 2;
			l.waves.Add (wave);
			l.waves.Add (Wave (1, Ghost, 1, 1));
		});
		Frames (2);
		NPC ghost = Assert.Single (Enemies ());
		// After a hit of 3, the orange ghost lasts 45 frames and is replaced within 20 more; the
		// enraged one has 7 health, the same path, and the same wave, spawner and enemy indices.
		ghost.Hit (3, false);
		Frames (45);
		Assert.NotNull (ghost);
		Frames (20);
		// Unity's == reports a destroyed object as null.
		Assert.True (ghost == null);
		NPC enraged = Assert.Single (Enemies ());
		Assert.Equal (NPC.Type.GhostOrangeEnraged, enraged.type);
		Assert.True (enraged.isEnraged);
		Assert.Equal (7, enraged.health);
		Assert.Equal ("spawnpath", enraged.PathName);
		float x = enraged.transform.position.x;
		// The enraged ghost starts between x 170 and 200 and keeps moving left, 10 to 20 units in
		// 10 frames.
		Assert.InRange (x, 170f, 200f);
		Frames (10);
		Assert.InRange (enraged.transform.position.x, x - 20f, x - 10f);
		SpawnedEnemy s = enraged.GetComponent<SpawnedEnemy> ();
		Assert.Equal (0, s.waveIndex);
		Assert.Equal (0, s.spawnerIndex);
		Assert.Equal (0, s.spawnerEnemyIndex);

		enraged.Hit (7, false);
		Frames (2);
		Assert.Equal (1, SpawnController.currentWave);
	}

	// paused after the scene's start (the scene's tutorial, off here, resumes the waves as it wakes)
	[Fact]
	public void PausedWavesHoldTheClockAndSpawningUntilResumed ()
	{
		SpawnController sc = Chapter (3, Level (3, true, 100), l => l.waves.Add (Wave (0, Ghost, 1, 1)));
		// Paused straight after loading, 60 frames bring no enemy and leave the timer at 0; after
		// resuming, the ghost arrives within 2 frames and the timer runs.
		SpawnController.PauseWave ();
		Frames (60);
		Assert.Empty (Enemies ());
		Assert.Equal (0f, sc.levelTimer);
		SpawnController.ResumeWave ();
		Frames (2);
		Assert.Single (Enemies ());
		Assert.True (sc.levelTimer > 0f);
	}

	[Fact]
	public void AWaveRunsNoMoreThanItsMaxBeforeItsRankRefills ()
	{
		Chapter (3, Level (3, true, 100), l => {
			// weights 1000 to 1: past its max of 1 the first wave must give way to the second
			SpawnWave once = Wave (0, Ghost, 1, 1);
			once.weight = 1000;
			once.max = once._max = 1;
			once.stranglers = true;
			SpawnWave often = Wave (0, Prefab (NPC.Type.GhostOrange), 1, 1);
			often.weight = 1;
			often.stranglers = true;
			l.waves.Add (once);
			l.waves.Add (often);
		});
		// After 6 frames, five or six enemies are up and only one is a plain ghost, the capped
		// wave's kind.
		Frames (6);
		List<NPC> enemies = Enemies ();
		Assert.InRange (enemies.Count, 5, 6);
		Assert.Single (enemies, n => n.type == Ghost.GetComponent<NPC> ().type);
	}

	[Fact]
	public void GroupsWaitAtTheDoorInTurnAndTheSpawnersCapHoldsTheNextUntilTheyDie ()
	{
		Chapter (3, Level (3, true, 100), l => {
			SpawnWave wave = Wave (0, Ghost, 4, 0.5f);
			// A total of 4 with at most 2 alive, in groups offset 30 units up, each member waiting
			// 1 at the door.
			wave.spawners [0].cap = 2;
			SpawnEnemy e = wave.spawners [0].enemies [0];
			e.isGroup = true;
			e.groupOffset = new Vector2 (0, 30);
			e.waitAtDoor = true;
			e.waitAtDoorTime = 1;
			l.waves.Add (wave);
		});
		Frames (2);
		List<NPC> group = Enemies ();
		Assert.Equal (2, group.Count);
		// The second member stands at the door raised by the offset, at (300, 230); the first
		// leaves after its wait, and the second leaves only about 30 frames later.
		Assert.Equal (new Vector3 (300, 230, group [1].transform.position.z), group [1].transform.position);
		Frames (45);
		Assert.True (group [0].transform.position.x < 290f);
		Assert.Equal (300f, group [1].transform.position.x);
		Frames (30);
		Assert.True (group [1].transform.position.x < 290f);
		// The cap holds the count at 2 until both die; then the other two of the four arrive.
		Assert.Equal (2, Enemies ().Count);

		group [0].Hit (group [0].health, false);
		group [1].Hit (group [1].health, false);
		Frames (2);
		Assert.Equal (2, Enemies ().Count (n => n.health > 0));
	}
}
