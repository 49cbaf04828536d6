/*
 * Moves a fired shot, runs its timers and applies damage, stuns and explosions on contact. Start
 * sets per-name behaviour from the object's name: a random sprite with a delayed layer change, a
 * boomerang-style return, or guardian particles. FixedUpdate moves the shot in one of three ways:
 * by joystick-steered forces, by homing back to the owner, or by a fixed speed, and then mirrors
 * it to face its travel. LateUpdate runs the lifetime, disable and countdown timers and clears the
 * repeat-hit list. Collision and trigger handlers deal damage, spawn explosions and notify the
 * owning Player before the object is destroyed. While Game.isPaused, both update methods stop
 * early.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Projectile : MonoBehaviour {
	/// <summary>
	/// When true, the lifetime and countdown timers, Activate, OnCollisionEnter and plain speed
	/// movement all skip this object.
	/// </summary>
	public bool prototype		= false;
	public bool timed			= false;
	public bool melee			= false;
	public bool pitImmune		= false;

	/// <summary>
	/// Counts down only when timed: at zero or below the object is destroyed. disableTime reaching
	/// zero sets disabled, after which collisions are ignored. For example, lifeTime 2 with
	/// disableTime 0.5 ignores contacts from 0.5 s and is destroyed at 2 s.
	/// </summary>
	public float lifeTime 		= 0.0f;
	public float disableTime	= 0.0f;
	bool 		 disabled		= false;
	/// <summary>
	/// Set once an explosion has been spawned. Explode then does nothing on later calls, and
	/// OnCollisionEnter may destroy a countdown shot.
	/// </summary>
	bool		 activated		= false;

	public float speed			= 0.0f;
	/// <summary>
	/// Added each physics step away from zero, so the sign of speed is kept: speed -3 with
	/// increment 0.5 becomes -3.5.
	/// </summary>
	public float speedIncrement = 0.0f;
	public float speedY 		= 0.0f;

	public bool rotate = false;
	public bool useForce = false;
	public Vector3 initialForce = Vector3.zero;

	public GameObject bulletSmall;
	public GameObject bulletLarge;
	public GameObject particles;

	public GameObject radarSprite;

	public CapsuleCollider proximityCollider;

	public GameObject explosionPrefab;
	public bool 	  scaleExplosion  		= false;
	public bool 	  explodeOnWalls  		= false;
	public bool		  countdown				= false;
	public float	  countdownTime			= 0.0f;

	public int 	  damage 	  = 100;
	public int 	  damageLarge = 200;

	public bool lockX = false;
	public bool isLarge = false;

	public float rotationFactor = 1.0f;
	public float explosionScale = 1.2f;

	/// <summary>
	/// Percent weight from 0 to 100 given to Game.BiasedRandom. At 0, no critical hit happens
	/// whatever the roll.
	/// </summary>
	public int criticalHitChance = 0;
	public int crticalHitDamage = 100;

	public PlayerJoystick joystick;
	public PlayerJoystick joystickFire;
	public bool ignoreWallFloorCollisions = false;
	public bool ignoreExplosion 		  = false;

	public Player player;
	/// <summary>
	/// Followers skip joystick steering, and Start destroys their guardian particles.
	/// </summary>
	[HideInInspector] public bool followerProjectile = false;
	/// <summary>
	/// While true, the shot spins as it flies and skips the facing logic. Once
	/// returnToPlayerStarted is set by a wall or enemy trigger, it homes on player instead.
	/// </summary>
	private bool returnToPlayer			 = false;
	private bool returnToPlayerStarted 	 = false;

	/// <summary>
	/// Each axis is set to |speed| the first time the joystick reports movement on it. Until then
	/// that axis adds no velocity.
	/// </summary>
	private float travelSpeedX = 0.0f;
	private float travelSpeedY = 0.0f;

	/// <summary>
	/// Last non-zero stick direction, so releasing the stick keeps the shot on its previous
	/// heading.
	/// </summary>
	private float lastJoystickX = 0.0f;
	private float lastJoystickY = 0.0f;

	/// <summary>
	/// Degrees turned around Z on each physics step while returning.
	/// </summary>
	private float returnToPlayerRotation = 40.0f;

	public bool stunEnemy = false;
	public float stunDuration = 1.0f;

	[HideInInspector] public string costumeNumber;
	public GameObject 	  upgradeObject;

	/// <summary>
	/// Captured when a pause begins and written back on the first unpaused physics step.
	/// </summary>
	private Vector3 saveVelocity = Vector3.zero;
	private Vector3 saveAngularVelocity = Vector3.zero;

	private bool paused = false;

	private float creationTime = 0.0f;

	private bool bensonProjectile = false;

	// Use this for initialization
	void Start () {
		// Particles start paused. FixedUpdate's facing step resumes them once it has aimed them.
		if (particles) {
			particles.GetComponent<ParticleSystem>().Pause();
		}
		if(this.name.Contains("ProjectileBenson"))
		{
			bensonProjectile = true;
			// Random.Range with ints excludes its upper bound, so each of the six colours has an
			// equal chance (index 0 to 5).
			string[] texColor = {"orange","blue","green","purple","red","yellow"};
			var texName = "benson_projectile_" + texColor[UnityEngine.Random.Range(0,texColor.Length)];

			bulletSmall.GetComponent<tk2dSprite>().SetSprite(texName);
			bulletSmall.SetActive(true);
		}
		if(this.name.Contains("ProjectileTechmo"))
		{
			returnToPlayer = true;
		}

		creationTime = Time.time;

		// Guardian shots that follow another lose their particle object entirely; lead shots play
		// it.
		if(this.name.Contains("ProjectileGuardian") && particles != null)
		{
			if(!followerProjectile)
			{
				particles.GetComponent<ParticleSystem>().Play();
			}
			else
			{
				RemoveParticle();
			}
		}
	}

	/// <summary>
	/// A costumeNumber of "c1", "c2" or "c3" picks the matching ParticleUpdate call. Any other
	/// value leaves the explosion as instantiated.
	/// </summary>
	public void UpdateExplosionToCostume(GameObject explosionMade)
	{
		if(explosionMade != null && explosionMade.GetComponent<ParticleUpdate>() != null)
		{
			if(costumeNumber == "c1")
				explosionMade.GetComponent<ParticleUpdate>().UpdateToCostume1();
			if(costumeNumber == "c2")
				explosionMade.GetComponent<ParticleUpdate>().UpdateToCostume2();
			if(costumeNumber == "c3")
				explosionMade.GetComponent<ParticleUpdate>().UpdateToCostume3();
		}
	}

	/// <summary>
	/// After destruction, Unity's overloaded null makes the later `if (particles)` checks false.
	/// </summary>
	public void RemoveParticle()
	{
		if (particles){
			Destroy(particles);
		}
	}

	/// <summary>
	/// Damage switches to damageLarge through isLarge. The rotate spin only ever turns bulletSmall.
	/// </summary>
	public void SetTypeLarge()
	{
		isLarge = true;
		bulletLarge.SetActive(true);
		bulletSmall.SetActive(false);
	}

	public void SetTypeSmall()
	{
		isLarge = false;
		bulletLarge.SetActive(false);
		bulletSmall.SetActive(true);
	}

	/// <summary>
	/// Passed through to NPC.Hit with every enemy hit.
	/// </summary>
	public bool isDeathProjectile = false;

	void LateUpdate()
	{
		if(Game.isPaused())
		{
			return;
		}

		// Empties the hit list every 0.25 s. An enemy that enters again after that can be damaged
		// again.
		if(CheckHitObjects)
		{
			clearHitObjectsDelay -= Time.deltaTime;
			if(clearHitObjectsDelay <= 0)
			{
				clearHitObjectsDelay = 0.25F;
				hitObjects.Clear();
			}
		}

		// Melee shots return before the timers, so they never expire or count down here.
		if (melee) { return; }

		if(Time.time - creationTime > 0.7F && bensonProjectile)
		{
			bensonProjectile = false;
			this.gameObject.layer = LayerMask.NameToLayer("AttackTouchPlayer");
		}

		if (timed && !prototype) {
			lifeTime -= Time.deltaTime;
			disableTime -= Time.deltaTime;

			if (disableTime <= 0.0f)
				disabled = true;

			// Destroy is deferred to the end of the frame, so the owner is still notified on the
			// next line.
			if (lifeTime <= 0.0f) {
				Destroy(this.gameObject);
				if (player != null)
					player.RemoveProjectile();
			}
		}

		// Explode is called on every frame after expiry. The activated flag makes the repeats do
		// nothing once an explosion exists.
		if (countdown && !prototype) {
			countdownTime -= Time.deltaTime;
			if (countdownTime <= 0.0f)
				Explode();
		}
	}

	void Explode()
	{
		// Once the game is won or lost, nothing explodes and the shot is left in place.
		if (Game.gameWon || Game.gameOver) {
			return;
		}
		if (!activated && explosionPrefab) {
			activated = true;
			GameObject explosionMade = Instantiate (explosionPrefab, this.transform.position, Quaternion.identity) as GameObject;
			UpdateExplosionToCostume (explosionMade);
			if (scaleExplosion) {
				explosionMade.transform.localScale = new Vector3 (explosionScale, explosionScale, explosionScale);
			}
			Destroy (this.gameObject);
			if (player != null)
				player.RemoveProjectile ();
		}
	}

	/// <summary>
	/// direction is used as a sign on initialForce.x, and force adds five times its value. For
	/// example, initialForce.x 100, direction -1 and force 2 give -100 + 10 = -90 on X, with Y
	/// taken from initialForce.y.
	/// </summary>
	public void AddInitialForce(int direction, float force)
	{
		if (useForce) {
			//force added is by how fast the player was going
			float customForce = initialForce.x * direction + (force * 5.0f);
			GetComponent<Rigidbody>().AddForce(new Vector3(customForce, initialForce.y, 0));
		}
	}

	void FixedUpdate()
	{
		// Making the body kinematic freezes it. The saved velocities are restored and the body
		// woken on the first unpaused step.
		if(Game.isPaused())
		{
			if(!paused)
			{
				paused					= true;
				saveVelocity  			= GetComponent<Rigidbody>().velocity;
				saveAngularVelocity 	= GetComponent<Rigidbody>().angularVelocity;
				GetComponent<Rigidbody>().isKinematic 		= true;
			}
		}
		else if(paused)
		{
			paused 							= false;
			GetComponent<Rigidbody>().isKinematic 		= false;
			GetComponent<Rigidbody>().velocity 			= saveVelocity;
			GetComponent<Rigidbody>().angularVelocity 	= saveAngularVelocity;
			GetComponent<Rigidbody>().WakeUp();
		}

		if(Game.isPaused()) { return; }

		if (melee) { return; }

		if (joystick != null && !followerProjectile)
		{
			// Only the magnitude of speed is used here; direction comes from the sign of
			// moveVector.
			float customSpeed = speed < 0 ? -speed : speed;
			//mobile
			if (joystick.movingLeft == true) {
				travelSpeedX = customSpeed;
				//controller
				if(GameController.UsingController())
				{
					joystick.moveVector.x = -1;
					joystick.moveVector.y = 0;
				}
			}
			if (joystick.movingRight == true) {
				travelSpeedX = customSpeed;
				//controller
				if(GameController.UsingController())
				{
					joystick.moveVector.x = 1;
					joystick.moveVector.y = 0;
				}
			}
			if (joystick.movingUp == true) {
				travelSpeedY = customSpeed;
				//controller
				if(GameController.UsingController())
				{
					joystick.moveVector.x = 0;
					joystick.moveVector.y = 1;
				}
			}
			if (joystick.movingDown == true) {
				travelSpeedY = customSpeed;
				//controller
				if(GameController.UsingController())
				{
					joystick.moveVector.x = 0;
					joystick.moveVector.y = -1;
				}
			}

			// A steered shot detonates as soon as the fire input is released.
			if (joystickFire.actionInputActivated == false)
			{
				Explode ();
			}
			
			float desiredSpeedX = travelSpeedX;
			float desiredSpeedY = travelSpeedY;

			float desitedJoystickX = joystick.moveVector.x;
			float desitedJoystickY = joystick.moveVector.y;
			
			// With the stick centred the last heading is reused. Both start at 0, so the shot
			// stays put until the first input.
			if(desitedJoystickX == 0 && desitedJoystickY == 0)
			{
				desitedJoystickX = lastJoystickX;
				desitedJoystickY = lastJoystickY;
			}
			lastJoystickX = desitedJoystickX;
			lastJoystickY = desitedJoystickY;
			
			
			var desiredVelocity = new Vector3(desiredSpeedX * desitedJoystickX, desiredSpeedY * desitedJoystickY, 0.0F);
			
			// Pushes by the gap between target and current velocity. A desired (10,0) against
			// (4,0) adds force (6,0), easing the shot toward the stick's direction.
			GetComponent<Rigidbody>().AddForce(desiredVelocity - GetComponent<Rigidbody>().velocity);
			return;
		}
		else
		{
			if(returnToPlayer)
			{
				if(!returnToPlayerStarted)
				{
					// Spins opposite to the sign of speed while flying out.
					var dir = speed < 0 ? 1 : -1;
					transform.RotateAround(transform.position, new Vector3(0, 0, 1), returnToPlayerRotation * dir);
				}
			}

			if(returnToPlayerStarted)
			{
				if(player != null)
				{
					var enemyDirection 		= (player.transform.position - this.transform.position).normalized;
					
					// Steps |speed|·dt toward the owner, so speed -20 at dt 0.02 moves 0.4 units
					// per step.
					transform.position += new Vector3(enemyDirection.x * Mathf.Abs(speed * Time.deltaTime), enemyDirection.y * Mathf.Abs(speed * Time.deltaTime), 0.0F);
					
					var vectorToTarget = player.transform.position - transform.position;
					
					var dirToPlayer = vectorToTarget.x < 0 ? 1 : -1;
					
					transform.RotateAround(transform.position, new Vector3(0, 0, 1), returnToPlayerRotation * dirToPlayer);

					// Being within 10 units on both X and Y counts as caught: the owner's
					// FinishShot runs and the shot is removed.
					if(vectorToTarget.x > -10 && vectorToTarget.x < 10 && vectorToTarget.y < 10 && vectorToTarget.y > -10)
					{
						player.FinishShot();
						Destroy(this.gameObject);
					}
				}
				else
				{
					Destroy(this.gameObject);
				}
				return;
			}
			
			if (speed < 0)
				speed -= speedIncrement;
			else
				speed += speedIncrement;
			
			// With useForce the rigidbody does the moving, and speed only decides facing.
			if (!prototype && !useForce) {
				transform.position += new Vector3 (speed, speedY, 0.0f) * Time.deltaTime;
			}
		}

		if(returnToPlayer)
		{
			return;
		}

		// A velocity or speed of zero counts as moving left.
		var goingRight = 0;

		if (useForce) {
			goingRight = GetComponent<Rigidbody>().velocity.x > 0.0f ? 1 : 0;
		} else {
			goingRight = speed > 0.0f ? 1 : 0;
		}

		if (goingRight > 0) {
			// Forcing the sign of the X scale rather than negating it means repeated steps keep
			// the same facing; a negative X scale faces right. The particles yaw to 90 here and to
			// 270 when facing left.
			Vector3 tempScale = new Vector3 (transform.localScale.x > 0 ? -transform.localScale.x : transform.localScale.x, transform.localScale.y, transform.localScale.z);
			transform.localScale = tempScale;
			if (particles) {
				var particleRotationVectorTemp = Quaternion.identity;
				particleRotationVectorTemp.eulerAngles = new Vector3 (particles.transform.rotation.eulerAngles.x, 90.0f, particles.transform.rotation.eulerAngles.z);
				particles.transform.rotation = particleRotationVectorTemp;
				if (particles && particles.GetComponent<ParticleSystem>().isPaused) {
					particles.GetComponent<ParticleSystem>().Play();
				}
			}
			if (rotate)
			{
				var tempRotationVector = Quaternion.identity;
				// The small sprite turns by rotationFactor degrees per physics step, in the
				// opposite sense for each direction.
				tempRotationVector.eulerAngles = new Vector3(bulletSmall.transform.rotation.eulerAngles.x, bulletSmall.transform.rotation.eulerAngles.y, bulletSmall.transform.rotation.eulerAngles.z + rotationFactor);
				bulletSmall.transform.localRotation = tempRotationVector;
			}
		} else {
			Vector3 tempScale = new Vector3 (transform.localScale.x < 0 ? -transform.localScale.x : transform.localScale.x, transform.localScale.y, transform.localScale.z);
			transform.localScale = tempScale;
			if (particles) {
				var particleRotationVectorTemp = Quaternion.identity;
				particleRotationVectorTemp.eulerAngles = new Vector3 (particles.transform.rotation.eulerAngles.x, 270.0f, particles.transform.rotation.eulerAngles.z);
				particles.transform.rotation = particleRotationVectorTemp;
				if (particles && particles.GetComponent<ParticleSystem>().isPaused) {
					particles.GetComponent<ParticleSystem>().Play();
				}
			}

			if (rotate)
			{
				var tempRotationVector = Quaternion.identity;
				tempRotationVector.eulerAngles = new Vector3(bulletSmall.transform.rotation.eulerAngles.x, bulletSmall.transform.rotation.eulerAngles.y, bulletSmall.transform.rotation.eulerAngles.z - rotationFactor);
				bulletSmall.transform.localRotation = tempRotationVector;
			}
		}

		// Runs last and clears only the rigidbody's X velocity. Transform-based movement above is
		// unaffected.
		if (lockX) {
			GetComponent<Rigidbody>().velocity = new Vector3 (0, GetComponent<Rigidbody>().velocity.y, 0f);
		}
	}

	/// <summary>
	/// Enemies already hit in the current 0.25 s window; it is only consulted when CheckHitObjects
	/// is true.
	/// </summary>
	private List<Transform> hitObjects = new List<Transform>();
	private float clearHitObjectsDelay = 0.25F;

	public bool CheckHitObjects = false;

	void OnHitEnemy(NPC character)
	{
		// Weights [100-c, c] make roll 1 a critical hit. Critical damage is
		// damageAmount·(1+criticalHitFactor) truncated, so 100 with a factor of 0.5 gives 150. A
		// null character takes no damage, but the roll still happens.
		var damageAmount = isLarge ? damageLarge : damage;

		int[] chanceValues = new int[2];
		chanceValues[0] = 100 - criticalHitChance;
		chanceValues[1] = criticalHitChance;
		var roll = Game.BiasedRandom(chanceValues);
		if (roll == 0 || criticalHitChance == 0 ) {
			if (character != null) {
				character.Hit(damageAmount, isDeathProjectile);
			}
		} else {
			if (character != null) {
				character.Hit((int)(damageAmount + damageAmount * Player.criticalHitFactor), isDeathProjectile);
				PickupManager.manager.SpawnCriticalHitParticle(this.transform.position);
			}
		}
	}

	void OnHitCheckWithEnemy(Collider other)
	{
		// The transform is recorded before damage, so the same collider inside this window is
		// skipped. Without CheckHitObjects, every call hits.
		if(CheckHitObjects && !hitObjects.Contains(other.transform))
		{
			NPC character = other.gameObject.GetComponent<NPC>();
			hitObjects.Add(other.transform);

			if(stunEnemy && character != null)
			{
				character.Stun(stunDuration);
			}

			OnHitEnemy(character);
		}
		else if(!CheckHitObjects)
		{
			NPC character = other.gameObject.GetComponent<NPC>();
			if(stunEnemy && character != null)
			{
				character.Stun(stunDuration);
			}
			OnHitEnemy(character);
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(Game.isPaused()) { return; }
	}

	/// <summary>
	/// Melee shots react only to Enemy-tagged triggers. Returning shots start their return on a
	/// wall or enemy and damage enemies without stun or hit-list checks. Other shots ignore
	/// triggers.
	/// </summary>
	void OnTriggerEnter( Collider other )
	{
		if(Game.isPaused()) { return; }

		if (melee) {
			var enemy = other.tag == "Enemy";
			if(enemy)
			{
				OnHitCheckWithEnemy(other);
			}
			return;
		}
		
		if (returnToPlayer) {
			if(other.tag == "ProjectileWall" || other.tag == "Enemy")
			{
				returnToPlayerStarted = true;
			}
			if(other.tag == "Enemy")
			{
				var character = other.gameObject.GetComponent<NPC>();
				OnHitEnemy(character);
			}
			return;
		}
	}

	/// <summary>
	/// ProjectileSensor calls this when an enemy enters its trigger, so countdown shots can explode
	/// early.
	/// </summary>
	public void Activate()
	{
		if (prototype)
			return;

		if (countdown) {
			Explode();
		}
	}

	void OnCollisionStay(Collision col)
	{
		if(Game.isPaused()) { return; }

		if (melee) {
			return;
		}

		if (prototype)
			return;

		if (timed && disabled)
		{
			return;
		}
	}

	void OnCollisionEnter(Collision col) 
	{
		if(Game.isPaused()) { return; }

		if (melee) {
			return;
		}

		if (prototype)
			return;

		if (timed && disabled)
		{
			return;
		}
		
		// Floor, wall or enemy contact tells the owner the shot is finished. Explosions spawn on
		// walls when explodeOnWalls is set and on enemies when there is a prefab. ignoreExplosion
		// skips the spawn but still sets activated.
		var floor = col.collider.tag == "Floor";
		var wall  = col.collider.tag == "ProjectileWall";
		var enemy = col.collider.tag == "Enemy";
		if (floor || wall || enemy) {
			if (player != null) {
				player.FinishedShootingProjectile ();
			}

			if (wall && explodeOnWalls) {
				activated = true;
				if (!ignoreExplosion) {
					GameObject explosionMade = Instantiate (explosionPrefab, this.transform.position, Quaternion.identity) as GameObject;
					UpdateExplosionToCostume (explosionMade);
					if (scaleExplosion) {
						explosionMade.transform.localScale = new Vector3 (explosionScale, explosionScale, explosionScale);
					}
				}
			}

			if (enemy) {
				var character = col.collider.gameObject.GetComponent<NPC>();
				OnHitEnemy(character);
			}
			if (explosionPrefab && enemy) {
				activated = true;
				if (!ignoreExplosion) {
					GameObject explosionMade = Instantiate (explosionPrefab, this.transform.position, Quaternion.identity) as GameObject;
					UpdateExplosionToCostume (explosionMade);
					if (scaleExplosion) {
						explosionMade.transform.localScale = new Vector3 (explosionScale, explosionScale, explosionScale);
					}
				}
			}

			// A countdown shot that has not exploded survives floor and wall hits and waits for
			// its timer. Otherwise the collider is disabled at once, so no further contacts
			// register during the 0.016 s delay before destruction.
			if ((!countdown || activated) && !returnToPlayer) {
				transform.GetComponent<Collider>().enabled = false;
				Destroy (this.gameObject, .016f);
				if (player != null) {
					player.RemoveProjectile ();
				}
			}
		}

		// Only the leader is hurt, with damage, never damageLarge. Benson-named shots, and
		// Basketball shots against Rigby wearing costume 2, are exempt.
		var playerHit = col.collider.tag == "Player";
		if (playerHit) {
			var playerMade = col.collider.gameObject.GetComponent<Player>();

			var benson = false;

			if(transform.gameObject.name.Contains("Basketball") &&
			   playerMade.type == Player.Type.Rigby &&
			   playerMade.costumeEquipped == 2)
			{
				benson = true;
			}

			if(transform.gameObject.name.Contains("Benson"))
			{
				benson = true;
			}

			if (playerMade.leader && !benson) {
				playerMade.Hit (damage);
			}
		}

		// Any Water-tagged contact removes the shot unless pitImmune is set. A splash is spawned
		// only for a collider named exactly "Water".
		var water = col.collider.tag == "Water";
		if(water && !pitImmune)
		{
			if(col.collider.name == "Water")
			{
				PickupManager.manager.SpawnWaterSplash(this.transform.position + new Vector3(0.0F,-0.0F,0.0F));
			}
			Destroy(this.gameObject);
			if(player != null)
			{
				player.RemoveProjectile();
				player.FinishedShootingProjectile();
			}
		}
	}
}
