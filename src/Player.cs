using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One playable character (or the golf cart). The leader, Game.playersInGame[0], reads its pads,
/// walks, jumps and shoots, keeps itself on the ground by raycasts and records its path; the
/// followers are moved along that path by Game.LateUpdate and only shoot when the leader does.
/// </summary>
public class Player : MonoBehaviour {
	public enum Type {
		Mordecai,
		Rigby,
		Pops,
		Margaret,
		Eileen,
		BabyDucks,
		Thomas,
		Skips,
		MuscleMan,
		Benson,
		Guardian,
		Gary,
		Techmo,
		HighFiveGhost,
		Death,
		GolfCart
	}

	// A critical hit deals damage * (1 + criticalHitFactor).
	public static float criticalHitFactor = 0.5f;
	// Set by the double jump power-up, used up by the next jump in the air.
	public static bool doubleJumpActivated = false;

	public Type type;
	public PlayerMovementControl movementControl = new PlayerMovementControl();

	public PlayerJoystick moveTouchPad;
	public PlayerJoystick fireTouchPad;
	public PlayerJoystick jumpTouchPad;

	public Animator playerAnimator;
	public GameObject playerModel;
	public GameObject playerArrow;
	public GameObject gunObject;
	public GameObject gunBehindObject;
	public GameObject particleGreenSwitch;
	public GameObject powerUpShield;
	public GameObject powerUpStrength;
	public GameObject powerUpSpeed;

	// Set by the portal for shooting characters; melee characters use meleeAttack instead.
	[HideInInspector]
	public GameObject gunProjectileProto;
	public Attack meleeAttack;

	public Vector3 playerModelOffset = Vector3.zero;
	public int maxProjectiles = 3;
	public float unhittableTime = 2.0f;
	public int criticalHitChancePerUpgrade = 5;
	public int pops_luck_upgrade_1 = 10;
	public int pops_luck_upgrade_2 = 10;

	[HideInInspector] public bool leader;
	[HideInInspector] public int followerNumber;
	[HideInInspector] public int upgradeLevel;
	[HideInInspector] public int costumeEquipped = 1;
	[HideInInspector] public bool playerFacingLeft;
	[HideInInspector] public bool touchingLeftWall;
	[HideInInspector] public bool touchingRightWall;
	[HideInInspector] public float ledgeDistance;
	[HideInInspector] public bool forceLeft;
	[HideInInspector] public bool forceRight;
	[HideInInspector] public bool forceShoot;
	[HideInInspector] public GameObject lastWayPointTouched;
	[HideInInspector] public Vector3 targetOffset;
	[HideInInspector] public Vector3 lastFollowerPosition;
	[HideInInspector] public int lastFollowedIndex;
	// Recorded frames of the leader, index 0 the newest.
	[HideInInspector] public List<Vector3> formerPositions = new List<Vector3>();
	private List<int> formerDirections = new List<int>();
	private List<bool> formerJumps = new List<bool>();
	private List<bool> formerRuns = new List<bool>();

	private const int maxFormerFrames = 120;
	private const float skin = 1.0f;
	private const float ledgeSearchDistance = 100.0f;
	private const float ledgeStep = 2.0f;

	private bool moveLeft;
	private bool moveRight;
	private bool lastMoveDown;
	private bool lastJumpDown;
	private bool lastFireDown;
	private bool grounded;
	private bool running;
	private bool jumping;
	private int projectileCount;
	private int meleeDamage;
	private bool fullyUpgraded;
	private float unhittableUntil;

	void Awake () {
		rigidbody.useGravity = false;
		if (meleeAttack != null) {
			meleeDamage = meleeAttack.damage;
			meleeAttack.collider.enabled = false;
		}
	}

	void Start () {
		string characterName = TypeToUpperCaseName(type);
		upgradeLevel = SaveSystem.GetLevelFor(characterName);
		costumeEquipped = SaveSystem.GetCostumeEquipped(characterName);
		fullyUpgraded = upgradeLevel > 0 && upgradeLevel >= SaveSystem.GetMaxUpgradeLevelForCharacter(characterName);
	}

