using UnityEngine;

/// <summary>
/// Added by SpawnController to every enemy it brings in. The indices tell which wave (the level's
/// running wave number, SpawnController.currentWave), rank, spawner and SpawnEnemy entry it came
/// from; spawnerEnemyCount is its number within that spawner (NPC uses it for depth). An enraged
/// replacement gets a copy of these fields and counts as the same enemy.
/// </summary>
public class SpawnedEnemy : MonoBehaviour {

	public SpawnController spawnController;
	public int waveIndex;
	public int rankIndex;
	public int spawnerIndex;
	public int spawnerEnemyIndex;
	public int spawnerEnemyCount;

	private bool dead = false;

	/// <summary>
	/// Tells the controller, once, that this enemy is gone.
	/// </summary>
	public void Dead () {
		if (dead) {
			return;
		}
		dead = true;
		spawnController.EnemyDead(this);
	}
}
