/*
 * Wraps an NPC.Type for one spawned object so it can be serialized and copied. CloneList clones
 * each entry in order into a new list for SpawnEnemy.Clone.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpawnEnemyVars
{
    [SerializeField]
    public NPC.Type type;

	public SpawnEnemyVars Clone()
	{
		return new SpawnEnemyVars() {
			type = this.type
		};
	}

    public static List<SpawnEnemyVars> CloneList(List<SpawnEnemyVars> list)
    {
        List<SpawnEnemyVars> newList = new List<SpawnEnemyVars>();
        for (int i = 0; i < list.Count; i++)
        {
            newList.Add(list[i].Clone());
        }
        return newList;
    }
}
