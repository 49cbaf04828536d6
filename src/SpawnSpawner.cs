using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One door of a wave: from delay seconds after the wave starts it brings in an enemy (or a group)
/// every rate seconds, taking its SpawnEnemy entries in turn, while fewer than cap of its enemies
/// are alive, until enemiesTotal have come in or every entry has used up its cap. Its enemies enter
/// at the door and walk one of pathnames (iTweenPath names) in pathTime seconds.
/// </summary>
[System.Serializable]
public class SpawnSpawner
{
    [SerializeField]
    public Transform door;
    [SerializeField]
    public List<string> pathnames = new List<string>();
    [SerializeField]
    public float pathTime = 10;
    [SerializeField]
    public float delay = 0;
    [SerializeField]
    public float rate = 2;
    [SerializeField]
    public int cap = 5;
    [SerializeField]
    public int enemiesTotal = 1;
    [SerializeField]
    public List<SpawnEnemy> enemies = new List<SpawnEnemy>();

    // runtime, set by SpawnController while the wave runs
    public int spawned = 0;
    public int alive = 0;
    public int nextEnemy = 0;
    public float nextSpawn = 0;
    public bool done = false;

	/// <summary>
	/// Copies the settings; the entries are cloned (so their cap starts at _cap) and the runtime
	/// counters start at zero.
	/// </summary>
	public SpawnSpawner Clone()
	{
		return new SpawnSpawner() {
            door = this.door,
            pathnames = new List<string>(this.pathnames),
            pathTime = this.pathTime,
            delay = this.delay,
            rate = this.rate,
            cap = this.cap,
            enemiesTotal = this.enemiesTotal,
			enemies = SpawnEnemy.CloneList(this.enemies)
		};
	}

    public static List<SpawnSpawner> CloneList(List<SpawnSpawner> list)
    {
        List<SpawnSpawner> newList = new List<SpawnSpawner>();
        for (int i = 0; i < list.Count; i++)
        {
            newList.Add(list[i].Clone());
        }
        return newList;
    }
}
