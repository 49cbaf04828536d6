/*
 * Holds the serializable settings for one level: its length and timing, delays, rates and caps for
 * three kinds of recurring spawns, the player type, a block of boss-level timings, and the list of
 * waves. Clone copies every scalar field as it is and deep-copies waves through CloneList.
 * CloneList calls SpawnWave.Clone on each wave, so the waves in the copy are separate objects.
 * Editing them leaves the source level unchanged. Because SpawnWave.Clone sets length from _length
 * and leaves its kill and spawn counters at zero, the waves in a cloned level start fresh rather
 * than mid-run.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpawnLevel {

    [SerializeField]
    public int level = 0;
    [SerializeField]
    public bool timed = false;
    [SerializeField]
    public float length = 60;
    /// <summary>
    /// Each of the three spawn kinds below has an initial delay, a rate and a cap. Clone copies all
    /// nine values unchanged.
    /// </summary>
    [SerializeField]
    public float purplePortalInitialDelay = 6;
    [SerializeField]
    public float purplePortalRate = 7;
    [SerializeField]
    public int purplePortalCap = 4;
    [SerializeField]
    public float hotDogGuyInitialDelay = 15;
    [SerializeField]
    public float hotDogGuyRate = 20;
    [SerializeField]
    public int hotDogGuyCap = 1;
    [SerializeField]
    public float pickupInitialDelay = 9;
    [SerializeField]
    public float pickupRate = 8;
    [SerializeField]
    public int pickupCap = 5;
    [SerializeField]
    public Player.Type playerType;

    // boss level
    [SerializeField]
    public bool bossLevel = false;
    [SerializeField]
    public float bossStartDelay = 10;
    [SerializeField]
    public float bossForm1Duration = 5;
    /// <summary>
    /// Min and Max values come in pairs, and this class does not enforce any order between them.
    /// Several defaults set both to the same value, for example 8 and 8 for the form 2 duration,
    /// which leaves no spread between them.
    /// </summary>
    [SerializeField]
    public float bossForm2MinDuration = 8;
    [SerializeField]
    public float bossForm2MaxDuration = 8;
    [SerializeField]
    public float bossForm2MinSwitchRate = 6;
    [SerializeField]
    public float bossForm2MaxSwitchRate = 10;
    [SerializeField]
    public float bossForm3MinDuration = 15;
    [SerializeField]
    public float bossForm3MaxDuration = 15;
    [SerializeField]
    public float bossMinAttackRate = 8;
    [SerializeField]
    public float bossMaxAttackRate = 12;
    [SerializeField]
    public float bossPlatformInitialDelay = 10;
    [SerializeField]
    public float bossPlatformMinDelay = 8;
    [SerializeField]
    public float bossPlatformMaxDelay = 8;
    /// <summary>
    /// The walking-boss values follow the same Min and Max pattern. bossWalkingHealth is the only
    /// integer among them.
    /// </summary>
    [SerializeField]
    public bool bossWalkingEnabled = false;
    [SerializeField]
    public bool bossWalkingRespawn = false;
    [SerializeField]
    public int bossWalkingHealth = 1000;
    [SerializeField]
    public float bossWalkingInitialDelay = 20;
    [SerializeField]
    public float bossWalkingTeleportMinDelay = 8;
    [SerializeField]
    public float bossWalkingTeleportMaxDelay = 8;
    [SerializeField]
    public float bossWalkingAttackRateMinDelay = 3;
    [SerializeField]
    public float bossWalkingAttackRateMaxDelay = 3;

    [SerializeField]
    public List<SpawnWave> waves = new List<SpawnWave>();

	/// <summary>
	/// Copies each field one by one, so a new field added to this class must also be added here, or
	/// a clone will hold its default instead.
	/// </summary>
	public SpawnLevel Clone()
	{
		return new SpawnLevel() {
            level = this.level,
            timed = this.timed,
            length = this.length,
            purplePortalInitialDelay = this.purplePortalInitialDelay,
            purplePortalRate = this.purplePortalRate,
            purplePortalCap = this.purplePortalCap,
            hotDogGuyInitialDelay = this.hotDogGuyInitialDelay,
            hotDogGuyRate = this.hotDogGuyRate,
            hotDogGuyCap = this.hotDogGuyCap,
            pickupInitialDelay = this.pickupInitialDelay,
            pickupRate = this.pickupRate,
            pickupCap = this.pickupCap,
            playerType = this.playerType,
    
            bossLevel = this.bossLevel,
            bossStartDelay = this.bossStartDelay,
            bossForm1Duration = this.bossForm1Duration,
            bossForm2MinDuration = this.bossForm2MinDuration,
            bossForm2MaxDuration = this.bossForm2MaxDuration,
            bossForm2MinSwitchRate = this.bossForm2MinSwitchRate,
            bossForm2MaxSwitchRate = this.bossForm2MaxSwitchRate,
            bossForm3MinDuration = this.bossForm3MinDuration,
            bossForm3MaxDuration = this.bossForm3MaxDuration,
            bossMinAttackRate = this.bossMinAttackRate,
            bossMaxAttackRate = this.bossMaxAttackRate,
            bossPlatformInitialDelay = this.bossPlatformInitialDelay,
            bossPlatformMinDelay = this.bossPlatformMinDelay,
            bossPlatformMaxDelay = this.bossPlatformMaxDelay,
            bossWalkingEnabled = this.bossWalkingEnabled,
            bossWalkingRespawn = this.bossWalkingRespawn,
            bossWalkingHealth = this.bossWalkingHealth,
            bossWalkingInitialDelay = this.bossWalkingInitialDelay,
            bossWalkingTeleportMinDelay = this.bossWalkingTeleportMinDelay,
            bossWalkingTeleportMaxDelay = this.bossWalkingTeleportMaxDelay,
            bossWalkingAttackRateMinDelay = this.bossWalkingAttackRateMinDelay,
            bossWalkingAttackRateMaxDelay = this.bossWalkingAttackRateMaxDelay,
    
            waves = CloneList(this.waves)
		};
	}

    /// <summary>
    /// Builds a new list holding SpawnWave.Clone of each wave in order. An empty list gives an
    /// empty list, and a null list or a null entry throws NullReferenceException.
    /// </summary>
    public static List<SpawnWave> CloneList(List<SpawnWave> list)
    {
        List<SpawnWave> newList = new List<SpawnWave>();
        for (int i = 0; i < list.Count; i++)
        {
            newList.Add(list[i].Clone());
        }
        return newList;
    }
}
