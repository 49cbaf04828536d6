using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level clock and the enemy waves of a chapter scene (Game.spawnController).
/// The level is the entry of levels whose level field is ScoreSystem.CurrentLevel, else entry
/// CurrentLevel - 1. A timed level shows almost-there from length - 10 s and is won at length; a
/// level that is not timed is endless and never won.
/// Waves go by rank, lowest first: at each rank one wave is picked by weight among those with
/// picks (max) left, run, and then the next rank follows; past the highest rank waves keep coming
/// from it (its picks refill when used up). A wave ends when all its enemies came in and were
/// killed (with stranglers: once they all came in), or after its length (0: no limit).
/// </summary>
public class SpawnController : MonoBehaviour {

	public static int currentLevel = 0;
	public static int currentWave = 0;
	public static bool endless = false;

	private static bool wavesPaused = false;

	public List<SpawnLevel> levels = new List<SpawnLevel>();
	// every NPC prefab that NPCPrefabFromType can give (enraged types too)
	public List<Transform> npcPrefabs = new List<Transform>();

	[HideInInspector]
	public float levelTimer = 0.0f;

	private SpawnLevel level;
	private List<SpawnWave> waves;
	private int rank;
	private SpawnWave wave = null;
	private bool waveStranglers;
	private float waveTimer;
	private List<SpawnSpawner> spawners = new List<SpawnSpawner>();
	private float clock = 0.0f;

	private class WaitingEnemy {
		public NPC npc;
		public float time;
		public List<string> pathnames;
	}
	private List<WaitingEnemy> waiting = new List<WaitingEnemy>();

	// The tutorial may call these before Awake; a paused controller holds the clock and spawning.
	public static void PauseWave () {
		wavesPaused = true;
	}

	public static void ResumeWave () {
		wavesPaused = false;
	}

	void Awake () {
		currentLevel = ScoreSystem.CurrentLevel - 1;
		for (int i = 0; i < levels.Count; i++) {
			if (levels[i].level == ScoreSystem.CurrentLevel) {
				currentLevel = i;
			}
		}
		level = levels[currentLevel];
		endless = !level.timed;
		currentWave = 0;

		waves = SpawnLevel.CloneList(level.waves);
		foreach (SpawnWave w in waves) {
			w.reset();
		}
		rank = NextRank(int.MinValue);
	}

	void OnDestroy () {
		wavesPaused = false;
	}

	void Update () {
		if (wavesPaused || Game.gameOver || Game.gameWon || Game.isPaused()) {
			return;
		}

		levelTimer += Time.deltaTime;
		clock += Time.deltaTime;

		if (!endless) {
			if (levelTimer >= level.length) {
				Game.GameWon();
				return;
			}
			if (levelTimer >= level.length - 10f) {
				Game.GameAlmostWon();
			}
		}

		for (int i = waiting.Count - 1; i >= 0; i--) {
			if (clock >= waiting[i].time) {
				if (waiting[i].npc != null && waiting[i].npc.health > 0) {
					StartPath(waiting[i].npc, waiting[i].pathnames);
				}
				waiting.RemoveAt(i);
			}
		}

		if (wave == null) {
			StartWave();
			if (wave == null) {
				return;
			}
		}

		waveTimer += Time.deltaTime;
		bool allSpawned = true;
		for (int i = 0; i < spawners.Count; i++) {
			RunSpawner(spawners[i], i);
			if (!spawners[i].done) {
				allSpawned = false;
			}
		}

		if ((allSpawned && (waveStranglers || wave.spawnerEnemiesKilled >= wave.spawnerEnemiesTotal)) ||
		    (wave.length > 0 && waveTimer >= wave.length)) {
			wave = null;
			currentWave++;
			rank = NextRank(rank);
		}
	}

	/// <summary>
	/// The prefab in npcPrefabs whose NPC has this type, or null.
	/// </summary>
	public Transform NPCPrefabFromType (NPC.Type type) {
		foreach (Transform prefab in npcPrefabs) {
			if (prefab.GetComponent<NPC>().type == type) {
				return prefab;
			}
		}
		return null;
	}