	void FixedUpdate () {
		gameObject.tag = leader ? "Player" : "Follower";

		if (Game.isPaused() || Game.gameOver || Game.gameWon) {
			if (!rigidbody.isKinematic) {
				rigidbody.velocity = Vector3.zero;
			}
			return;
		}

		bool jumpDown = false;
		bool fireDown = false;
		if (leader) {
			moveLeft = moveTouchPad.movingLeft;
			moveRight = moveTouchPad.movingRight && !moveLeft;
			jumpDown = jumpTouchPad.isActionDown();
			fireDown = fireTouchPad.isActionDown();
			forceShoot = false;
			UpdateGlows(moveLeft || moveRight, jumpDown, fireDown);
		} else {
			moveLeft = false;
			moveRight = false;
			if (forceLeft) {
				playerFacingLeft = true;
			} else if (forceRight) {
				playerFacingLeft = false;
			}
			Player p0 = Game.game.playersInGame.Count > 0 ? Game.game.playersInGame[0].GetComponent<Player>() : null;
			forceShoot = p0 != null && p0 != this && p0.fireTouchPad.isActionDown();
			fireDown = forceShoot;
		}

		if (!rigidbody.isKinematic) {
			Move(jumpDown);
		}
		lastJumpDown = jumpDown;

		if (fireDown && !lastFireDown) {
			Fire();
		}
		lastFireDown = fireDown;
	}

	void UpdateGlows (bool moveDown, bool jumpDown, bool fireDown) {
		if (moveDown != lastMoveDown) {
			if (moveDown) Game.game.GlowMoveSprite(); else Game.game.EndGlowMoveSprite();
		}
		if (jumpDown != lastJumpDown) {
			if (jumpDown) Game.game.GlowJumpSprite(); else Game.game.EndGlowJumpSprite();
		}
		if (fireDown != lastFireDown) {
			if (fireDown) Game.game.GlowFireSprite(); else Game.game.EndGlowFireSprite();
		}
		lastMoveDown = moveDown;
	}

	/// <summary>
	/// Walks by the pads, jumps, falls, and lands on or stops at solid colliders found by raycasts.
	/// The rigidbody then moves by the velocity.
	/// </summary>
	void Move (bool jumpDown) {
		PlayerMovementControl m = movementControl;
		float dt = Time.deltaTime;
		Bounds b = collider.bounds;
		float halfWidth = b.extents.x;
		float halfHeight = b.extents.y;

		float speed = m.walkSpeed;
		if (Game.game.playerAttributeSpeedIncrease) {
			speed *= m.speedIncreaseFactor;
		}
		float vx = 0.0f;
		if (moveLeft) {
			vx = -speed;
			playerFacingLeft = true;
		} else if (moveRight) {
			vx = speed;
			playerFacingLeft = false;
		}

		// walls: stop against them, flush with the wall
		float dl = CastSolid(b.center, Vector3.left, halfWidth + skin + speed * dt);
		float dr = CastSolid(b.center, Vector3.right, halfWidth + skin + speed * dt);
		touchingLeftWall = dl >= 0 && dl <= halfWidth + skin;
		touchingRightWall = dr >= 0 && dr <= halfWidth + skin;
		if (vx < 0 && dl >= 0 && dl - halfWidth <= -vx * dt + skin) {
			transform.position -= new Vector3(dl - halfWidth, 0, 0);
			vx = 0.0f;
		}
		if (vx > 0 && dr >= 0 && dr - halfWidth <= vx * dt + skin) {
			transform.position += new Vector3(dr - halfWidth, 0, 0);
			vx = 0.0f;
		}

		// jumps: from the ground, or once in the air with the double jump power-up
		if (jumpDown && !lastJumpDown) {
			if (grounded) {
				m.verticalSpeed = m.jumpSpeed;
				grounded = false;
				jumping = true;
			} else if (doubleJumpActivated) {
				doubleJumpActivated = false;
				m.verticalSpeed = m.jumpSpeed;
				jumping = true;
				PickupManager.manager.SpawnDoubleJumpParticles(transform.position);
			}
		}
		// pressure jump (the normal jump setting off): letting go of the pad cuts the rise
		if (jumping && !jumpDown && m.verticalSpeed > 0 && !SaveSystem.PrefsNormalJumpOn()) {
			m.verticalSpeed *= 0.5f;
			jumping = false;
		}

		if (!grounded) {
			m.verticalSpeed = Mathf.Max(m.verticalSpeed - m.gravity * dt, -m.maxFallSpeed);
		}

		// ground: a ray down from the middle of the body; landing snaps the feet onto the surface
		grounded = false;
		if (m.verticalSpeed <= 0) {
			float dg = CastSolid(b.center, Vector3.down, halfHeight + skin - m.verticalSpeed * dt);
			if (dg >= 0) {
				transform.position += new Vector3(0, halfHeight - dg, 0);
				m.verticalSpeed = 0.0f;
				grounded = true;
				jumping = false;
			}
		}

		rigidbody.velocity = new Vector3(vx, m.verticalSpeed, 0);

		running = vx != 0 && grounded;
		playerAnimator.SetBool("Run", running);
		playerAnimator.SetBool("Jump", !grounded);

		UpdateLedgeDistance(collider.bounds, halfWidth, halfHeight);
	}

