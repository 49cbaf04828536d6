/*
 * Runs the timed spawning for one stage: pickups, the hot dog guy NPC, coins, one-shot effect
 * prefabs and, in chapter 5, the Jebediah boss cycle and its platform attacks. Start caches the
 * spawn points and sets a dirty flag, so the first unpaused Update loads the current level's
 * delays, rates and caps through StartNewLevel. After that, Update counts down the pickup and hot
 * dog guy timers and spawns when a timer, its cap and its initial delay allow it. Other objects
 * call the public static members (manager, RemoveHotDogGuy) and the boss callbacks
 * (FinishHideBossForm1, FinishBoss) to feed state back. Random picks go through BiasedRandom with
 * two weights that sum to 100.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickupManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start to the live instance; RemoveHotDogGuy reaches instance state through it.
	/// </summary>
	static public PickupManager manager = null;

	public GameObject prefabDeathSandwich;
	public GameObject prefabCoin;
	public GameObject prefabWaterSplash;
	public GameObject prefabHotDogGuy;
	public GameObject prefabDoubleJumpParticles;
	public GameObject prefabPicklesExplosion;
	public GameObject prefabCriticalHit;
	public GameObject prefabPowerUpPickle;
	public GameObject prefabPowerUpSpeed;
	public GameObject prefabPowerUpStrength;
	public GameObject prefabPowerUpKeyboard;

	public GameObject prefabJebediah;
	public GameObject prefabDeathAttackFire;

	public GameObject spawnLocations;
	public GameObject hotDogGuyLocations;
	public Transform hotDogGuyTutorialLocation;
	public GameObject hotDogGuyTutorialArrow;

	/// <summary>
	/// Death sandwich spawns happen only while this is zero or less; SpawnDeathSandwich raises it
	/// and nothing in this class lowers it.
	/// </summary>
	[HideInInspector]
	public int pickupDeathSandwichCount;
	public List<AudioClip> bossEntranceClips = new List<AudioClip> ();
	public List<AudioClip> bossExitClips = new List<AudioClip> ();
	public List<AudioClip> bossAttackClips = new List<AudioClip> ();

	[HideInInspector]
	public int npcHotDogGuyCount;
	/// <summary>
	/// Counts timer-driven pickup attempts against capPickup, including attempts whose chance roll
	/// fails.
	/// </summary>
	[HideInInspector] public int pickupCount;
	/// <summary>
	/// Coins spawned so far, checked against maxCoinsOnScreen in SpawnCoins.
	/// </summary>
	[HideInInspector] public int coinsCount;

	private float attackPlatformCountdown = 0f;
	/// <summary>
	/// Seconds accumulated by unpaused Updates; StartNewLevel does not reset it, and it gates the
	/// initial delays and the boss platform delay.
	/// </summary>
	private float totalTime = 0f;
	private float initialDelayPickup = 0;
	private float initialDelayHotDogGuy = 0;
	
	/// <summary>
	/// Placeholder values until StartNewLevel overwrites them with the level's rates.
	/// </summary>
	private float delayPickup = 15;
	private float delayHotDogGuy = 15;
	private int capPickup = 0;
	private int capHotDogGuy = 0;
	/// <summary>
	/// Static, so it is shared by every instance; while true the hot dog guy timer is frozen and no
	/// new one spawns.
	/// </summary>
	static private bool showingHotDogGuy = false;

	public float pickupDeathSandwichDelay = 15f;
	public int pickupDeathSandwichChance = 100;
	public int pickupCoinChance = 50;
	public int npcHotDogGuyChance = 100;

	private List<Transform> locationTransforms = new List<Transform>();
	private List<Transform> hotDogGuyLocationTransforms = new List<Transform>();
	public List<Transform> attackPlatforms = new List<Transform>();

	/// <summary>
	/// Set in Start so StartNewLevel runs on the first Update, after the spawn lists are filled.
	/// </summary>
	private bool dirty = false;
	/// <summary>
	/// Lets the chapter 5 platform stop run only once after the game is over or won.
	/// </summary>
	private bool adjustedForGameOver = false;
	private int maxCoinsOnScreen = 15;

	public GameObject bossBigHead = null;
	private enum BossForm
	{
		None,
		Form1,
		Form2,
		Form3,
		Form4
	}
	/// <summary>
	/// ShowBossForm1 runs only while the current form is Form1 and differs from this one, so the
	/// big head intro plays once per cycle.
	/// </summary>
	private BossForm previousBossForm = BossForm.None;
	private BossForm currentBossForm = BossForm.Form1;
	private bool bossShowForm3Dirty = false;
	public bool bossSpawned = false;
	public GameObject bossObject;
	public int bossHealth = 1000;
	/// <summary>
	/// Time.time of the last level start or boss respawn; the 3 second intro delay and
	/// bossWalkingInitialDelay are measured from it.
	/// </summary>
	private float lastBossTime = 0.0f;

	void Start()
	{
		manager = this;
		
		// Iterating a Transform yields its direct children, so each child of spawnLocations
		// becomes one spawn point.
		foreach (Transform loc in spawnLocations.transform)
		{
			locationTransforms.Add(loc);
		}

		foreach (Transform loc in hotDogGuyLocations.transform)
		{
			hotDogGuyLocationTransforms.Add(loc);
		}
		
		npcHotDogGuyCount = 0;
		showingHotDogGuy = false;
		
		Game.game.prefabPowerUpPickle = prefabPowerUpPickle;
		Game.game.prefabPowerUpSpeed = prefabPowerUpSpeed;
		Game.game.prefabPowerUpStrength = prefabPowerUpStrength;
		
		dirty = true;
	}
	
	void Awake()
	{
	}

	public void StartNewLevel()
	{
		// Reads everything from the current level's spawn settings; pickupCount, npcHotDogGuyCount
		// and totalTime are left as they are.
		initialDelayHotDogGuy = Game.game.spawnController.levels[SpawnController.currentLevel].hotDogGuyInitialDelay;
		initialDelayPickup = Game.game.spawnController.levels[SpawnController.currentLevel].pickupInitialDelay;
		
		delayHotDogGuy = Game.game.spawnController.levels[SpawnController.currentLevel].hotDogGuyRate;
		delayPickup = Game.game.spawnController.levels[SpawnController.currentLevel].pickupRate;
		capHotDogGuy = Game.game.spawnController.levels[SpawnController.currentLevel].hotDogGuyCap;
		capPickup = Game.game.spawnController.levels[SpawnController.currentLevel].pickupCap;

		// Float Random.Range, so the first platform attack comes at any time between the min and
		// max rates; later attacks use the bossPlatform delays set in Update.
		attackPlatformCountdown = Random.Range(Game.game.spawnController.levels[SpawnController.currentLevel].bossMinAttackRate, Game.game.spawnController.levels[SpawnController.currentLevel].bossMaxAttackRate);
		bossSpawned = false;
		bossHealth = Game.game.spawnController.levels[SpawnController.currentLevel].bossWalkingHealth;
		lastBossTime = Time.time;
	}

	public void SpawnDeathAttackFire(Vector3 position, bool upgradedAttack, bool directionLeft)
	{
		if (prefabDeathAttackFire != null)
		{
			GameObject pickup = (GameObject)GameObject.Instantiate(prefabDeathAttackFire, position, prefabDeathAttackFire.transform.rotation);
			// Facing right is a 180 degree yaw that keeps the prefab's x and z angles; facing left
			// keeps the prefab rotation.
			if (!directionLeft)
			{
				Quaternion quat = Quaternion.identity;
				quat.eulerAngles = new Vector3(pickup.transform.rotation.eulerAngles.x, 180f, pickup.transform.rotation.eulerAngles.z);
				pickup.transform.rotation = quat;
			}

			pickup.SetActive(true);

			if (upgradedAttack)
			{
				pickup.GetComponent<Projectile>().upgradeObject.SetActive(true);
			}

			AudioClip clip = (AudioClip) Resources.Load("Audio/Death/sfx_death_attack_impact");
			Game.game.PlayOneShotClip(clip);
		}
	}

	public void SpawnCriticalHitParticle(Vector3 position)
	{
		if (prefabCriticalHit != null)
		{
			GameObject pickup = (GameObject)GameObject.Instantiate(prefabCriticalHit, position, prefabCriticalHit.transform.rotation);
			pickup.SetActive(true);

			// Outside English, each child with a tk2dTextMesh is hidden, so only the non-text
			// parts of the effect show.
			if (Language.CurrentLanguage() != LanguageCode.EN)
			{
				foreach (Transform child in pickup.transform)
				{
					if (child.gameObject.GetComponent<tk2dTextMesh>() != null)
					{
						child.gameObject.SetActive(false);
					}
				}
			}

			AudioClip clip = (AudioClip) Resources.Load("Audio/sfx_character_criticalhit");
			Game.game.PlayOneShotClip(clip);
		}
	}

	public void SpawnPickleShieldExplosion(Vector3 position)
	{
		if (prefabPicklesExplosion != null)
		{
			GameObject pickup = (GameObject)GameObject.Instantiate(prefabPicklesExplosion, position, prefabPicklesExplosion.transform.rotation);
			pickup.SetActive(true);
		}
	}

	public void SpawnDoubleJumpParticles(Vector3 position)
	{
		if (prefabDoubleJumpParticles != null)
		{
			GameObject pickup = (GameObject)GameObject.Instantiate(prefabDoubleJumpParticles, position, prefabDoubleJumpParticles.transform.rotation);
			pickup.SetActive(true);

			AudioClip clip = (AudioClip) Resources.Load("Audio/sfx_powerup_extrajump_jumpused");
			Game.game.PlayOneShotClip(clip);
		}
	}

	public void SpawnWaterSplash(Vector3 position)
	{
		if (prefabWaterSplash != null)
		{
			GameObject pickup = (GameObject)GameObject.Instantiate(prefabWaterSplash, position, prefabWaterSplash.transform.rotation);
			pickup.SetActive(true);
			
			AudioClip clip = (AudioClip) Resources.Load("Audio/sfx_stage_docks_splash");
			Game.game.PlayOneShotClip(clip);
			
			// Only the first child with a sprite animator is played; the break skips any later
			// ones.
			foreach (Transform child in pickup.transform)
			{
				if (child.gameObject.GetComponent<tk2dSpriteAnimator>() != null)
				{
					child.gameObject.GetComponent<tk2dSpriteAnimator>().Play();
					break;
				}
			}
		}
	}

	private void SpawnDeathSandwich()
	{
		// The weights always sum to 100, so a chance of 30 gives index 1 on rolls 70..99, which is
		// 30 of 100 rolls.
		int[] chances = new int[2];
		chances[0] = 100 - pickupDeathSandwichChance;
		chances[1] = pickupDeathSandwichChance;

		if (pickupDeathSandwichCount <= 0 && BiasedRandom(chances) == 1)
		{				
			// Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can
			// come up.
			int randLoc = Random.Range(0, locationTransforms.Count);
			Transform loc = locationTransforms[randLoc];
			
			GameObject pickup = (GameObject)GameObject.Instantiate(prefabDeathSandwich, loc.position, prefabDeathSandwich.transform.rotation);
			pickup.SetActive(true);
			
			pickupDeathSandwichCount++;
		}
	}

	private void SpawnHotDogGuy()
	{
		int[] chances = new int[2];
		chances[0] = 100 - npcHotDogGuyChance;
		chances[1] = npcHotDogGuyChance;
		// With the default chance of 100 the weights are {0, 100}, so a hot dog guy always spawns.
		int selected = BiasedRandom(chances);

		if (selected == 1)
		{
			int randLoc = Random.Range(0, hotDogGuyLocationTransforms.Count);
			Transform loc = hotDogGuyLocationTransforms[randLoc];
			
			//If tutorial is active, spawn Hot Dog Guy at a predetermined point.
			if( Tutorial.TutorialOn() )
			{
				if( ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 6 )
				{
					if( hotDogGuyTutorialLocation != null )
					{
						loc = hotDogGuyTutorialLocation;
						hotDogGuyTutorialArrow.SetActive(true);
					}
				}
			}
			
			GameObject pickup = (GameObject)GameObject.Instantiate(prefabHotDogGuy, loc.position, prefabHotDogGuy.transform.rotation);
			pickup.SetActive(true);

			AudioClip clip = (AudioClip) Resources.Load("Audio/sfx_hotdogguy_appearinstage");
			Game.game.PlayOneShotClip(clip);
		}
		else
		{
			// No hot dog guy came, so none is showing and the timer runs again.
			showingHotDogGuy = false;
		}
	}

	public void SpawnCoins(Vector3 position)
	{
		// Pops adds luck bonuses for upgrade level 1 or more and for costume 3; weight 0 becomes
		// 100 minus the raised chance.
		int pickupChance = pickupCoinChance;
		if (Game.game != null && Game.game.playersInGame != null && Game.game.playersInGame.Count > 0)
		{
			Player player = Game.game.playersInGame[0].gameObject.GetComponent<Player>();
			if (player.type == Player.Type.Pops)
			{
				if (player.upgradeLevel >= 1)
				{
					pickupChance += player.pops_luck_upgrade_1;
				}

				if (player.costumeEquipped == 3)
				{
					pickupChance += player.pops_luck_upgrade_2;
				}
			}
		}
		int[] chances = new int[2];
		chances[0] = 100 - pickupChance;
		chances[1] = pickupChance;
		int selected = BiasedRandom(chances);

		if (selected == 1)
		{
			// The prefab is activated so the clones start active, then deactivated again after the
			// loop.
			prefabCoin.SetActive(true);

			// Integer range, so 2, 3 or 4 coins are attempted.
			int count = Random.Range(2, 5);
			for (int i = 0; i < count; i++)
			{
				// A coin is added while the count is at most maxCoinsOnScreen, so with 15 the
				// count can reach 16 at most.
				if (coinsCount <= maxCoinsOnScreen)
				{
					coinsCount++;

					GameObject pickup = (GameObject)GameObject.Instantiate(prefabCoin, position, prefabCoin.transform.rotation);

					// Even indexes push left and odd ones right; each coin gets 5..12 sideways
					// force, 120..139 upward force and spin against its push.
					int sign = (i % 2 == 0) ? -1 : 1;
					pickup.transform.rigidbody.AddForce(new Vector3(Random.Range(5, 13) * sign, Random.Range(120, 140), 0));
					pickup.transform.rigidbody.AddTorque(new Vector3(0, 0, -100 * sign));
				}
			}

			prefabCoin.SetActive(false);
		}
	}

	public void SpawnPowerUpPickle(Transform trans)
	{
	}

	public void SpawnPowerUpSpeed(Transform trans)
	{
	}
	
	public void SpawnPowerUpStrength(Transform trans)
	{
	}
	
	void Update()
	{
		if (Game.game != null)
		{
			if (Game.isPaused())
				return;
			
			// On game over or win in chapter 5, platform animations stop once; in every chapter
			// the rest of Update is skipped.
			if (Game.gameOver)
			{
				if (!adjustedForGameOver && ScoreSystem.CurrentChapter == 5)
				{
					adjustedForGameOver = true;
					StopAllPlatforms();
				}
				return;
			}
			
			if (Game.gameWon)
			{
				if (!adjustedForGameOver && ScoreSystem.CurrentChapter == 5)
				{
					adjustedForGameOver = true;
					StopAllPlatforms();
				}
				return;
			}
		}

		if (dirty)
		{
			dirty = false;
			StartNewLevel();
		}
		
		delayPickup -= Time.deltaTime;

		// The hot dog guy timer pauses while one is showing and restarts from the rate when
		// RemoveHotDogGuy resets it.
		if (!showingHotDogGuy)
		{
			delayHotDogGuy -= Time.deltaTime;
		}
	
		totalTime += Time.deltaTime;
		
		// All three must hold: under the cap, timer expired and initial delay passed. For example,
		// with a rate of 15 and an initial delay of 30, the first attempt waits for totalTime 30.
		if (pickupCount < capPickup && delayPickup <= 0 && totalTime >= initialDelayPickup)
		{
			pickupCount++;
			delayPickup = Game.game.spawnController.levels[SpawnController.currentLevel].pickupRate;
			SpawnDeathSandwich();
		}

		if (npcHotDogGuyCount < capHotDogGuy && delayHotDogGuy <= 0 && totalTime >= initialDelayHotDogGuy && !showingHotDogGuy)
		{
			npcHotDogGuyCount++;
			showingHotDogGuy = true;
			delayHotDogGuy = Game.game.spawnController.levels[SpawnController.currentLevel].hotDogGuyRate;
			SpawnHotDogGuy();
		}

		if (ScoreSystem.CurrentChapter == 5)
		{
			//Check platform countdown, then choose a random platform to attack.
			if (totalTime >= Game.game.spawnController.levels[SpawnController.currentLevel].bossPlatformInitialDelay)
			{
				attackPlatformCountdown -= Time.deltaTime;
				if (attackPlatformCountdown <= 0)
				{
					RandomAttackPlatform();
					attackPlatformCountdown = Random.Range(Game.game.spawnController.levels[SpawnController.currentLevel].bossPlatformMinDelay, Game.game.spawnController.levels[SpawnController.currentLevel].bossPlatformMaxDelay);
				}
			}

			//Make sure that we've given enough time after the boss is dead to bring up BIG HEAD form.
			if (currentBossForm == BossForm.Form1 && Time.time - lastBossTime > 3.0f && currentBossForm != previousBossForm)
			{
				ShowBossForm1();
				previousBossForm = currentBossForm;
			}
			
			//Check countdown delay for BIG HEAD to leave, then spawn boss.
			if (Game.game.spawnController.levels[SpawnController.currentLevel].bossWalkingEnabled && Time.time - lastBossTime >= Game.game.spawnController.levels[SpawnController.currentLevel].bossWalkingInitialDelay && currentBossForm == BossForm.Form1)
			{
				bossShowForm3Dirty = true;
				HideBossForm1();
			}
		}
	}

	/// <summary>
	/// Hides the big head and either moves on to the walking boss, when HideBossForm1 was started
	/// from the walking delay, or ends the cycle with no form.
	/// </summary>
	public void FinishHideBossForm1()
	{
		bossBigHead.SetActive(false);
		
		if (bossShowForm3Dirty)
		{
			bossShowForm3Dirty = false;
			ShowBossForm3();
		}
		else
		{
			currentBossForm = BossForm.None;
		}
	}

	private void HideBossForm1()
	{
		bossBigHead.GetComponent<Animation>().Play("Stage5_JBigHead_laugh");

		AudioClip clip = (AudioClip) Resources.Load("Audio/sfx_jebediah_bighead_laugh1");		
		Game.game.PlayOneShotClip(clip);

		currentBossForm = BossForm.None;
	}

	private void HideBossForm2()
	{
		currentBossForm = BossForm.Form1;
		bossShowForm3Dirty = true;
	}

	/// <summary>
	/// With respawn enabled, resetting the form to Form1 and previous to None restarts the cycle:
	/// intro after 3 seconds, then the walking boss after its delay.
	/// </summary>
	public void FinishBoss()
	{
		if (bossSpawned)
		{
			bossSpawned = false;

			//If we can respawn the boss when it has been defeated, get the stats and time ready to go.
			if (Game.game.spawnController.levels[SpawnController.currentLevel].bossWalkingRespawn)
			{
				bossHealth = Game.game.spawnController.levels[SpawnController.currentLevel].bossWalkingHealth;
				lastBossTime = Time.time;
				currentBossForm = BossForm.Form1;
				previousBossForm = BossForm.None;
			}
		}
	}

	public void FinishedJebediahIntro()
	{
		bossBigHead.GetComponent<Animation>().Stop();
		bossBigHead.GetComponent<Animation>().Rewind();
		// Changes the head's default clip from intro to idle and starts it from the beginning.
		bossBigHead.GetComponent<Animation>().clip = bossBigHead.GetComponent<Animation>().GetClip("Stage5_JBigHead_idle");
		bossBigHead.GetComponent<Animation>().Rewind();
		bossBigHead.GetComponent<Animation>().Play();
	}

	private void ShowBossForm1()
	{
		bossBigHead.SetActive(true);
		bossBigHead.GetComponent<Animation>().Stop();
		bossBigHead.GetComponent<Animation>().Rewind();
		bossBigHead.GetComponent<Animation>().clip = bossBigHead.GetComponent<Animation>().GetClip("Stage5_JBigHead_intro");
		bossBigHead.GetComponent<Animation>().Rewind();
		bossBigHead.GetComponent<Animation>().Play("Stage5_JBigHead_intro");
	}

	public void PlayRandomPlatformAttackSound()
	{
		string[] clipNames = new string[4];
		clipNames [0] = "sfx_jebediah_platform_attack1";
		clipNames [1] = "sfx_jebediah_platform_attack2";
		clipNames [2] = "sfx_jebediah_platform_attack3";
		clipNames [3] = "sfx_jebediah_platform_attack4";
		
		string clipName = clipNames [Random.Range(0, clipNames.Length)];
		AudioClip clip = (AudioClip) Resources.Load("Audio/" + clipName);
		Game.game.PlayOneShotClip(clip);
	}

	private void ShowBossForm2()
	{
		AudioClip clip = (AudioClip) Resources.Load("Audio/sfx_jebediah_platform_warning");
		Game.game.PlayOneShotClip(clip);
	}

	private void ShowBossForm3()
	{
		SpawnJebediah();
	}

	public void SpawnJebediah(Vector3 position)
	{
		if (prefabJebediah != null)
		{
			// prototype is cleared on the prefab only for the Instantiate call, so the clone gets
			// false while the prefab keeps true afterwards.
			prefabJebediah.GetComponent<NPC>().prototype = false;

			GameObject pickup = (GameObject)GameObject.Instantiate(prefabJebediah, position, prefabJebediah.transform.rotation);

			prefabJebediah.GetComponent<NPC>().prototype = true;
			prefabJebediah.GetComponent<NPC>().prefabNPCAnimation.SetActive(false);

			pickup.SetActive(true);

			bossSpawned = true;
			bossObject = pickup;
		}
	}

	private void SpawnJebediah()
	{
		// Guards against a second boss; bossSpawned is set here before the position overload sets
		// it again.
		if (!bossSpawned)
		{
			bossSpawned = true;
			
			int randLoc = Random.Range(0, locationTransforms.Count);
			Transform loc = locationTransforms[randLoc];
			
			SpawnJebediah(loc.position);
		}
	}

	private void StopAllPlatforms()
	{
		int count = attackPlatforms.Count;
		if (count > 0)
		{
			foreach (Transform t in attackPlatforms)
			{
				t.gameObject.GetComponent<Animation>().Stop();
			}
		}
	}

	private void RandomAttackPlatform()
	{
		int count = attackPlatforms.Count;
		if (count > 0)
		{
			//Turn off all attack platforms.
			foreach (Transform t in attackPlatforms)
			{
				t.gameObject.SetActive(false);
			}

			//Turn on a random attack platform.
			int randLoc = Random.Range(0, count);
			Transform temp = attackPlatforms[randLoc];
			GameObject platform = temp.gameObject;
			platform.GetComponent<Animation>().Rewind();
			platform.SetActive(true);

			AudioClip clip = (AudioClip) Resources.Load("Audio/sfx_jebediah_platform_warning");
			Game.game.PlayOneShotClip(clip);
		}
	}
	
	/// <summary>
	/// Called when the hot dog guy goes away: it restarts his timer at the full rate, hides the
	/// tutorial arrow on chapter 1 level 6 and unfreezes the timer.
	/// </summary>
	public static void RemoveHotDogGuy()
	{
		if (manager)
		{
			manager.delayHotDogGuy = Game.game.spawnController.levels[SpawnController.currentLevel].hotDogGuyRate;
		}
		
		//Turn off tutorial arrow for Hot Dog Guy.
		if( ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 6 )
		{
			if( manager.hotDogGuyTutorialLocation != null )
			{
				manager.hotDogGuyTutorialArrow.SetActive(false);
			}
		}
		
		showingHotDogGuy = false;
	}
	
	public static int Sum(params int[] values)
	{
		if (values.Length == 0) 
		{
			return 0;
		}
		
		int sum = 0;
		foreach (int item in values)
		{
			sum += item;
		}
		
		return sum;
	}
	
	/// <summary>
	/// Makes the upper bound inclusive, since integer Random.Range excludes it: RandomRange(0, 99)
	/// calls Random.Range(0, 100) and returns 0..99.
	/// </summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max)
		{
			return min;
		}
		
		return Random.Range(min, max + 1);
	}
	
	/// <summary>
	/// Picks an index with weight chances[i]. The roll lands on 0..sum-1, so with {50, 50} each
	/// index wins 50 of 100 rolls. With {0, 100} index 0 can never win, and with {100, 0} index 1
	/// can never win.
	/// </summary>
	static int BiasedRandom(params int[] chances)
	{
		int sum = Sum(chances);
		int roll = RandomRange(0, sum - 1);
		
		// Each weight is subtracted from the roll in turn. For {30, 70} a roll of 45 is not below
		// 30, becomes 15, and the loop ends, so the last index is returned.
		for (int i = 0; i < chances.Length - 1; i++)
		{
			if (roll < chances[i])
			{
				return i;
			}
			
			roll -= chances[i];
		}
		
		return chances.Length - 1;
	}
}