	/// <summary>
	/// Called by SpawnedEnemy.Dead: counts the kill for the running wave and frees a place under its
	/// spawner's cap. Enemies left from an earlier wave are not counted.
	/// </summary>
	public void EnemyDead (SpawnedEnemy enemy) {
		if (wave == null || enemy.waveIndex != currentWave) {
			return;
		}
		spawners[enemy.spawnerIndex].alive--;
		wave.spawnerEnemiesKilled++;
	}

	// the lowest rank above r among the level's waves, or r if there is none
	private int NextRank (int r) {
		int next = r;
		foreach (SpawnWave w in level.waves) {
			if (w.rank > r && (next == r || w.rank < next)) {
				next = w.rank;
			}
		}
		return next;
	}

	// rank and stranglers are read from the level's own waves, as SpawnWave.Clone leaves them out
	private int PickWave () {
		bool refilled = false;
		while (true) {
			int total = 0;
			for (int i = 0; i < waves.Count; i++) {
				if (level.waves[i].rank == rank && waves[i].max > 0) {
					total += waves[i].weight;
				}
			}
			if (total > 0) {
				int roll = Random.Range(0, total);
				for (int i = 0; i < waves.Count; i++) {
					if (level.waves[i].rank == rank && waves[i].max > 0) {
						if (roll < waves[i].weight) {
							return i;
						}
						roll -= waves[i].weight;
					}
				}
			}
			int next = NextRank(rank);
			if (next != rank) {
				rank = next;
			} else if (!refilled) {
				refilled = true;
				for (int i = 0; i < waves.Count; i++) {
					if (level.waves[i].rank == rank) {
						waves[i].max = waves[i]._max;
					}
				}
			} else {
				return -1;
			}
		}
	}

	private void StartWave () {
		int index = PickWave();
		if (index < 0) {
			return;
		}
		waves[index].max--;
		wave = waves[index].Clone();
		wave.reset();
		wave.rankchosen = rank;
		waveStranglers = level.waves[index].stranglers;
		waveTimer = 0.0f;

		spawners.Clear();
		foreach (SpawnSubWave subwave in wave.subwaves) {
			if (Random.Range(0, 100) < subwave.chance) {
				spawners.AddRange(subwave.spawners);
			} else {
				foreach (SpawnSpawner spawner in subwave.spawners) {
					wave.spawnerEnemiesTotal -= spawner.enemiesTotal;
				}
			}
		}
		foreach (SpawnSpawner spawner in wave.spawners) {
			spawners.Add(spawner);
			wave.spawnerEnemiesTotal += spawner.enemiesTotal;
		}
		foreach (SpawnSpawner spawner in spawners) {
			spawner.nextSpawn = spawner.delay;
		}
	}

	private void RunSpawner (SpawnSpawner spawner, int spawnerIndex) {
		if (spawner.done || waveTimer < spawner.nextSpawn || spawner.alive >= spawner.cap) {
			return;
		}
		if (spawner.spawned >= spawner.enemiesTotal) {
			spawner.done = true;
			return;
		}

		// the next entry, in turn, that has cap left
		int entry = -1;
		for (int k = 0; k < spawner.enemies.Count; k++) {
			int i = (spawner.nextEnemy + k) % spawner.enemies.Count;
			if (spawner.enemies[i].cap > 0) {
				entry = i;
				break;
			}
		}
		if (entry < 0) {
			spawner.done = true;
			wave.spawnerEnemiesTotal -= spawner.enemiesTotal - spawner.spawned;
			return;
		}
		spawner.nextEnemy = entry + 1;
		spawner.nextSpawn = waveTimer + spawner.rate;

		SpawnEnemy enemy = spawner.enemies[entry];
		if (Random.Range(0, 100) >= enemy.chance) {
			return;
		}
		enemy.cap--;

		int amount = enemy.isGroup ? Mathf.Min(enemy.groupAmount, spawner.enemiesTotal - spawner.spawned) : 1;
		for (int g = 0; g < amount; g++) {
			Spawn(spawner, spawnerIndex, enemy, entry, g);
		}
		if (spawner.spawned >= spawner.enemiesTotal) {
			spawner.done = true;
		}
	}