	/// <summary>
	/// Signed x distance, behind the player, that followers may stand at: up to the nearest wall
	/// or, on the ground, the last point that still has ground under it.
	/// </summary>
	void UpdateLedgeDistance (Bounds b, float halfWidth, float halfHeight) {
		float behind = playerFacingLeft ? 1.0f : -1.0f;
		float ledge = ledgeSearchDistance;
		float wall = CastSolid(b.center, new Vector3(behind, 0, 0), ledgeSearchDistance);
		if (wall >= 0) {
			ledge = Mathf.Max(0.0f, wall - halfWidth);
		}
		if (grounded) {
			for (float d = ledgeStep; d <= ledge; d += ledgeStep) {
				if (CastSolid(b.center + new Vector3(behind * d, 0, 0), Vector3.down, halfHeight + skin) < 0) {
					ledge = d - ledgeStep;
					break;
				}
			}
		}
		ledgeDistance = behind * ledge;
	}

	/// <summary>
	/// Distance to the nearest solid collider along dir, or -1: solid is a collider that is not a
	/// trigger, has no rigidbody and is not an enemy (floors, platforms, walls).
	/// </summary>
	float CastSolid (Vector3 origin, Vector3 dir, float distance) {
		float nearest = -1.0f;
		foreach (RaycastHit hit in Physics.RaycastAll(origin, dir, distance)) {
			if (hit.collider.isTrigger || hit.collider.attachedRigidbody != null || hit.collider.tag == "Enemy") {
				continue;
			}
			if (nearest < 0 || hit.distance < nearest) {
				nearest = hit.distance;
			}
		}
		return nearest;
	}

	void Update () {
		if (leader && !Game.isPaused() && (running || !grounded)) {
			formerPositions.Insert(0, transform.position);
			formerDirections.Insert(0, moveLeft ? 1 : (moveRight ? -1 : 0));
			formerJumps.Insert(0, !grounded);
			formerRuns.Insert(0, running);
			if (formerPositions.Count > maxFormerFrames) {
				formerPositions.RemoveAt(maxFormerFrames);
				formerDirections.RemoveAt(maxFormerFrames);
				formerJumps.RemoveAt(maxFormerFrames);
				formerRuns.RemoveAt(maxFormerFrames);
			}
		}
	}

	void LateUpdate () {
		// the model faces left unflipped
		if (playerModel != null) {
			playerModel.transform.position = transform.position + playerModelOffset;
			Vector3 s = playerModel.transform.localScale;
			playerModel.transform.localScale = new Vector3(playerFacingLeft ? Mathf.Abs(s.x) : -Mathf.Abs(s.x), s.y, s.z);
		}
	}

	void Fire () {
		if (gunProjectileProto == null) {
			// melee: the clip calls StartMelee and FinishMelee
			playerAnimator.SetBool("Shoot", true);
			return;
		}
		if (projectileCount >= maxProjectiles) {
			return;
		}

		Vector3 position = gunObject != null ? gunObject.transform.position : transform.position;
		GameObject clone = (GameObject)Instantiate(gunProjectileProto, position, gunProjectileProto.transform.rotation);
		clone.SetActive(true);
		Projectile projectile = clone.GetComponent<Projectile>();
		projectile.prototype = false;
		projectile.player = this;
		projectile.followerProjectile = !leader;
		projectile.speed = playerFacingLeft ? -Mathf.Abs(projectile.speed) : Mathf.Abs(projectile.speed);
		if (projectile.joystick != null) {
			projectile.joystick = moveTouchPad;
			projectile.joystickFire = fireTouchPad;
		}
		projectile.costumeNumber = "c" + costumeEquipped;
		projectile.criticalHitChance = CriticalHitChance();
		projectile.isDeathProjectile = type == Type.Death;
		if (projectile.upgradeObject != null) {
			projectile.upgradeObject.SetActive(fullyUpgraded);
		}
		if (projectile.bulletLarge != null && projectile.bulletSmall != null) {
			if (Game.game.playerAttributeStrengthIncrease) {
				projectile.SetTypeLarge();
			} else {
				projectile.SetTypeSmall();
			}
		}
		projectile.AddInitialForce(playerFacingLeft ? -1 : 1, rigidbody.velocity.x);

		// the line's own shots pass through the line
		foreach (Transform t in Game.game.playersInGame) {
			Physics.IgnoreCollision(clone.collider, t.collider);
		}

		projectileCount++;
		playerAnimator.SetBool("Shoot", true);
	}

