/*
 * Runs one enemy in a Unity scene: it moves the enemy along an iTween path or toward the first
 * player, starts attacks by type, takes and deals damage, dies, and can swap itself for an enraged
 * replacement. Start sets up the first path, boss registration and readiness. LateUpdate then runs
 * each frame, reading Animator states, timers and the player's position, while the collision,
 * trigger and Hit methods move damage both ways. The Jebediah type adds a teleport and attack
 * cycle: TeleportToRandomPath starts it, legacy Animation clips play it, and the public Finished*
 * methods and the Done sprite callback advance each phase. Pause comes from Game.OnPause, a static
 * flag lets RemoveNPC clear ordinary NPCs, and objects with hitDelegate set forward hits and
 * collisions to delegateObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NPC : MonoBehaviour 
{
    private bool FlipDirection = false;
    /// <summary>
    /// Every behaviour branch in this class keys off these values. Unity stores enum fields in
    /// scenes and prefabs as integers, so renumbering a member changes what existing objects hold.
    /// HotDogGuy takes the next value, 11.
    /// </summary>
    public enum Type
    {
        GhostIce = 0,
        GhostIceReskin = 1,
        GhostIceReskinEnraged = 2,
        GhostOrange = 3,
        GhostOrangeEnraged = 4,
        GhostOrangeReskin = 5,
        GhostOrangeReskinEnraged = 6,
        GhostLLCool = 7,
        GhostBasketball = 8,
        GhostCharger = 9,
        Jebediah = 10,
        HotDogGuy,
    };
    //used to set movment direction of NPC
    private float lastXPosition = 0.0f;
    /// <summary>
    /// Holds +1 or -1 and is set each time an attack starts. It signs the charger's velocity and
    /// the basketball projectile's offset and speed.
    /// </summary>
    private int attackDirection = 0;

    /// <summary>
    /// While true, Start and LateUpdate do nothing, so the object stays an inert template.
    /// SpawnEnrageType clears it on the replacement it creates.
    /// </summary>
    public bool prototype = false;

    /// <summary>
    /// Seconds for one pass along the chosen iTween path. It is copied to enraged replacements.
    /// </summary>
    public float pathTime = 10.0f;
    public int health = 100;
    public int damage = 1;
    public bool boss = false;
    public bool canSeekPlayer = false;
    /// <summary>
    /// When true, Start assigns no path and LateUpdate steers the NPC toward the player through
    /// SeekLeader.
    /// </summary>
    public bool seekPlayer = false;
    /// <summary>
    /// While true, enrageTime counts down in LateUpdate. At zero, SpawnEnrageType replaces this NPC
    /// with the enrageType prefab.
    /// </summary>
    public bool canEnrage = false;
    public NPC.Type enrageType = NPC.Type.GhostIce;
    public bool isEnraged = false;
    public GameObject lastWayPointTouched = null;
    public string PathName = "PathName";
    /// <summary>
    /// Start and TeleportToRandomPath pick one entry at random. Jebediah needs at least one entry
    /// because TeleportToRandomPath indexes the list without a count check.
    /// </summary>
    public List<string> pathnames = new List<string>();
    public iTween.LoopType pathLoopType = iTween.LoopType.loop;
    public iTween.EaseType pathEaseType = iTween.EaseType.linear;
    /// <summary>
    /// Added to the position once per LateUpdate with no deltaTime scaling, so it is distance per
    /// frame. For example, 3.0 moves a far NPC 3 units toward the target each frame, and
    /// seekSpeedCloseFactor 0.3 moves a close one 0.3 units.
    /// </summary>
    public float seekSpeedFactor = 3.0f;
    public float seekSpeedCloseFactor = 0.3f;
    /// <summary>
    /// Seconds left before the enrage swap. LateUpdate subtracts deltaTime only while canEnrage is
    /// true.
    /// </summary>
    public float enrageTime = 10.0f;
    public float enragedMinWaitTime_ = 10.0f;
    public float enragedMaxWaitTime_ = 10.0f;

    public float enragedPathTimeFactor = 0.6f;
    /// <summary>
    /// SeekLeader uses these two factors instead of the normal ones once isEnraged is true.
    /// SpawnEnrageType copies them to the replacement.
    /// </summary>
    public float enragedSeekSpeedFactor = 0.2f;
    public float enragedSeekSpeedCloseFactor = 0.2f;
    
    public GameObject explosionPrefab = null;
    
    public NPC.Type type = Type.GhostIce;
    public GameObject animatorGameObject = null;
    public Animator animator = null;
    public Renderer renderMesh = null;
    public Transform hitParticle = null;
    public GameObject deathParticle = null;
    public GameObject projectilePrefab = null;
    public GameObject projectileAnimation = null;
	
	// Boss Jebediah 
	public GameObject prefabSpinAnimation;
	public GameObject prefabNPCAnimation;
	public GameObject prefabLightFXAnimation;
	
	/// <summary>
	/// Set when a Jebediah spin starts and cleared by FinishedAttack, FinishedFadeIn or a fade-in
	/// teleport. While set, no second spin can begin.
	/// </summary>
	private bool npcAttacking;
	
    /// <summary>
    /// These five beam objects are switched together. LateUpdate reads
    /// prefabNPCAttackDown.activeSelf as the sign that a beam attack is running and delays the
    /// teleport while it is.
    /// </summary>
    public GameObject prefabNPCAttackObjects;
	public GameObject prefabNPCAttackDown;
	public GameObject prefabNPCAttackRight;
	public GameObject prefabNPCAttackLeft;
	public GameObject prefabNPCAttackUp;
	/// <summary>
	/// Countdown in seconds to the next Jebediah teleport. It starts at 0, so the first LateUpdate
	/// already teleports once and then draws a delay from the level's range.
	/// </summary>
	private float npcNextTeleportTime;
	/// <summary>
	/// LateUpdate checks this before a timed teleport. When it is false, the teleport fades out
	/// first instead of jumping straight to a fade-in.
	/// </summary>
	private bool teleportStarted = false;
	/// <summary>
	/// Set by a fade-out teleport so FinishedFadeOut knows to follow up with the fade-in on the new
	/// path.
	/// </summary>
	private bool teleportDirty = false;
	private bool teleportFadeOutFirst = false;
    
    /// <summary>
    /// Only element 0 of hurtClips is played. Death clips are picked at random. Attack clip 0 plays
    /// when an attack begins and clip 1 when a charge or projectile fires.
    /// </summary>
    public AudioClip[] hurtClips = null;
    public AudioClip[] deathClips = null;
    public AudioClip[] attackClips = null;
    
    /// <summary>
    /// Contact damage to the player needs this to be true. GhostCharger starts with it false and
    /// only MakeReady sets it. HotDogGuy never gets it, because its Start returns before it is
    /// assigned.
    /// </summary>
    private bool isReady = false;
    /// <summary>
    /// Hit ignores further hits while this is set. LateUpdate clears it once 0.006 s have passed
    /// since lastHitTime, which in practice means the next frame, so an NPC takes at most one hit
    /// per frame.
    /// </summary>
    private bool isHurt = false;
    private float lastHitTime = 0.0f;
    /// <summary>
    /// Limits the OnTriggerStay checks to one every 0.1 seconds.
    /// </summary>
    private float lastOnStayCheckTime = 0.0f;
    /// <summary>
    /// Start sets this to Time.time, so the first attack waits a full attackDelay. For Jebediah it
    /// also marks when the current attack began, which attackDuration is measured from.
    /// </summary>
    private float lastAttackTime = 0.0f;
    /// <summary>
    /// SpawnEnrageType writes these three on the replacement so its tween resumes where this one
    /// was.
    /// </summary>
    private float lastPathPercentage = 0.0f;
    private float lastPathRunningTime = 0.0f;
    private float lastPathTime = 0.0f;

    /// <summary>
    /// Makes sure each basketball attack fires only one projectile. It resets whenever a new attack
    /// sets the Attack bool.
    /// </summary>
    private bool launchedProjectile = false;
    /// <summary>
    /// Blocks SeekLeader while an attack is under way. The basketball ghost clears it when it
    /// returns to its run state after launching.
    /// </summary>
    private bool pauseToAttack = false;
    private bool showAttackAnimation = false;
    /// <summary>
    /// Makes ActivateExplosionPrefab run only once. It also keeps HotDogGuy from reopening the shop
    /// after it has gone.
    /// </summary>
    private bool destroyed = false;
    /// <summary>
    /// Makes sure the collider is disabled only once when the game is lost or won.
    /// </summary>
    private bool adjustForGameOver = false;
    
    /// <summary>
    /// Distance on each axis that counts as close in SeekLeader.
    /// </summary>
    private float closeRangeDistance = 60.0f;
    private float lastStunTime = 0.0f;
    private float stunTime = 1.0f;
    private bool stunned = false;

    /// <summary>
    /// Seconds between attack starts. Start replaces the default: other types get Random.Range(3,
    /// 5), which uses integers and so yields 3 or 4, and Jebediah gets a float from the level's
    /// boss attack rate range.
    /// </summary>
    private float attackDelay = 1.0f;
    /// <summary>
    /// Jebediah's Attack bool is cleared once this many seconds have passed since lastAttackTime.
    /// </summary>
    private float attackDuration = 2.4f;
    private float basketballSpeed = 425.0f;
    
    /// <summary>
    /// A delegate object forwards Hit and OnCollisionEnter to delegateObject's NPC and skips Start
    /// and LateUpdate entirely.
    /// </summary>
    public bool hitDelegate = false;
    public GameObject delegateObject = null;

    public static bool RemoveFromGame = false;

    /// <summary>
    /// True from TeleportToRandomPath until FinishedFadeIn. While set, LateUpdate returns before
    /// the attack checks and everything after them.
    /// </summary>
    private bool teleporting = false;
    /// <summary>
    /// When armed, OnDestroy spawns an explosion for Jebediah, so a win or a killing hit ends with
    /// a blast when the object is removed.
    /// </summary>
    private bool explosionOnDestroy = false;
    
    [HideInInspector]
    public int pathChosenIndex = 0;
    
    /// <summary>
    /// Multiplied by the SpawnedEnemy's spawnerEnemyCount to set local z each frame. For example, a
    /// count of 3 gives 3 × 0.66 = 1.98.
    /// </summary>
    public float ZPositionOffset = 0.66f;
    
    void GetAudio()
    {    
    }

    /// <summary>
    /// The subscription here and the removal in OnDisable are paired, so only enabled NPCs receive
    /// pause notifications from the static event.
    /// </summary>
    void OnEnable()
    {
        Game.OnPause += OnPause;
    }

    /// <summary>
    /// Runs only while Game.game exists. The flag is cleared before the spawn, so a second call
    /// cannot add another explosion.
    /// </summary>
    void OnDestroy()
    {
        if (Game.game != null)
        {
            if (type == NPC.Type.Jebediah)
            {
                if (explosionOnDestroy == true)
                {
                    explosionOnDestroy = false;
                    Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
                }                
            }
        }
    }

    void OnDisable()
    {
        Game.OnPause -= OnPause;
    }
    
    private bool paused = false;
    /// <summary>
    /// Pausing sets animator speed to 0, pauses any iTween, and rewinds a non-delegate Jebediah's
    /// legacy Animation states to time 0. Resuming sets speed back to 1 and moves those states to
    /// time 1. The paused flag makes repeated notifications with the same value do nothing.
    /// </summary>
    void OnPause(bool isPaused)
    {
        if (isPaused)
        {            
            if (!paused)
            {
                paused = true;
                
                    
                if (animator != null)
                {
                    animator.speed = 0;
                }
                    
                if (this.GetComponent<iTween>() != null)
                {
                    iTween.Pause(this.gameObject);
                }
                
                if (type == Type.Jebediah && hitDelegate == false)
                {	
                    if(animatorGameObject.GetComponent<Animation>() != null)
                    {
                        foreach (AnimationState state in animatorGameObject.GetComponent<Animation>())
                        {
                            state.normalizedTime = 0.0f;
                        }
                    }
                }
            }
        }
        else
        {
            if (paused)
            {
                if (animator != null)
                {
                    paused = false;
                    
                    if (animator != null)
                    {
                        animator.speed = 1;
                    }
                    
                    if (this.GetComponent<iTween>() != null)
                    {
                        iTween.Resume(this.gameObject);
                    }
                    
                    if (type == Type.Jebediah && hitDelegate == false)
                    {	
                        if(animatorGameObject.GetComponent<Animation>() != null)
                        {
                            foreach (AnimationState state in animatorGameObject.GetComponent<Animation>())
                            {
                                state.normalizedTime = 1.0f;
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// The order of the early returns matters: delegates and prototypes get no setup, HotDogGuy
    /// only spawns its effect, and Jebediah sets up its boss state and leaves. Only the remaining
    /// types reach path assignment, readiness and attack timing.
    /// </summary>
    void Start() 
    {       
        if (hitDelegate == true)
        {
            return;
        }
        
		if(prototype == true)
        {
            return;
        }
        
        lastAttackTime = Time.time;
        
        GetAudio();
        
        // HotDogGuy plays explosionPrefab when it appears and returns here, so it never follows a
        // path, becomes ready or attacks.
        if (type == Type.HotDogGuy)
        {
            if (explosionPrefab)
            {
                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
            }
            return;
        }
        
		// If another boss is already registered, this one reports itself dead through SpawnedEnemy
		// and is destroyed. Otherwise it registers itself as the boss in PickupManager.
		if(type == Type.Jebediah)
		{
			// Only one boss can spawn at a time
			if(PickupManager.manager.bossSpawned == true)
			{
				if(this.GetComponent<SpawnedEnemy>() != null)
				{
					SpawnedEnemy spawnedEnemy = this.GetComponent<SpawnedEnemy>();
					spawnedEnemy.Dead();
					GameObject.Destroy(this.gameObject);
				}
			}else{
				PickupManager.manager.bossSpawned = true;
				PickupManager.manager.bossObject = this.gameObject;
			}

			// The first teleport places the boss on a random path with a fade-in. teleportStarted
			// is set afterwards, so the first timed teleport in LateUpdate also uses a fade-in
			// rather than a fade-out.
			TeleportToRandomPath();
			teleportStarted = true;
			
			prefabSpinAnimation.SetActive(false);
			attackDelay = UnityEngine.Random.Range(Game.game.spawnController.levels[SpawnController.currentLevel].bossMinAttackRate, 
			                                       Game.game.spawnController.levels[SpawnController.currentLevel].bossMaxAttackRate);
			return;
		}
		
        // Enraged replacements skip this step because SpawnEnrageType has already set up their
        // tween.
        if (seekPlayer == false) 
        {
            if (isEnraged == false)
            {
                if (pathnames.Count > 0)
                {
                    pathChosenIndex = UnityEngine.Random.Range(0, pathnames.Count);
                    PathName = pathnames[pathChosenIndex];
                    iTween.MoveTo(this.gameObject, 
                                  iTween.Hash("path", iTweenPath.GetPath(PathName), 
                                  "time", pathTime, 
                                  "looptype", pathLoopType, 
                                  "easetype", pathEaseType));
                }
            }
        }
        
        // GhostCharger stays harmless on contact until MakeReady runs. Every other type can hurt
        // the player as soon as it starts.
        if (type == Type.GhostCharger)
        {
            isReady = false;
        }
        else
        {
            isReady = true;
        }
        
        // The random start frame (0 to 1) and vertical offset (−4 to 4) keep several ice ghosts
        // from showing the same frame at the same height.
        if (type == Type.GhostIce)
        {
            float iceTime = UnityEngine.Random.Range(0.0f, 10.0f) / 10.0f;
            animator.ForceStateNormalizedTime(iceTime);
            Vector3 moveTransform = new Vector3(0.0f, UnityEngine.Random.Range(-4.0f, 4.0f), 0.0f);
            animatorGameObject.transform.position = animatorGameObject.transform.position + moveTransform;
        }
            
        attackDelay = UnityEngine.Random.Range(3, 5);
    }
    
    /// <summary>
    /// Has two modes. In fade-out mode it plays the exit fade and sets teleportDirty, and
    /// FinishedFadeOut later moves it to the new path. Otherwise it puts the boss at the start of
    /// the new path and plays the fade-in, and FinishedFadeIn starts the movement. Both modes hide
    /// the beams, pause the tween and switch the collider off first.
    /// </summary>
    private void TeleportToRandomPath()
    {
        FinishAttack1();

		teleporting = true;
		
		iTween.Pause(this.gameObject);

		prefabLightFXAnimation.SetActive(true);

        // The collider stays off for the whole teleport, so the boss cannot be hit or hurt the
        // player until FinishedFadeIn turns it back on.
        this.GetComponent<CapsuleCollider>().enabled = false;
        
		prefabNPCAnimation.SetActive(true);
		
		prefabSpinAnimation.SetActive(false);
        
        pathChosenIndex = UnityEngine.Random.Range(0, pathnames.Count);
        PathName = pathnames[pathChosenIndex];

		if(teleportFadeOutFirst == true)
		{
			teleportFadeOutFirst = false;
			animator.transform.gameObject.SetActive(true);
			// The animator's transform is scaled to zero so only the legacy fade animation on
			// animatorGameObject is visible during the transition.
			animator.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			animatorGameObject.GetComponent<Animation>().Play("Jebidiah_Fullbody_FadeOut");
			animatorGameObject.GetComponent<Animation>().Rewind();
			teleportDirty   = true;

			string[] bossClipNames = {
				"sfx_jebediah_exit1",
				"sfx_jebediah_exit2",
				"sfx_jebediah_exit3",
				"sfx_jebediah_exit4"
				}; 
				
			// The integer Random.Range excludes its maximum, so this picks index 0 to 3 from the
			// four names.
			string bossClipName = bossClipNames[UnityEngine.Random.Range(0, bossClipNames.Length)];
			
			AudioClip randomBossClip = (AudioClip)Resources.Load("Audio/" + bossClipName);
			Game.game.PlayOneShotClip(randomBossClip);
		}else{
			// Percentage 0 puts the boss at the first point of the chosen path.
			iTween.PutOnPath(this.gameObject, iTweenPath.GetPath(PathName), 0.0f);
			npcAttacking = false;
			animator.SetBool("Run", true);
			animatorGameObject.GetComponent<Animation>().Play("Jebidiah_Fullbody_FadeIn");
			animator.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			animatorGameObject.GetComponent<Animation>().Rewind();
			teleportStarted = false;
		}
    }
    
    private void MakeReady()
    {
        isReady = true;
    }
    
    /// <summary>
    /// Always plays the first hurt clip, so hurtClips needs at least one element. SoundManager caps
    /// how often the shared "NPC" group plays.
    /// </summary>
    private void PlayHurtClip()
    {   
        AudioClip hurtClip = hurtClips[0];
        SoundManager.PlayCappedSFX(hurtClip, "NPC",0.8f);
    }
    
    /// <summary>
    /// Does nothing when the array is null or the index is out of range.
    /// </summary>
    private void PlayAttackClip(int index)
    {
        if (attackClips != null)
        {
            if (index < attackClips.Length)
            {   
                AudioClip attackClip = attackClips[index];
                SoundManager.PlayCappedSFX(attackClip, "NPC",0.8f);
            }
        }
    }
    
    /// <summary>
    /// Picks a random death clip, so deathClips needs at least one element.
    /// </summary>
    private void PlayDeathClip()
    {   
        AudioClip deathClip = deathClips[UnityEngine.Random.Range(0, deathClips.Length)];
        SoundManager.PlayCappedSFX(deathClip, "NPC",0.8f);
    }
    
    /// <summary>
    /// Flips the sign of the x scale to match the horizontal movement since the last call. For
    /// example, x going from 10 to 12 with scale −1 gives +1. If x has not changed, the scale is
    /// left as it is.
    /// </summary>
    private void CheckDirection()
    {   
        if (lastXPosition < transform.position.x)
        {
            float scaleX = (transform.localScale.x > 0 ? transform.localScale.x : -transform.localScale.x);
            transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.y);
        }
        else if (lastXPosition > transform.position.x)
        {
            float scaleX = (transform.localScale.x < 0 ? transform.localScale.x : -transform.localScale.x);
            transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.y);
        }
        
        lastXPosition = transform.position.x;
    }
    
    /// <summary>
    /// Game-over handling runs before the pause check, so colliders are disabled even while the
    /// game is paused. Then come the early returns, the Jebediah teleport timer, Animator-driven
    /// attacks, the hurt and stun timers, seeking, enraging, the z position and bulk removal, in
    /// that order.
    /// </summary>
    void LateUpdate()
    {        
        if (hitDelegate == true)
        {
            return;
        }
        
        if (Game.gameOver == true || Game.gameWon == true)
        {
            if (adjustForGameOver == false)
            {
                adjustForGameOver = true;
                
                if (GetComponent<CapsuleCollider>() != null)
                {
                    GetComponent<CapsuleCollider>().enabled = false;
                }
            }
            
            // CheckDirection runs again further down. That second call sees no movement in the
            // same frame and leaves the scale alone.
            CheckDirection();
            
            if (Game.gameOver == true)
            {
                if(type == Type.Jebediah && npcAttacking && hitDelegate == false)
                {
                    if(animator != null)
                    {
                        if(animator.GetBool("Attack"))
                        {
                            animator.SetBool("Attack", false);
                        }
                    }
                }
            }
        }
        
        if (Game.isPaused() == true)
        {
            return;
        }
        
        if (type == Type.HotDogGuy)
        {
            return;
        }
        
        if (Time.timeScale == 0)
        {
            return;
        }
        
        if (health <= 0)
        {
            return;
        }
    
		if(prototype == true)
        {
            return;
        }
        
        // On a win the boss is destroyed, and OnDestroy spawns its explosion because the flag is
        // armed first.
        if (Game.gameWon == true)
        {
            if (type == Type.Jebediah)
            {
                explosionOnDestroy = true;
                GameObject.Destroy(gameObject);
            }
        }
        
        CheckDirection();
        
		if(type == Type.Jebediah)
		{
            npcNextTeleportTime -= Time.deltaTime;
            
            // While the beams are active the timer stays at or below zero, so the teleport is
            // retried every frame until the attack ends.
            if (npcNextTeleportTime <= 0)
            {
                if (prefabNPCAttackDown.activeSelf == false)
                {
                    npcNextTeleportTime = UnityEngine.Random.Range(Game.game.spawnController.levels[SpawnController.currentLevel].bossWalkingTeleportMinDelay, 
                                                                   Game.game.spawnController.levels[SpawnController.currentLevel].bossWalkingTeleportMaxDelay);
                    
                    if (teleportStarted == false)
                    {
                        teleportFadeOutFirst = true;
                    }
                    
                    TeleportToRandomPath();
                    return;
                }
            }
		}
        
        // Hit sets the Hit bool only for the types not excluded here, and it is cleared the next
        // frame, so it works as a one-frame trigger.
        if (type != Type.GhostLLCool && type != Type.HotDogGuy)
        {
            if (type != Type.GhostCharger && type != Type.Jebediah)
            {
                if (animator.GetBool("Hit") == true)
                {
                    animator.SetBool("Hit", false);
                }
            }
        }
        
        // These three types drive their attacks from Animator states, and the tween is paused
        // whenever the Attack bool is set.
        if (type == Type.GhostBasketball || type == Type.GhostCharger || type == Type.Jebediah)
        {   
            if(animator.GetBool("Attack") == true)
            {
                iTween.Pause(this.gameObject);
            }
            
            int animState = animator.GetCurrentAnimatorStateInfo(0).nameHash;
            
            // Whenever the current state is stop, the path tween is restarted from scratch and the
            // rigidbody is made kinematic, which ends any physics charge.
            if(animState == Animator.StringToHash("Base Layer.stop"))
            {
                iTween.Stop(this.gameObject);
                this.rigidbody.isKinematic = true;
                
                iTween.MoveTo(this.gameObject, 
                              iTween.Hash(
                                          "path", iTweenPath.GetPath(PathName), 
                                          "time", pathTime, 
                                          "looptype", pathLoopType, 
                                          "easetype", pathEaseType));
            }
            
            if(animState == Animator.StringToHash("Base Layer.attack"))
            {
                if (type == Type.GhostCharger)
                {
                    // The rigidbody is still kinematic only on the first attack frame, so the
                    // charge sound plays once and later frames just keep the velocity at 300 units
                    // in the attack direction.
                    if (rigidbody.isKinematic)
                    {
                        PlayAttackClip(1);
                    }

                    int attackDir = attackDirection;
                    rigidbody.isKinematic = false;
                    
                    rigidbody.velocity = new Vector3(300.0f * attackDir, 0.0f, 0.0f);  
                }
                
                if (type == Type.Jebediah)
                {
                    pauseToAttack = true;
                }
                
                if (type == Type.GhostBasketball)
                {
                    // The projectile is released once the attack state passes 56% of its length.
                    // launchedProjectile keeps it to one per attack.
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.56f)
                    {
                        if (launchedProjectile == false)
                        {
                            if (health > 0)
                            {
                                launchedProjectile = true;
                                showAttackAnimation = true;
                                int attackDir = attackDirection;
                                // The prefab's prototype flag is cleared just before Instantiate,
                                // so the copy starts active, and then set again on the prefab
                                // itself.
                                projectilePrefab.GetComponent<Projectile>().prototype = false;
                                Vector3 offset = new Vector3(40.0f * attackDir, 10.0f, 0.0f);
                                GameObject newProjectile = Instantiate(projectilePrefab, transform.position + offset, projectilePrefab.transform.rotation) as GameObject;
                                projectilePrefab.GetComponent<Projectile>().prototype = true;
                                newProjectile.GetComponent<Projectile>().speed = basketballSpeed * attackDir;
                                PlayAttackClip(1);
                            }
                        }
                    }
                }
                
                if (type == Type.GhostBasketball)
                {
                    // At 70% of the attack state, the launch sprite animation plays once, guarded
                    // by showAttackAnimation.
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.7f)
                    {
                        if (showAttackAnimation)
                        {
                            if (projectileAnimation != null)
                            {
                                if(showAttackAnimation)
                                {
                                    showAttackAnimation = false;
                                    projectileAnimation.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
                                    projectileAnimation.GetComponent<tk2dSpriteAnimator>().Play();
                                }
                            }
                        }
                    }
                }
            }
            
            if(animState == Animator.StringToHash("Base Layer.run"))
            {
                if (type == Type.GhostBasketball)
                {
                    // The basketball ghost goes back to its path only after it has fired and
                    // returned to its run state.
                    if (pauseToAttack == true)
                    {
                        if (launchedProjectile == true)
                        {
                            pauseToAttack = false;
                            this.rigidbody.isKinematic = true;
                            iTween.Resume(this.gameObject);
                        }
                    }
                }
            }
            
            if(animator.GetBool("Attack") == true)
            {
				// For Jebediah, Attack stays set until attackDuration has passed since the attack
				// began. Then the spin and beams are hidden and the path resumes if the boss is
				// alive. For other types Attack is cleared the frame after it is set, so it works
				// as a one-frame trigger.
				if (type == Type.Jebediah)
				{
					if (Time.time - lastAttackTime > attackDuration)
	                {
						prefabSpinAnimation.SetActive(false);
						pauseToAttack = false;
                        animator.SetBool("Attack", false);
                        FinishAttack1();
						if(health > 0)
						{
							iTween.Resume(this.gameObject);
						}
					}
				}
				else
				{
					animator.SetBool("Attack", false);
				}
            }
            
            // Only the first player is considered. An attack starts when that player is within 100
            // units horizontally and the normalized direction's y is between −0.3 and 0.5. For
            // example, a player at (+80, +30) gives y ≈ 0.35 and qualifies, while one at (+50,
            // +60) gives y ≈ 0.77 and does not.
            if (Game.game.playersInGame.Count > 0) 
            {
                Transform firstPlayer = Game.game.playersInGame[0];

                if (firstPlayer != null) 
                {
                    Vector3 targetVector = (firstPlayer.position - transform.position);

                    // While teleporting, this return skips the stun, seek, enrage, z-position and
                    // removal steps below as well.
                    if (type == Type.Jebediah && teleporting)
                    {
						prefabSpinAnimation.SetActive(false);
                        return;
                    }
                    if (health > 0) 
                    {
                        if (targetVector.normalized.y < 0.5f)
                        {
                            if (targetVector.normalized.y > -0.3f)
                            {
                                if ((Mathf.Abs(targetVector.x) < 100.0f))
                                {
                                    if (Time.time - lastAttackTime > attackDelay) 
                                    {	
                                        lastAttackTime = Time.time;
                                        
										// The spin hides the animator object. When the spin clip
										// ends, Done sees that object still hidden and starts the
										// beams through StartAttackLaser.
										if (type == Type.Jebediah)
										{
											if(npcAttacking == false)
											{
												npcAttacking = true;
												FinishAttack1();
												pauseToAttack = true;
                                                animator.transform.gameObject.SetActive(false);

                                                string[] bossClipNames = {
                                                    "sfx_jebediah_spinattack1",
                                                    "sfx_jebediah_spinattack2",
                                                    "sfx_jebediah_spinattack3",
                                                    "sfx_jebediah_spinattack4"
                                                    };
                                                
                                                string bossClipName = bossClipNames[UnityEngine.Random.Range(0, bossClipNames.Length)];
                                                
                                                AudioClip randomBossClip = (AudioClip)Resources.Load("Audio/" + bossClipName);
                                                Game.game.PlayOneShotClip(randomBossClip);
												
												prefabSpinAnimation.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
												prefabSpinAnimation.GetComponent<tk2dSpriteAnimator>().Play("Jebidiah_Fullbody_Spin");
                                                prefabSpinAnimation.GetComponent<tk2dSpriteAnimator>().AnimationCompleted = Done;
                                                prefabSpinAnimation.SetActive(true);
											}
										}
										else
										{
											if (animator.GetBool("Attack") == false) 
											{
												animator.SetBool("Attack", true);
												launchedProjectile = false;
												PlayAttackClip(0);
												pauseToAttack = true;
											}
										}

                                        // Worked case by case, these branches set −1 when
                                        // localScale.x is negative and 1 otherwise. The attack
                                        // therefore follows the way CheckDirection last faced the
                                        // NPC, not the side the player is on.
                                        attackDirection = 1;
                                        
                                        if (targetVector.normalized.x > 0.0f)
                                        {
                                            if (transform.localScale.x > 0.0f)
                                            {
                                                attackDirection = 1;
                                            }
                                            else if (transform.localScale.x < 0.0f)
                                            {
                                                attackDirection = -1;
                                            }
                                        }
                                        else
                                        {
                                            if (transform.localScale.x < 0.0f)
                                            {
                                                attackDirection = -1;
                                            }
                                            else
                                            {
                                                attackDirection = 1;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        if (Time.time - lastHitTime > 0.006f)
        {
            if (isHurt)
            {
                isHurt = false;
            }
        }

        // When the stun expires, FinishStun resumes the tween. Seeking is also held back while
        // stunned.
        if (stunned == true)
        {
            if (Time.time - lastStunTime > stunTime)
            {
                stunned = false;
                FinishStun();
            }
        }

        if (seekPlayer == true) 
        {
            if (pauseToAttack == false)
            {
                if (stunned == false)
                {
                    //look for the Leader..your target
                    SeekLeader();
                }
            }
        }
        
        // The countdown runs once. canEnrage is cleared before the swap so it does not fire again.
        if (canEnrage == true)
        {
            enrageTime -= Time.deltaTime;
            
            if (enrageTime <= 0)
            {
                canEnrage = false;
                SpawnEnrageType();
            }
        }

		// Spreads NPCs from the same spawner along z by their spawner count, reapplied every
		// frame.
		if(this.GetComponent<SpawnedEnemy>() != null)
		{
			SpawnedEnemy spawnedEnemy = this.GetComponent<SpawnedEnemy>();
			transform.localPosition = new Vector3(transform.localPosition.x,
			                                      transform.localPosition.y,
			                                      spawnedEnemy.spawnerEnemyCount * ZPositionOffset);
		}
        
        // RemoveFromGame is set by the keyboard power-up and cleared by Game at the end of that
        // frame, so every living NPC removes itself on this LateUpdate.
        if (RemoveFromGame == true)
        {
            if (health > 0)
            {
                RemoveAndExplode();
            }
        }

    }
    
    /// <summary>
    /// Hides all five beam objects. Jebediah calls this before each teleport and spin and when its
    /// attack times out.
    /// </summary>
    private void FinishAttack1()
    {
		prefabNPCAttackDown.SetActive(false);
		prefabNPCAttackLeft.SetActive(false);
		prefabNPCAttackRight.SetActive(false);
        prefabNPCAttackUp.SetActive(false);
        
        prefabNPCAttackObjects.SetActive(false);
    }
    
    /// <summary>
    /// Runs when the spin sprite finishes. It shows the body again, plays the legacy attack clip,
    /// sets Attack so LateUpdate can time the attack out, and turns on all the beam objects.
    /// </summary>
    private void StartAttackLaser()
    {
        animatorGameObject.GetComponent<Animation>().Play("Jebidiah_Fullbody_Attack");
        animatorGameObject.GetComponent<Animation>().Rewind();
        animatorGameObject.SetActive(true);
        prefabNPCAnimation.SetActive(true);
        prefabSpinAnimation.SetActive(false);
		animator.SetBool("Attack", true);
        
        animator.transform.gameObject.SetActive(true);
        
        prefabNPCAttackDown.SetActive(true);
        prefabNPCAttackLeft.SetActive(true);
        prefabNPCAttackRight.SetActive(true);
        prefabNPCAttackUp.SetActive(true);
        prefabNPCAttackObjects.SetActive(true);
    }
    
    /// <summary>
    /// A tk2d AnimationCompleted callback. It reacts only to the spin clip, and only while the
    /// animator object is hidden, so each spin starts the beams once.
    /// </summary>
    public void Done(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        if (clip.name == "Jebidiah_Fullbody_Spin")
        {
            if (animator.transform.gameObject.activeSelf == false)
            {
                animator.transform.gameObject.SetActive(true);
                StartAttackLaser();
            }
        }
    }
    
    /// <summary>
    /// Plays one of the six entry sounds at random; the integer Random.Range gives index 0 to 5.
    /// </summary>
    public void PlayNPCFadeIn()
    {
        string[] bossClipNames = {
            "sfx_jebediah_enter1",
            "sfx_jebediah_enter2",
            "sfx_jebediah_enter3",
            "sfx_jebediah_enter4",
            "sfx_jebediah_enter5",
            "sfx_jebediah_enter6"
            }; 
            
        string bossClipName = bossClipNames[UnityEngine.Random.Range(0, bossClipNames.Length)];
        
        AudioClip randomBossClip = (AudioClip)Resources.Load("Audio/" + bossClipName);
        Game.game.PlayOneShotClip(randomBossClip);
    }
    
    public static void RemoveNPC()
    {
        RemoveFromGame = true;
    }
    
    /// <summary>
    /// Kills every type except Jebediah and HotDogGuy without a death sound, coins or a
    /// ghosts-toasted count. The object needs an Effects component, because its renderers are
    /// hidden without a null check.
    /// </summary>
    void RemoveAndExplode()
    {
        if (type == Type.Jebediah)
        {
            return;
        }
        
        if (type != Type.HotDogGuy)
        {
            if (health > 0)
            {
                health = 0;
                
                if (this.GetComponent<SpawnedEnemy>() != null)
                {
                    SpawnedEnemy spawnedEnemy = this.GetComponent<SpawnedEnemy>();
                    spawnedEnemy.Dead();
                }
                
                foreach (Renderer child in this.GetComponent<Effects>().renderers)
                {
                    child.renderer.enabled = false;
                }
                
                if (type == Type.GhostBasketball)
                {
                    if (deathParticle != null)
                    {
                        deathParticle.GetComponent<ParticleSystem>().Stop();
                    }
                }
                
                this.transform.collider.enabled = false;
                
                if (deathParticle)
                {
                    deathParticle.SetActive(true);
                }
                
                this.transform.collider.enabled = false;
                // The object stays for 1.33 seconds so the death particle and explosion can play.
                GameObject.Destroy(this.gameObject, 1.33f);
                
                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
            }
        }
    }
    
    /// <summary>
    /// Aims 20 units above the first player and steps along the unit direction by a per-frame
    /// factor. The close test uses OR, so a target within 60 on either axis counts as close: for
    /// example, dx 200 and dy 10 gets the slower close speed.
    /// </summary>
    void SeekLeader()
    {
        if (Game.game == null)
        {
            return;
        }
        if (Game.game.playersInGame == null)
        {
            return;
        }
        if (Game.game.playersInGame.Count < 1)
        {
            return;
        }
        
        // The first entry of playersInGame must carry a Player component.
        Player leader = Game.game.playersInGame[0].gameObject.GetComponent<Player>();
        
        Vector3 lPos = new Vector3(leader.transform.position.x, leader.transform.position.y + 20.0f, leader.transform.position.z);
        
        Vector3 targetDir = lPos - transform.position;
        Vector3 slope = targetDir.normalized;

        if ((targetDir.x < closeRangeDistance && targetDir.x > -closeRangeDistance) 
             ||
            (targetDir.y < closeRangeDistance && targetDir.y > -closeRangeDistance))
        {
            if (isEnraged == true)
            {
                transform.position += new Vector3(slope.x * enragedSeekSpeedCloseFactor, slope.y * enragedSeekSpeedCloseFactor, 0.0f);
            }
            else
            {
                transform.position += new Vector3(slope.x * seekSpeedCloseFactor, slope.y * seekSpeedCloseFactor, 0.0f);
            }
        }
        else
        {
            if (isEnraged == true)
            {
                transform.position += new Vector3(slope.x * enragedSeekSpeedFactor, slope.y * enragedSeekSpeedFactor, 0.0f);
            }
            else
            {
                transform.position += new Vector3(slope.x * seekSpeedFactor, slope.y * seekSpeedFactor, 0.0f);
            }
        }
    }
    
    /// <summary>
    /// Replaces this NPC with a fresh enrageType instance at the same position, with the same
    /// health, settings, path progress and spawner bookkeeping, then destroys itself. This object
    /// needs SpawnedEnemy and Effects components, because both are read without a check.
    /// </summary>
    void SpawnEnrageType()
    {
        if (health <= 0)
        {
            return;
        }
        
        SpawnedEnemy spawnedEnemy = this.GetComponent<SpawnedEnemy>();
        foreach (Renderer child
            in
            this.GetComponent<Effects>().renderers)
        {
            child.renderer.enabled = false;
        }
        
        this.transform.collider.enabled = false;
        
        Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
        canEnrage = false;
        isEnraged = true;
        
        Transform newPrefab = Game.game.spawnController.NPCPrefabFromType(enrageType);
        
        Transform newNPC = Instantiate(newPrefab) as Transform;
        newNPC.parent = this.transform.parent;
        
        NPC newNPCScript = newNPC.gameObject.GetComponent<NPC>();
        newNPCScript.pathChosenIndex = pathChosenIndex;
        // isEnraged makes the new NPC's Start skip path assignment, since its tween is set up here
        // instead.
        newNPCScript.isEnraged = true;
        
        newNPCScript.prototype = false;
        
        newNPCScript.health = health;
        newNPCScript.seekPlayer = seekPlayer;
        newNPCScript.canSeekPlayer = canSeekPlayer;
        newNPCScript.enragedSeekSpeedFactor = enragedSeekSpeedFactor;
        newNPCScript.enragedSeekSpeedCloseFactor = enragedSeekSpeedCloseFactor;
        newNPCScript.pathTime = pathTime;
        
        newNPCScript.pathLoopType = pathLoopType;
        newNPCScript.pathEaseType = pathEaseType;
        newNPCScript.PathName = PathName;
        
        newNPC.position = this.transform.position;
        
        // The new tween is created, paused at once and given the old tween's percentage, running
        // time and duration (less one frame's deltaTime) plus the old first path point. It then
        // resumes from the same spot on the path instead of restarting from the path's start.
        if (this.gameObject.GetComponent<iTween>() != null)
        {   
            newNPCScript.lastPathPercentage = this.gameObject.GetComponent<iTween>().percentage;
            newNPCScript.lastPathRunningTime = this.gameObject.GetComponent<iTween>().runningTime;
            newNPCScript.lastPathTime = this.gameObject.GetComponent<iTween>().time;
            
            iTween.MoveTo(newNPC.gameObject, 
                          iTween.Hash("path", iTweenPath.GetPath(PathName), 
                                      "time", newNPCScript.pathTime, 
                                      "looptype", newNPCScript.pathLoopType, 
                                      "easetype", newNPCScript.pathEaseType));
            
            if (newNPC.gameObject.GetComponent<iTween>() != null)
            {
                iTween.Pause(newNPC.gameObject);
                
				newNPC.gameObject.GetComponent<iTween>().percentage = newNPCScript.lastPathPercentage;
				iTween.PutOnPath(newNPC.gameObject, iTweenPath.GetPath(newNPCScript.PathName), newNPCScript.lastPathPercentage);
				newNPC.gameObject.GetComponent<iTween>().runningTime = newNPCScript.lastPathRunningTime - Time.deltaTime;
				newNPC.gameObject.GetComponent<iTween>().time = newNPCScript.lastPathTime - Time.deltaTime;
                newNPC.gameObject.GetComponent<iTween>().physics = false;
                newNPC.gameObject.GetComponent<iTween>().isLocal = false;
                newNPC.gameObject.GetComponent<iTween>().UpdatePercentage();
				newNPC.gameObject.GetComponent<iTween>().UpdateFirstPath(this.gameObject.GetComponent<iTween>().GetFirstPathPoint());
                iTween.Resume(newNPC.gameObject);
                
                newNPC.gameObject.GetComponent<iTween>().updateFirstPosition = true;
                newNPC.gameObject.GetComponent<iTween>().firstPositionUpdate = this.gameObject.GetComponent<iTween>().GetFirstPathPoint();
                newNPC.gameObject.GetComponent<iTween>().secondPositionUpdate = this.gameObject.GetComponent<iTween>().GetSecondPathPoint();
            }
        }
        
        // A new SpawnedEnemy with the same wave, rank and spawner indices lets the spawner keep
        // counting the replacement as the same enemy.
        SpawnedEnemy spawnedEnemyScript = newNPC.gameObject.AddComponent<SpawnedEnemy>();
        spawnedEnemyScript.spawnController = spawnedEnemy.spawnController;
        spawnedEnemyScript.waveIndex = spawnedEnemy.waveIndex;
        spawnedEnemyScript.rankIndex = spawnedEnemy.rankIndex;
        spawnedEnemyScript.spawnerIndex = spawnedEnemy.spawnerIndex;
        spawnedEnemyScript.spawnerEnemyIndex = spawnedEnemy.spawnerEnemyIndex;
        spawnedEnemyScript.spawnerEnemyCount = spawnedEnemy.spawnerEnemyCount;
        if (pathnames.Count > 0)
        {
            foreach (String _PathName in pathnames)
            {
                newNPCScript.pathnames.Add(_PathName);
            }
        }
        
        AudioClip audio = (AudioClip)Resources.Load("Audio/NPC/sfx_npc_enragedactivate");
        SoundManager.PlaySFX(audio,Game.sfxVolume);
        // Health stays above zero here, so this object's removal does not run SpawnedEnemy.Dead.
        // The replacement carries the spawner entry on.
        GameObject.Destroy(this.gameObject);
    }
    
    /// <summary>
    /// Applies damage at most once per frame, because isHurt is cleared only by LateUpdate. Dead
    /// NPCs ignore hits, and delegates pass them to their delegateObject.
    /// </summary>
    public void Hit(int amount, bool deathHit)
    {
        if (hitDelegate == true)
        {
            if (delegateObject != null)
            {
                delegateObject.GetComponent<NPC>().Hit(amount, deathHit);
            }
            return;
        }
        
        if (health <= 0)
        {
            return;
        }
        
        if (isHurt == true)
	    {
	        return;
        }
        
        if (type == Type.Jebediah)
        {
            // Boss damage comes off the shared PickupManager.bossHealth, not this object's health.
            // The boss dies only when that total reaches zero while bossSpawned is still true.
            PickupManager.manager.bossHealth -= amount;
            
	        lastHitTime = Time.time;
	        isHurt = true;
        
            if (PickupManager.manager.bossHealth <= 0 && PickupManager.manager.bossSpawned == true)
            {
                health = 0;
                
                PickupManager.manager.FinishBoss();
                
                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
                explosionOnDestroy = true;
                
                animator.transform.gameObject.SetActive(true);
                animator.SetBool("Dead", true);
                prefabSpinAnimation.SetActive(false);
                
                prefabNPCAttackDown.SetActive(false);
                prefabNPCAttackLeft.SetActive(false);
                prefabNPCAttackRight.SetActive(false);
                prefabNPCAttackUp.SetActive(false);
                prefabNPCAttackObjects.SetActive(false);
                
                if (this.GetComponent<SpawnedEnemy>() != null)
                {
                    SpawnedEnemy spawnedEnemy = this.GetComponent<SpawnedEnemy>();
                    spawnedEnemy.Dead();
                }
                
                // Picks the death sound according to whether the current level's
                // bossWalkingRespawn is set.
                if (Game.game.spawnController.levels[SpawnController.currentLevel].bossWalkingRespawn == false)
                {
                    AudioClip randomBossClip = (AudioClip)Resources.Load("Audio/sfx_jebediah_death");
                    Game.game.PlayOneShotClip(randomBossClip);
                }
                else
                {
                    AudioClip randomBossClip = (AudioClip)Resources.Load("Audio/sfx_jebediah_death_novo");
                    Game.game.PlayOneShotClip(randomBossClip);
                }
                
                PickupManager.manager.SpawnCoins(transform.position);
                
                SaveSystem.UnlockAchievementId(SaveSystem.RSGT_happyhalloweenhomies);
                
                iTween.Pause(this.gameObject);
                
                // The boss stays 1.5 seconds for its Dead animation. The explosion spawned above
                // is followed by a second one from OnDestroy, because explosionOnDestroy is armed.
                GameObject.Destroy(this.gameObject, 1.5f);
            }
            else
            {
                PlayHurtClip();
                Effects effects = this.GetComponent<Effects>();
                
                if(effects)
                {
                    effects.FlashWhite();
                }
            }
            
            return;
        }
        
        health -= amount;
        
        lastHitTime = Time.time;
        isHurt = true;
        
        if(health <= 0)
        {
            health = 0;
            
            // Ordinary NPCs need SpawnedEnemy and Effects components here, because both are used
            // without a check.
            SpawnedEnemy spawnedEnemy = this.GetComponent<SpawnedEnemy>();
			spawnedEnemy.Dead();

            PlayDeathClip();
            
            foreach (Renderer child in this.GetComponent<Effects>().renderers)
            {
                
                child.renderer.enabled = false;
            }
            
            if (type == Type.GhostBasketball)
            {
                if (deathParticle != null)
                {
                    deathParticle.GetComponent<ParticleSystem>().Stop();
                }
            }
            
            Game.game.AddToTotalGhostsToasted(1);

            // Only kills marked as death hits add to the stored counter. For example, a stored 799
            // becomes 800 and unlocks the achievement.
            if (deathHit == true)
            {
                int totalDeathToasted = PlayerPrefs.GetInt("Game_Death_Total_Toasted");
                int newTotalDeathToasted = totalDeathToasted + 1;
                PlayerPrefs.SetInt("Game_Death_Total_Toasted", newTotalDeathToasted);
                
                if (newTotalDeathToasted >= 800)
                {
                    SaveSystem.UnlockAchievementId(SaveSystem.RSGT_doubledead);
                }
            }

            this.transform.collider.enabled = false;
            
            if (deathParticle)
            {
                deathParticle.SetActive(true);
            }
            
            this.transform.collider.enabled = false;
            GameObject.Destroy(this.gameObject, 1.33f);
            
            Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
            
            PickupManager.manager.SpawnCoins(transform.position);
        }
        else
        {
            PlayHurtClip();
            Effects effects = this.GetComponent<Effects>();
            
            if(effects)
            {
                effects.FlashWhite();
            }
            
            // Mirrors the hit particle's yaw to the facing. A 30° y rotation on a NPC with
            // negative x scale becomes −30°.
            float dirScale = (transform.localScale.x > 0 ? 1.0f : -1.0f);

            Quaternion theRotation = Quaternion.identity;
            theRotation.eulerAngles = new Vector3(hitParticle.rotation.eulerAngles.x, 
                                                  hitParticle.rotation.eulerAngles.y * dirScale, 
                                                  hitParticle.rotation.eulerAngles.z);
            
            // The particle spawns 2 units nearer on z and is destroyed after 0.5 seconds.
            Transform newHitParticle = Instantiate(hitParticle, 
                                                   transform.position + new Vector3(0.0f, 0.0f, -2.0f), 
                                                   theRotation) as Transform;
            
            if (newHitParticle)
            {
                GameObject.Destroy(newHitParticle.gameObject, 0.5f);
            }
            
            if (type != Type.GhostLLCool)
            {
                if (type != Type.GhostCharger)
                {
                    if (type != Type.Jebediah)
                    {
                        animator.SetBool("Hit", true);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Ends a Jebediah teleport: the collider comes back on, and the path tween restarts with the
    /// boss placed at its first point.
    /// </summary>
    public void FinishedFadeIn()   
    {
        if(type == Type.Jebediah)
		{
			teleporting = false;
			this.GetComponent<CapsuleCollider>().enabled = true;
			prefabLightFXAnimation.SetActive(false);
			
            iTween.MoveTo(this.gameObject, 
                          iTween.Hash("path", iTweenPath.GetPath(PathName), 
                                      "time", pathTime, 
                                      "looptype", pathLoopType, 
                                      "easetype", pathEaseType));

            iTween.PutOnPath(this.gameObject, iTweenPath.GetPath(PathName), 0.0f);
			animator.SetBool("Run", true);
			npcAttacking = false;
        }
    }
    
    /// <summary>
    /// Hides the light FX. After a fade-out teleport, teleportDirty chains into the fade-in at the
    /// start of the new path, with the collider kept off until FinishedFadeIn.
    /// </summary>
    public void FinishedFadeOut()   
    {
        if(type == Type.Jebediah)
		{
			prefabLightFXAnimation.SetActive(false);

            if (teleportDirty == true)
            {
                teleportDirty   = false;
			
			    prefabLightFXAnimation.SetActive(true);
			
			    animatorGameObject.GetComponent<Animation>().Play("Jebidiah_Fullbody_FadeIn");
			    animatorGameObject.GetComponent<Animation>().Rewind();

                this.GetComponent<CapsuleCollider>().enabled = false;
                
                prefabNPCAnimation.SetActive(true);
                
                iTween.PutOnPath(this.gameObject, iTweenPath.GetPath(PathName), 0.0f);
			     animator.SetBool("Run", true);
            }
		}
    }
    
    /// <summary>
    /// Hides the beams only. FinishedAttackOutro also sets Run and resumes the path.
    /// </summary>
    public void FinishedAttackOutroBeams()   
    {
        if(type == Type.Jebediah)
		{
            prefabNPCAttackDown.SetActive(false);
            prefabNPCAttackLeft.SetActive(false);
            prefabNPCAttackRight.SetActive(false);
            prefabNPCAttackUp.SetActive(false);
            prefabNPCAttackObjects.SetActive(false);
		}
    }
    
    public void FinishedAttackOutro()   
    {
        if(type == Type.Jebediah)
		{
            prefabNPCAttackDown.SetActive(false);
            prefabNPCAttackLeft.SetActive(false);
            prefabNPCAttackRight.SetActive(false);
            prefabNPCAttackUp.SetActive(false);
            prefabNPCAttackObjects.SetActive(false);
            
            animator.SetBool("Run", true);
            
			if(health > 0)
			{
				iTween.Resume(this.gameObject);
			}
        }
    }
    
    /// <summary>
    /// Clears npcAttacking so a new spin can start, and plays the outro clip.
    /// </summary>
    public void FinishedAttack()   
    {
        if(type == Type.Jebediah)
		{
            npcAttacking = false;
            
            animatorGameObject.GetComponent<Animation>().Stop();
            animatorGameObject.GetComponent<Animation>().Play("Jebidiah_Fullbody_Attack_Outro");
            animatorGameObject.GetComponent<Animation>().Rewind();
		}
    }
    
    public void FinishStun()
    {
        iTween.Resume(this.gameObject);
    }
    
    /// <summary>
    /// Pauses the tween and restarts the stun timer. Calling it again while stunned replaces both
    /// the start time and the duration.
    /// </summary>
    public void Stun(float duration)
    {
        lastStunTime = Time.time;
        stunTime = duration;
        stunned = true;
        
        iTween.Pause(this.gameObject);
    }
    
    /// <summary>
    /// Works only once, guarded by destroyed. It reports the death to SpawnedEnemy if there is one,
    /// removes a HotDogGuy and plays its Outro, then destroys the object after 0.8 seconds.
    /// </summary>
    public void ActivateExplosionPrefab()
    {
        if (!destroyed)
        {
			destroyed = true;
            
            if (explosionPrefab)
            {
                Instantiate(explosionPrefab, this.transform.position, Quaternion.identity);
            }
            
            SpawnedEnemy spawnedEnemy = this.GetComponent<SpawnedEnemy>();
            
            if (spawnedEnemy)
            {
                spawnedEnemy.Dead();
            }

            if (type == Type.HotDogGuy)
            {
                PickupManager.RemoveHotDogGuy();
                if(animator != null)
                {
                    animator.SetBool("Outro", true);
                }
            }
            
            GameObject.Destroy(gameObject, 0.8f);
        }
    }
    
    /// <summary>
    /// Hurts only the leading player, and never one of type GolfCart. isReady must be true, so a
    /// charger hurts only after MakeReady and a HotDogGuy never does.
    /// </summary>
    void OnCollisionEnter (Collision collision)
    {
        if (hitDelegate == true)
        {
            if (delegateObject != null)
            {
                delegateObject.GetComponent<NPC>().OnCollisionEnter(collision);
            }
            return;
        }
        
        if (health <= 0)
        {
            return;
        }
        
        if (collision.collider.tag == "Player")
        {
            Player player = (collision.collider.gameObject.GetComponent<Player>());
                
            if (player.type == Player.Type.GolfCart)
	        {
	            return;
	        }
        
            if (player.leader == true) 
            {
                if (isReady)
                {
                    if (type == Type.HotDogGuy)
                    {
                        return;
                    }
                    player.Hit(damage);
                }
            }
        }
    }
    
    /// <summary>
    /// Checked at most every 0.1 seconds. A HotDogGuy opens the in-game shop when the leader is
    /// inside its trigger, the shop is not already open, and the game is not paused.
    /// </summary>
    void OnTriggerStay(Collider other) 
    {
        if (Game.isPaused() == true)
        {
            return;
        }
        
        if (Time.time - lastOnStayCheckTime > 0.1f)
        {
            lastOnStayCheckTime = Time.time;
            
            if (other.tag == "Player")
            {
                Player player = (other.collider.gameObject.GetComponent<Player>());
                
                if (player.leader == true) 
                {
                    if (type == Type.HotDogGuy)
                    {
                        if (!destroyed)
                        {
                            if (Game.game.shopInGame.activeSelf == false)
                            {
                                if (Game.isPaused() == false)
                                {
                                    Game.game.ActivateInGameShop(this.gameObject);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Deals damage again on every physics step the leader stays in contact, gated only by isReady.
    /// Because HotDogGuy never becomes ready, it does no damage here either.
    /// </summary>
    void OnCollisionStay (Collision collision)
    {
        if (Game.isPaused() == true)
        {
            return;
        }
        
        if (health <= 0)
        {
            return;
        }
        
        if (collision.collider.tag == "Player")
        {
            Player player = (collision.collider.gameObject.GetComponent<Player>());
            
            if (player.leader == true) 
            {
                if (isReady)
                {
                    player.Hit(damage);
                }
            }
        }
    }
}
