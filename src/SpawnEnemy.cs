/*
 * Holds the serializable settings for one enemy spawn entry: options for single spawns, group
 * spawns, seeking and enraged tuning, plus lists of transforms, per-object type settings and
 * message strings. cap is a working value and _cap the stored value it goes back to through reset.
 * Clone builds a new instance and starts its cap from _cap rather than the current cap, so every
 * copy comes out already reset. The lists are copied into new lists, with objectVars entries
 * cloned one by one and Transform references shared between source and copy.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpawnEnemy
{
    //singles only
    [SerializeField]
    public bool isRandom = false;
    [SerializeField]
    public bool waitAtDoor = false;
    [SerializeField]
    public float waitAtDoorTime = 0;

    //groups only
    [SerializeField]
    public bool isGroup = false;
    /// <summary>
    /// Working value, changed at run time and restored from _cap by reset and by Clone; both
    /// default to 1.
    /// </summary>
    [SerializeField]
    public int cap = 1;
    [SerializeField]
    public int _cap = 1;
    [SerializeField]
    public int chance = 100;
    [SerializeField]
    public int groupAmount = 2;
    [SerializeField]
    public Vector2 groupOffset = Vector2.zero;
    [SerializeField]
    public float groupPathTimeOffset = 1;

    //seeking variables
    [SerializeField]
    public bool canSeek = false;
    [SerializeField]
    public float seekSpeedFactor = 0.5f;
    [SerializeField]
    public float seekSpeedCloseFactor = 0.3f;

    //enraged variables
    [SerializeField]
    public bool canEnrage = false;
    [SerializeField]
    public float enragedMinWaitTime = 15f;
    [SerializeField]
    public float enragedMaxWaitTime = 16f;
    [SerializeField]
    public float enragedPathTimeFactor = 1f;
    [SerializeField]
    public float enragedSeekSpeedFactor = 1.5f;
    [SerializeField]
    public float enragedSeekSpeedCloseFactor = 1.5f;

    [SerializeField]
    public List<Transform> objects = new List<Transform>();

    [SerializeField]
    public List<SpawnEnemyVars> objectVars = new List<SpawnEnemyVars>();

    [SerializeField]
    public List<string> sendMessages = new List<string>();

    [SerializeField]
    public List<string> sendMessagesValues = new List<string>();

    /// <summary>
    /// Restores only cap from _cap and leaves every other field as it is.
    /// </summary>
    public void reset()
    {
        cap = _cap;
    }

	public SpawnEnemy Clone()
	{
		// cap takes this._cap, not this.cap, so changes to the working value on this instance are
		// not carried into the copy.
		return new SpawnEnemy() {
            cap = this._cap,
            _cap = this._cap,
            chance = this.chance,
            isRandom = this.isRandom,
            waitAtDoor = this.waitAtDoor,
            waitAtDoorTime = this.waitAtDoorTime,
            isGroup = this.isGroup,
            groupAmount = this.groupAmount,
            groupOffset = this.groupOffset,
            groupPathTimeOffset = this.groupPathTimeOffset,
            canSeek = this.canSeek,
            seekSpeedFactor = this.seekSpeedFactor,
            seekSpeedCloseFactor = this.seekSpeedCloseFactor,
            canEnrage = this.canEnrage,
            enragedMinWaitTime = this.enragedMinWaitTime,
            enragedMaxWaitTime = this.enragedMaxWaitTime,
            enragedPathTimeFactor = this.enragedPathTimeFactor,
            enragedSeekSpeedCloseFactor = this.enragedSeekSpeedCloseFactor,
            enragedSeekSpeedFactor = this.enragedSeekSpeedFactor,
			objects = new List<Transform>(this.objects),
			objectVars = SpawnEnemyVars.CloneList(this.objectVars),
			sendMessages = new List<string>(this.sendMessages),
			sendMessagesValues = new List<string>(this.sendMessagesValues)
		};
	}

    /// <summary>
    /// Clones each entry in order into a new list, so an empty list gives an empty list. A null
    /// list, or a null entry, throws NullReferenceException.
    /// </summary>
    public static List<SpawnEnemy> CloneList(List<SpawnEnemy> list)
    {
        List<SpawnEnemy> newList = new List<SpawnEnemy>();
        for (int i = 0; i < list.Count; i++)
        {
            newList.Add(list[i].Clone());
        }
        return newList;
    }
}