	int CriticalHitChance () {
		return upgradeLevel * criticalHitChancePerUpgrade;
	}

	public void StartMelee () {
		if (meleeAttack != null) {
			Vector3 p = meleeAttack.transform.localPosition;
			meleeAttack.transform.localPosition = new Vector3(playerFacingLeft ? -Mathf.Abs(p.x) : Mathf.Abs(p.x), p.y, p.z);
			meleeAttack.damage = Game.game.playerAttributeStrengthIncrease ? meleeDamage * 2 : meleeDamage;
			meleeAttack.criticalHitChance = CriticalHitChance();
			meleeAttack.collider.enabled = true;
		}
		if (type == Type.Death) {
			PickupManager.manager.SpawnDeathAttackFire(meleeAttack != null ? meleeAttack.transform.position : transform.position, fullyUpgraded, playerFacingLeft);
		}
	}

	public void FinishMelee () {
		if (meleeAttack != null) {
			meleeAttack.collider.enabled = false;
		}
		playerAnimator.SetBool("Shoot", false);
	}

	public void FinishedShootingProjectile () {
		playerAnimator.SetBool("Shoot", false);
	}

	public void RemoveProjectile () {
		projectileCount = Mathf.Max(0, projectileCount - 1);
	}

	// a returning shot was caught
	public void FinishShot () {
		RemoveProjectile();
		FinishedShootingProjectile();
	}

	public void UnHittable () {
		unhittableUntil = Time.time + unhittableTime;
	}

	/// <summary>
	/// The pickle shield takes the hit; otherwise the leader leaves the line and the next one
	/// leads, and with nobody left the game is over. The damage does not matter: a hit costs one
	/// character.
	/// </summary>
	public void Hit (int damage) {
		if (type == Type.GolfCart || Game.gameOver || Game.gameWon || Time.time < unhittableUntil) {
			return;
		}

		if (Game.game.playerAttributeShieldIncrease) {
			PickupManager.manager.SpawnPickleShieldExplosion(transform.position);
			Game.game.FinishPowerUpShield();
			UnHittable();
			return;
		}

		Game.game.playersInGame.Remove(transform);
		if (Game.game.playersInGame.Count == 0) {
			rigidbody.velocity = Vector3.zero;
			Game.GameOver();
			return;
		}

		leader = false;
		Player next = Game.game.playersInGame[0].GetComponent<Player>();
		next.MakeLeader();
		next.UnHittable();
		Game.game.updatePortraitTo(TypeToName(next.type));

		Destroy(playerModel);
		Destroy(gameObject);
	}

	public void MakeLeader () {
		leader = true;
		gameObject.tag = "Player";
		rigidbody.isKinematic = false;
		forceShoot = false;
		lastFollowedIndex = 0;
		ClearFrames();
	}

	public void BeginTagSound () {
		string characterName = TypeToUpperCaseName(type);
		AudioClip clip = (AudioClip)Resources.Load("Audio/" + characterName + "/sfx_" + characterName.ToLower() + "_taggedin1");
		if (clip != null) {
			Game.game.PlayOneShotClip(clip);
		}
	}

	int FrameIndex (int framesBack) {
		return Mathf.Max(0, Mathf.Min(framesBack, formerPositions.Count - 1));
	}

	public Vector3 GetFollowerPosition (int framesBack) {
		if (formerPositions.Count == 0) {
			return transform.position;
		}
		return formerPositions[FrameIndex(framesBack)];
	}

	// 1 left, -1 right, 0 standing
	public int GetFormerDirection (int framesBack) {
		if (formerDirections.Count == 0) {
			return 0;
		}
		return formerDirections[FrameIndex(framesBack)];
	}

	public bool GetFollowerJump (int framesBack) {
		if (formerJumps.Count == 0) {
			return false;
		}
		return formerJumps[FrameIndex(framesBack)];
	}

	public bool GetFollowerRun (int framesBack) {
		if (formerRuns.Count == 0) {
			return false;
		}
		return formerRuns[FrameIndex(framesBack)];
	}

	public void ClearFrames () {
		formerPositions.Clear();
		formerDirections.Clear();
		formerJumps.Clear();
		formerRuns.Clear();
	}

	// The ScoreSystem.CharacterNames spelling, which save keys and sound paths use.
	public static string TypeToName (Player.Type type) {
		return type.ToString();
	}

	public static string TypeToUpperCaseName (Player.Type type) {
		return type.ToString();
	}

	public static Player.Type NameToType (string name) {
		return (Player.Type)System.Enum.Parse(typeof(Player.Type), name);
	}
}
