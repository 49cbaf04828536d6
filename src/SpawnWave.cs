/*
 * Holds a wave's name, weight, type, rank, category and flags, its sub-waves and spawners, and
 * working values restored by reset: length from _length, max from _max, and the spawner enemy
 * counters. Clone copies only some of these fields. Any field it leaves out takes its default in
 * the copy.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpawnWave
{
    [SerializeField]
    public string name = string.Empty;
    public float length = 10;
    [SerializeField]
    public int weight = 99;
    [SerializeField]
    public int type = 0;
    [SerializeField]
    public int max = 99;
    public int _max = 99;
    [SerializeField]
    public int rank = 0;
    public int rankchosen = 0;
    [SerializeField]
    public bool main = false;
    [SerializeField]
    public float _length = 0;
    [SerializeField]
    public List<SpawnSubWave> subwaves = new List<SpawnSubWave>();
    [SerializeField]
    public List<SpawnSpawner> spawners = new List<SpawnSpawner>();
    public bool stranglers = false;
    [SerializeField]
    public int category=0;

    public int spawnerEnemiesTotal = 0;
    public int spawnerEnemiesKilled = 0;

    /// <summary>
    /// Zeroes both counters, then sums enemiesTotal over the spawners of every sub-wave. For
    /// example, sub-waves with spawners of 3 and 5, and of 2, give 10. Spawners in the wave's own
    /// spawners list are not counted.
    /// </summary>
    public void reset()
    {
        length = _length;

        //set the wave max
        max = _max;

        //sets spawner killed/spawned checks
        spawnerEnemiesTotal = 0;
        spawnerEnemiesKilled = 0;
        for(var i=0; i<subwaves.Count; i++)
        {
            for (var o = 0; o < subwaves[i].spawners.Count; o++)
            {
                spawnerEnemiesTotal += subwaves[i].spawners[o].enemiesTotal;
            }
        }
    }

	/// <summary>
	/// length comes from _length, but max comes from the current max, not _max. rank, rankchosen,
	/// stranglers and both counters are not copied, so they take their defaults.
	/// </summary>
	public SpawnWave Clone()
	{
		return new SpawnWave() {
			type = this.type,
            name = this.name,
            main = this.main,
            length = this._length,
            _length = this._length,
            category = this.category,
            weight = this.weight,
            max = this.max,
            _max = this._max,
			subwaves = SpawnSubWave.CloneList(this.subwaves),
			spawners = SpawnSpawner.CloneList(this.spawners)
		};
	}
    
}
