/*
 * Groups a list of spawners with a chance value. Clone copies chance and deep-copies the spawners
 * through SpawnSpawner.CloneList. CloneList clones each sub-wave in order into a new list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpawnSubWave
{
    [SerializeField]
    public List<SpawnSpawner> spawners = new List<SpawnSpawner>();

    [SerializeField]
    public int chance = 100;
    public SpawnSubWave() { }

	public SpawnSubWave Clone()
	{
		return new SpawnSubWave() {
			chance = this.chance,
			spawners = SpawnSpawner.CloneList(this.spawners)
		};
	}

    public static List<SpawnSubWave> CloneList(List<SpawnSubWave> list)
    {
        List<SpawnSubWave> newList = new List<SpawnSubWave>();
        for (int i = 0; i < list.Count; i++)
        {
            newList.Add(list[i].Clone());
        }
        return newList;
    }
}