	// Brings in one enemy of an entry (member g of a group) at the spawner's door.
	private void Spawn (SpawnSpawner spawner, int spawnerIndex, SpawnEnemy enemy, int entry, int g) {
		bool byObjects = enemy.objects.Count > 0;
		int count = byObjects ? enemy.objects.Count : enemy.objectVars.Count;
		int pick = enemy.isRandom ? Random.Range(0, count) : g % count;
		Transform prefab = byObjects ? enemy.objects[pick] : NPCPrefabFromType(enemy.objectVars[pick].type);

		Vector3 position = (spawner.door != null ? spawner.door.position : prefab.position) +
		                   new Vector3(enemy.groupOffset.x * g, enemy.groupOffset.y * g, 0.0f);
		Transform newEnemy = Instantiate(prefab, position, prefab.rotation) as Transform;

		NPC npc = newEnemy.GetComponent<NPC>();
		npc.prototype = false;
		npc.pathTime = spawner.pathTime;
		npc.canSeekPlayer = enemy.canSeek;
		npc.seekPlayer = enemy.canSeek;
		npc.seekSpeedFactor = enemy.seekSpeedFactor;
		npc.seekSpeedCloseFactor = enemy.seekSpeedCloseFactor;
		npc.canEnrage = enemy.canEnrage;
		npc.enragedMinWaitTime_ = enemy.enragedMinWaitTime;
		npc.enragedMaxWaitTime_ = enemy.enragedMaxWaitTime;
		npc.enrageTime = Random.Range(enemy.enragedMinWaitTime, enemy.enragedMaxWaitTime);
		npc.enragedPathTimeFactor = enemy.enragedPathTimeFactor;
		npc.enragedSeekSpeedFactor = enemy.enragedSeekSpeedFactor;
		npc.enragedSeekSpeedCloseFactor = enemy.enragedSeekSpeedCloseFactor;

		// An enemy that waits at the door (or a later group member) gets its path when the wait is over.
		float wait = (enemy.waitAtDoor ? enemy.waitAtDoorTime : 0.0f) + enemy.groupPathTimeOffset * g;
		if (wait > 0.0f) {
			npc.pathnames = new List<string>();
			npc.seekPlayer = false;
			WaitingEnemy waitingEnemy = new WaitingEnemy();
			waitingEnemy.npc = npc;
			waitingEnemy.time = clock + wait;
			waitingEnemy.pathnames = new List<string>(spawner.pathnames);
			waiting.Add(waitingEnemy);
		} else {
			npc.pathnames = new List<string>(spawner.pathnames);
		}

		SpawnedEnemy spawnedEnemy = newEnemy.gameObject.AddComponent<SpawnedEnemy>();
		spawnedEnemy.spawnController = this;
		spawnedEnemy.waveIndex = currentWave;
		spawnedEnemy.rankIndex = rank;
		spawnedEnemy.spawnerIndex = spawnerIndex;
		spawnedEnemy.spawnerEnemyIndex = entry;
		spawnedEnemy.spawnerEnemyCount = spawner.spawned;
		spawner.spawned++;
		spawner.alive++;

		newEnemy.gameObject.SetActive(true);
		for (int k = 0; k < enemy.sendMessages.Count; k++) {
			newEnemy.gameObject.SendMessage(enemy.sendMessages[k], enemy.sendMessagesValues[k]);
		}
	}

	// What NPC.Start does for a fresh enemy, done when a waiting enemy leaves the door.
	private void StartPath (NPC npc, List<string> pathnames) {
		npc.pathnames = pathnames;
		npc.seekPlayer = npc.canSeekPlayer;
		if (npc.seekPlayer || pathnames.Count == 0) {
			return;
		}
		npc.pathChosenIndex = Random.Range(0, pathnames.Count);
		npc.PathName = pathnames[npc.pathChosenIndex];
		iTween.MoveTo(npc.gameObject,
		              iTween.Hash("path", iTweenPath.GetPath(npc.PathName),
		                          "time", npc.pathTime,
		                          "looptype", npc.pathLoopType,
		                          "easetype", npc.pathEaseType));
	}
}
