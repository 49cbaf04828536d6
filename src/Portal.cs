/*
 * Runs one green or purple portal that opens at set spots in the level and, when the leading
 * character touches it, creates a randomly chosen unlocked character. Update decides when a closed
 * portal may reopen, using per-level delays and caps from the spawn controller plus tutorial
 * steps. RandomlyMovePortal picks the spot, and the tk2d intro animation, finished in Done, turns
 * on the trigger collider. OnTriggerEnter counts closures, picks a character not already in play
 * and hands off to ActivatePortalWithPlayerType, which swaps (green) or adds (purple) a character
 * in game.playersInGame and plays the outro. The outro's end in Done sets respawn, which restarts
 * the cycle, and the golf cart methods reuse the same swap path to restore a saved leader.
 */
using System.Collections.Generic;
using UnityEngine;

public class Portal : MonoBehaviour {
  /// <summary>
  /// Time of the last character swap; OnTriggerEnter ignores touches within 0.1 s of it, so one
  /// contact cannot trigger two swaps.
  /// </summary>
  private float lastSwitchTime;

  public Game game;
  public string portalType;

  /// <summary>
  /// Seconds a closed portal waits after its last open or close before it may open again; for
  /// purple portals it is overwritten from the current level's settings.
  /// </summary>
  public float portalDelay;

  public tk2dAnimatedSprite animationSprite;
  public GameObject animationFBX;
  public GameObject prefabExplosion;
  public GameObject prefabMordecai;
  public GameObject prefabRigby;
  public GameObject prefabPops;
  public GameObject prefabSkips;
  public GameObject prefabMargaret;
  public GameObject prefabBabyDucks;
  public GameObject prefabEileen;
  public GameObject prefabMuscleMan;
  public GameObject prefabThomas;
  public GameObject prefabBenson;
  public GameObject prefabGolfCart;
  public GameObject prefabGuardian;
  public GameObject prefabGary;
  public GameObject prefabTechmo;
  public GameObject prefabHiFiveGhost;
  public GameObject prefabDeath;

  public GameObject portalsContainer;
  public GameObject portalClosedParticles;
  /// <summary>
  /// Type of the leader that the golf cart replaced, saved by ActivateGolfCart so EndGolfCart can
  /// bring that character back.
  /// </summary>
  public Player.Type previousLeader;

  public GameObject tutorialGreenPortal;
  public GameObject tutorialPurplePortal;

  /// <summary>
  /// Objects tagged Attack, gathered in OnEnable; FindProjectile hands them out by name as
  /// projectile templates for new characters.
  /// </summary>
  private GameObject[] projectiles;

  /// <summary>
  /// Where the portal last appeared; RandomlyMovePortal tries to avoid a spot within minDistance of
  /// it on either axis.
  /// </summary>
  private Vector3 lastPortalPosition = Vector3.zero;
  private List<Transform> portals = new List<Transform>();
  /// <summary>
  /// In world units: a candidate spot is rejected if its x or its y lies within this distance of
  /// the last position.
  /// </summary>
  private float minDistance = 3;
  /// <summary>
  /// Player-list limit: purple portals open only while fewer than this many characters are in play,
  /// and purple touches are refused when more than this many are indexed.
  /// </summary>
  private int Max = 4;

  /// <summary>
  /// Static, so both counts are shared by every portal, green and purple alike; they drive the
  /// all-green achievement check.
  /// </summary>
  private static int greenPortalCount = 0;
  private static int purplePortalCount = 0;
  private int randomIndex;
  private float lastPortalSpawn;
  /// <summary>
  /// Set when the portal is closed and may reopen; purple portals start with it set, green ones
  /// only get it when an outro finishes.
  /// </summary>
  private bool respawn;
  /// <summary>
  /// Makes the purple delay reload from the level settings happen on the first unpaused frame only.
  /// </summary>
  private bool updateDelay;
  /// <summary>
  /// Seconds of unpaused, unfinished play counted in Update; a purple portal may not open until it
  /// reaches portalInitialDelay.
  /// </summary>
  private float totalTime;
  private float portalInitialDelay;
  /// <summary>
  /// Maximum purple openings per level; portalCount counts openings since StartNewLevel.
  /// </summary>
  private int portalCap;
  private int portalCount;

  private bool paused;

  private void OnEnable() {
    animationSprite.animationCompleteDelegate = Done;
    // OnEnable runs before Start, so this list is filled before Start deactivates its entries;
    // FindGameObjectsWithTag returns only active objects.
    projectiles = GameObject.FindGameObjectsWithTag("Attack");
  }

  private void OnDisable() {
  }

  /// <summary>
  /// Receives every finished clip of the sprite and acts only on this portal's intro and outro,
  /// named from portalType, e.g. Portal_Green_Intro. After the intro the sprite gives way to the 3D
  /// model and the trigger collider turns on; after the outro the portal is marked ready to reopen
  /// and the delay restarts from now.
  /// </summary>
  public void Done(tk2dAnimatedSprite sprite, int clipid) {
    if (clipid == sprite.GetClipIdByName("Portal_" + portalType + "_Intro")) {
      animationSprite.gameObject.SetActive(false);
      animationFBX.SetActive(true);
      collider.enabled = true;
    }

    if (clipid == sprite.GetClipIdByName("Portal_" + portalType + "_Outro")) {
      animationSprite.gameObject.SetActive(false);
      respawn = true;
      lastPortalSpawn = Time.time;
    }
  }

  private void Start() {
    // Collects spawn spots: direct children of portalsContainer whose names contain Portal.
    foreach (Transform child in portalsContainer.transform) {
      if (child.name.Contains("Portal")) {
        portals.Add(child);
      }
    }

    // Deactivates every gathered attack object except GolfCartAttack, so the inactive ones serve
    // only as templates.
    foreach (GameObject projectile in projectiles) {
      if (projectile.name != "GolfCartAttack") {
        projectile.SetActive(false);
      }
    }

    // Purple portals begin ready to open; green ones wait for an outro.
    if (portalType == "Purple") {
      respawn = true;
    }

    lastPortalSpawn = Time.time;

    // Clears the shared counts, so any portal's Start resets them for both colors.
    greenPortalCount = 0;
    purplePortalCount = 0;

    // Replaces the default of 2 used in Update's purple player check.
    totalCharactersUnlocked = ScoreSystem.TotalCharactersUnlocked();

    StartNewLevel();
  }

  /// <summary>
  /// For purple portals, loads the current level's initial delay, rate and cap and resets the
  /// opening count. Backdating lastPortalSpawn by the initial delay counts that time toward the
  /// rate wait; e.g. initial delay 3 and rate 5 at time 10 give 7, so the rate check alone would
  /// pass at time 12.
  /// </summary>
  void StartNewLevel() {
    if (portalType == "Purple") {
      portalCount = 0;
      portalInitialDelay = Game.game.spawnController.levels[SpawnController.currentLevel].purplePortalInitialDelay;
      portalDelay = Game.game.spawnController.levels[SpawnController.currentLevel].purplePortalRate;
      portalCap = Game.game.spawnController.levels[SpawnController.currentLevel].purplePortalCap;
      lastPortalSpawn = Time.time - portalInitialDelay;
    }
  }

  private int totalCharactersUnlocked = 2;

  /// <summary>
  /// Does nothing while paused, won or lost. A portal opens only when respawn is set, canAnimate
  /// has been set by the purple, tutorial or green rules below, portalDelay seconds have passed
  /// since lastPortalSpawn, and the player-count check passes.
  /// </summary>
  private void Update() {

    if (Game.isPaused()) {
      return;
    }

    if (Game.gameWon || Game.gameOver) {
      return;
    }

    totalTime += Time.deltaTime;

    // figure out delay

    if (!updateDelay) {
      updateDelay = true;
      if (portalType == "Purple") {
        portalDelay = Game.game.spawnController.levels[SpawnController.currentLevel].purplePortalRate;
      }
    }

    if (respawn && !Game.gameOver && !Game.gameWon) {
      bool canAnimate = false;
      if (portalType == "Purple") {
        // Purple waits until totalTime reaches the level's initial delay and stops after portalCap
        // openings.
        if (totalTime >= portalInitialDelay && portalCount < portalCap) {
          canAnimate = true;
          if (ScoreSystem.CurrentLevel == 2 && Tutorial.TutorialOn() && Tutorial.currentStep == 8) {
            Tutorial.AdvanceStep();
          }

          // In chapter 1 level 6 at tutorial step 14 this keeps the portal closed; the green
          // branch has the same check.
          if (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 6 && Tutorial.currentStep == 14) {
            canAnimate = false;
          }
          // fast track the first portal
          if (portalCount == 0) {
            // Backdates the timer so the delay check below passes in this same frame; e.g. delay 5
            // at time 20 gives 14.9, a gap of 5.1.
            lastPortalSpawn = Time.time - portalDelay - 0.1f;
          }
        }
      }

      // In level 2 with the tutorial on, a purple cap of 0 still lets a portal open after step 8,
      // and the tutorial moves on one step when it opens. Step 14 is excluded.
      bool tutorialPortal = false;
      if (portalType == "Purple" && portalCap == 0 && ScoreSystem.CurrentLevel == 2 && Tutorial.TutorialOn() && Tutorial.currentStep > 8) {
        if (Tutorial.currentStep != 14) {
          canAnimate = true;
          tutorialPortal = true;
        }
      }

      if (portalType == "Green") {
        // && binds tighter than ||, so this passes when the tutorial is off, from level 2 on, in
        // chapter 2 or later, or with the tutorial on at step 6 once the level timer exceeds 17.
        if (!Tutorial.TutorialOn() || ScoreSystem.CurrentLevel >= 2 || (Tutorial.TutorialOn() && Tutorial.currentStep == 6 && Game.game.spawnController.levelTimer > 17 ||
                                                                        ScoreSystem.CurrentChapter > 1)) {
          canAnimate = true;

          if (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 6 && Tutorial.currentStep == 14) {
            canAnimate = false;
          }

          // Reached on any frame in chapter 1 level 1 where respawn is set and the checks above
          // pass, whether or not the delay check below then opens the portal.
          if (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 1) {
            Tutorial.AdvanceStep();
          }
        }
      }

      if (canAnimate) {
        if (Time.time - lastPortalSpawn >= portalDelay) {
          // && binds tighter than ||, so green portals always pass; purple ones need fewer than
          // Max characters in play and fewer than the unlocked count, e.g. 3 unlocked with 3 in
          // play keeps it closed.
          if (game.playersInGame.Count < Max && game.playersInGame.Count < totalCharactersUnlocked && portalType == "Purple" || portalType == "Green") {
            lastPortalSpawn = Time.time;
            // Clearing respawn stops further opening attempts until the next outro ends.
            respawn = false;

            RandomlyMovePortal();
            // Counts toward portalCap; after the first opening the fast track above no longer
            // applies.
            portalCount++;

            animationFBX.SetActive(false);
            animationSprite.gameObject.SetActive(true);
            animationSprite.Play("Portal_" + portalType + "_Intro");

            if (tutorialPortal) {
              Tutorial.AdvanceStep();
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// Opens the portal at a given spot instead of a random one, keeping its own z. It bypasses
  /// Update's delay, cap and tutorial checks but resets the timer and respawn the same way.
  /// </summary>
  public void MoveToPosition(Vector3 position) {
    lastPortalSpawn = Time.time;
    respawn = false;

    transform.position = new Vector3(position.x, position.y, transform.position.z);
    lastPortalPosition = transform.position;

    animationFBX.SetActive(false);
    animationSprite.gameObject.SetActive(true);
    animationSprite.Play("Portal_" + portalType + "_Intro");
  }

  void RandomlyMovePortal() {
    // Random.Range with ints excludes the max, so each collected spot is equally likely; with no
    // spots collected the indexing throws.
    Transform t = portals[Random.Range(0, portals.Count)];

    float x = t.position.x;
    float y = t.position.y;

    // The body runs once: the increment resets keepRepeatingX, so at most one re-pick happens and
    // that pick is kept even if it is also close. E.g. with the last spot at (0,0), a spot at
    // (5,1) is re-picked because its y is within 3. With a single spot the check is skipped.
    for (bool keepRepeatingX = true; keepRepeatingX && portals.Count > 1; keepRepeatingX = false) {
      if (x > lastPortalPosition.x - minDistance && x < lastPortalPosition.x + minDistance || y > lastPortalPosition.y - minDistance &&
          y < lastPortalPosition.y + minDistance) {
        keepRepeatingX = true;
        t = portals[Random.Range(0, portals.Count)];
        x = t.position.x;
        y = t.position.y;
      }
    }

    //if tutorial purple level
    if (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 2 && portalType == "Purple") {
      // Chapter 1 level 2 purple portals use the fixed tutorial marker, overriding the random
      // pick.
      x = tutorialPurplePortal.transform.position.x;
      y = tutorialPurplePortal.transform.position.y;
    }

    if (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 1 && portalType == "Green" && Tutorial.currentStep == 7) {
      // In chapter 1 level 1 at tutorial step 7 the green portal uses its fixed tutorial marker.
      x = tutorialGreenPortal.transform.position.x;
      y = tutorialGreenPortal.transform.position.y;
    }

    Vector3 pos = new Vector3(x, y, transform.position.z);

    transform.position = pos;
    // Stored after the tutorial overrides, so the next distance check compares against the spot
    // actually used.
    lastPortalPosition = transform.position;

    if (portalType == "Purple") {
      AudioClip whooshEffect = (AudioClip)Resources.Load("Audio/sfx_item_portalpurple_appear");
      Game.game.PlaySoundClipOneShot(whooshEffect);
    }
  }

  /// <summary>
  /// Returns the first gathered Attack object with exactly this name, or null, which is then
  /// assigned as the new character's template.
  /// </summary>
  GameObject FindProjectile(string name) {
    foreach (GameObject projectile in projectiles) {
      if (projectile.name == name) {
        return projectile;
      }
    }
    return null;
  }

  /// <summary>
  /// Removes playersInGame[0], where ActivateGolfCart put the cart, with a puff destroyed after
  /// 1.25 s. If the list is then empty, previousLeader is recreated at the cart's place through
  /// ActivatePortalWithPlayerType, which on a green portal also destroys the cart; otherwise the
  /// cart and its model are destroyed here.
  /// </summary>
  public void EndGolfCart() {
    Transform player = Game.game.playersInGame[0];
    GameObject p1Puff = Instantiate(prefabExplosion, player.position, Quaternion.identity) as GameObject;
    Destroy(p1Puff, 1.25f);

    game.playersInGame.Remove(player);

    if (game.playersInGame.Count == 0) {
      ActivatePortalWithPlayerType(previousLeader, player);
    } else {
      Destroy(player.gameObject.GetComponent<Player>().playerModel);
      Destroy(player.gameObject);
    }
  }

  /// <summary>
  /// Creates the golf cart at the current leader's spot and inserts it at the front of
  /// playersInGame, so other methods read it as playersInGame[0]; the old leader stays in the list
  /// and its type is saved in previousLeader.
  /// </summary>
  public void ActivateGolfCart() {
    GameObject prefab;
    GameObject golfCart = null;

    Transform mainPlayer = Game.game.playersInGame[0];
    prefab = Instantiate(prefabGolfCart) as GameObject;
    prefab.transform.localPosition = mainPlayer.localPosition;
    golfCart = prefab;

    var targetPos = mainPlayer.position;
    previousLeader = mainPlayer.gameObject.GetComponent<Player>().type;
    game.playersInGame.Insert(0, golfCart.transform);
    Transform newLeader = game.playersInGame[0];
    newLeader.position = targetPos;
    newLeader.gameObject.GetComponent<Player>().BeginTagSound();
  }

  /// <summary>
  /// Creates a character of the given type at otherTransform's local position; Skips, MuscleMan,
  /// Gary and Death get no projectile template here.
  /// </summary>
  public void ActivatePortalWithPlayerType(Player.Type playerType, Transform otherTransform) {
    GameObject prefab;
    GameObject newCharacter = null;
    switch (playerType) {
      case Player.Type.Mordecai:
        prefab = Instantiate(prefabMordecai) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileMordecai");
        newCharacter = prefab;
        break;
      case Player.Type.Rigby:
        prefab = Instantiate(prefabRigby) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileRigby");
        newCharacter = prefab;
        break;
      case Player.Type.Pops:
        prefab = Instantiate(prefabPops) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectilePops");
        newCharacter = prefab;
        break;
      case Player.Type.Skips:
        prefab = Instantiate(prefabSkips) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        newCharacter = prefab;
        break;
      case Player.Type.Margaret:
        prefab = Instantiate(prefabMargaret) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileMargaret");
        newCharacter = prefab;
        break;
      case Player.Type.BabyDucks:
        prefab = Instantiate(prefabBabyDucks) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileBabyDucks");
        newCharacter = prefab;
        break;
      case Player.Type.Eileen:
        prefab = Instantiate(prefabEileen) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileEileen");
        newCharacter = prefab;
        break;
      case Player.Type.MuscleMan:
        prefab = Instantiate(prefabMuscleMan) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        newCharacter = prefab;
        break;
      case Player.Type.Thomas:
        prefab = Instantiate(prefabThomas) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileThomas");
        newCharacter = prefab;
        break;
      case Player.Type.Benson:
        prefab = Instantiate(prefabBenson) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileBenson");
        newCharacter = prefab;
        break;
      case Player.Type.Guardian:
        prefab = Instantiate(prefabGuardian) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileGuardian");
        newCharacter = prefab;
        break;
      case Player.Type.Gary:
        prefab = Instantiate(prefabGary) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        newCharacter = prefab;
        break;
      case Player.Type.Techmo:
        prefab = Instantiate(prefabTechmo) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileTechmo");
        newCharacter = prefab;
        break;
      case Player.Type.HighFiveGhost:
        prefab = Instantiate(prefabHiFiveGhost) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        prefab.GetComponent<Player>().gunProjectileProto = FindProjectile("ProjectileHighFiveGhost");
        newCharacter = prefab;
        break;
      case Player.Type.Death:
        prefab = Instantiate(prefabDeath) as GameObject;
        prefab.transform.localPosition = otherTransform.localPosition;
        newCharacter = prefab;
        break;
    }

    // Green swaps: otherTransform leaves the list and the new character is appended. Whatever is
    // then at index 0 becomes leader at the old spot: the new character if it was alone, otherwise
    // the first remaining character, with the new one placed there too. Input direction, velocity
    // and, except for Pops, Guardian and HighFiveGhost, vertical speed carry over before the
    // replaced character is destroyed.
    if (portalType == "Green") {
      var targetPos = otherTransform.position;
      game.playersInGame.Remove(otherTransform);
      game.playersInGame.Add(newCharacter.transform);
      Transform newLeader = game.playersInGame[0];
      newLeader.position = targetPos;
      newCharacter.transform.position = targetPos;
      newCharacter.gameObject.GetComponent<Player>().lastFollowerPosition = targetPos;

      newLeader.gameObject.GetComponent<Player>().BeginTagSound();
      newLeader.gameObject.GetComponent<Player>().UnHittable();
      newLeader.gameObject.GetComponent<Player>().MakeLeader();
      game.updatePortraitTo(Player.TypeToName(newLeader.GetComponent<Player>().type));

      newLeader.gameObject.GetComponent<Effects>().Teleport();
      newLeader.gameObject.GetComponent<Player>().moveTouchPad.movingRight = otherTransform.gameObject.GetComponent<Player>().moveTouchPad.movingRight;
      newLeader.gameObject.GetComponent<Player>().moveTouchPad.movingLeft = otherTransform.gameObject.GetComponent<Player>().moveTouchPad.movingLeft;
      newLeader.gameObject.GetComponent<Player>().rigidbody.isKinematic = false;
      newLeader.gameObject.GetComponent<Player>().rigidbody.velocity = otherTransform.gameObject.rigidbody.velocity;
      if (otherTransform.gameObject.GetComponent<Player>().movementControl != null) {
        if (newLeader.gameObject.GetComponent<Player>().type != Player.Type.Pops && newLeader.gameObject.GetComponent<Player>().type != Player.Type.Guardian && newLeader.gameObject.GetComponent<Player>().type != Player.Type.HighFiveGhost) {
          newLeader.gameObject.GetComponent<Player>().movementControl.verticalSpeed = otherTransform.gameObject.GetComponent<Player>().movementControl.verticalSpeed;
        }
      }

      Destroy(otherTransform.gameObject.GetComponent<Player>().playerModel);
      Destroy(otherTransform.gameObject);
      portalClosedParticles.SetActive(true);
      // Rewinding to time 0 before Play restarts the burst from its beginning each close.
      portalClosedParticles.GetComponent<ParticleSystem>().time = 0f;
      portalClosedParticles.GetComponent<ParticleSystem>().Play();
    }

    // Purple adds: the new character joins the end of the list at the portal's own position and
    // nobody is removed.
    if (portalType == "Purple") {
      game.playersInGame.Add(newCharacter.transform);
      newCharacter.transform.position = transform.position;
      newCharacter.transform.gameObject.GetComponent<Effects>().TeleportPurple();
      newCharacter.gameObject.GetComponent<Player>().lastFollowerPosition = transform.position;

      portalClosedParticles.SetActive(true);
      portalClosedParticles.GetComponent<ParticleSystem>().time = 0f;
      portalClosedParticles.GetComponent<ParticleSystem>().Play();
    }

    // Starts the 0.1 s guard checked by OnTriggerEnter; the outro's end in Done sets respawn.
    lastSwitchTime = Time.time;
    animationSprite.Play("Portal_" + portalType + "_Outro");
    animationFBX.SetActive(false);
    animationSprite.gameObject.SetActive(true);

    // play sound
    if (portalType == "Green") {
      AudioClip whooshEffect = (AudioClip)Resources.Load("Audio/sfx_item_portal_close");
      Game.game.PlaySoundClipOneShot(whooshEffect);
    }
    if (portalType == "Purple") {
      AudioClip whooshEffect = (AudioClip)Resources.Load("Audio/sfx_item_portalpurple_close");
      Game.game.PlaySoundClipOneShot(whooshEffect);
    }

    // The collider stays off until the next intro finishes in Done.
    collider.enabled = false;
  }

  // When the player runs into the portal.
  private void OnTriggerEnter(Collider other) {
    if (Game.isPaused()) {
      return;
    }

    if (Game.gameWon || Game.gameOver) {
      return;
    }

    // Reacts only to the leading player, once the game has spawned one, and at least 0.1 s after
    // the previous swap.
    if (other.gameObject.tag == "Player" && !Game.gameOver && other.gameObject.GetComponent<Player>().leader && Game.spawnedPlayer && Time.time - lastSwitchTime > 0.1) {

      // Counts every accepted touch, including golf cart closes and purple touches refused below;
      // because of >=, the unlock call repeats on every close after the 150th.
      game.portalsClosed++;

      if (game.portalsClosed >= 150) {
        SaveSystem.UnlockAchievementId(SaveSystem.RSGT_theseghostsaretoast);
      }

      // While the golf cart is active a green portal only closes: outro, sound and collider off,
      // with no swap and no character counts.
      if (game.activatedPowerUpGolfCart && portalType == "Green") {
        animationSprite.Play("Portal_" + portalType + "_Outro");
        animationFBX.SetActive(false);
        animationSprite.gameObject.SetActive(true);

        // play sound
        AudioClip whooshEffect = (AudioClip)Resources.Load("Audio/sfx_item_portal_close");
        Game.game.PlaySoundClipOneShot(whooshEffect);

        collider.enabled = false;
        return;
      }

      // get all other characters on screen
      List<int> charactersOnScreen = new List<int>();
      // Converts each in-play character's type to its ScoreSystem index; types not listed add
      // nothing, so the list can be shorter than playersInGame.
      for (int i = 0; i < game.playersInGame.Count; i++) {
        Player p = game.playersInGame[i].GetComponent<Player>();
        if (p.type == Player.Type.Mordecai) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Mordecai"));
        }
        if (p.type == Player.Type.Rigby) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Rigby"));
        }
        if (p.type == Player.Type.Pops) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Pops"));
        }
        if (p.type == Player.Type.Skips) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Skips"));
        }
        if (p.type == Player.Type.Margaret) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Margaret"));
        }
        if (p.type == Player.Type.BabyDucks) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("BabyDucks"));
        }
        if (p.type == Player.Type.Eileen) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Eileen"));
        }
        if (p.type == Player.Type.MuscleMan) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("MuscleMan"));
        }
        if (p.type == Player.Type.Thomas) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Thomas"));
        }
        if (p.type == Player.Type.Benson) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Benson"));
        }
        if (p.type == Player.Type.Guardian) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Guardian"));
        }
        if (p.type == Player.Type.Gary) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Gary"));
        }
        if (p.type == Player.Type.Techmo) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Techmo"));
        }
        if (p.type == Player.Type.HighFiveGhost) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("HighFiveGhost"));
        }
        if (p.type == Player.Type.Death) {
          charactersOnScreen.Add(ScoreSystem.IndexForCharacter("Death"));
        }
      }

      if (portalType == "Green") {
        greenPortalCount++;

        if (Tutorial.TutorialOn() && Tutorial.currentStep == 7) {
          Game.game.PlayTutorialSuccess();
          Tutorial.AdvanceStep();
        }

        // Equality means this succeeds only on the 50th green close, and only if no purple portal
        // was closed since the counts were last reset.
        if (purplePortalCount == 0 && greenPortalCount == 50) {
          SaveSystem.UnlockAchievementId(SaveSystem.RSGT_imeggscellent);
        }
      }

      if (portalType == "Purple") {
        purplePortalCount++;

        if (Tutorial.TutorialOn() && Tutorial.currentStep == 9 && ScoreSystem.CurrentLevel == 2) {
          Game.game.PlayTutorialSuccess();
          Tutorial.AdvanceStep();
        }

        // Refused purple touches return before ActivatePortalWithPlayerType, so no character is
        // added and the portal stays open with its collider on.
        if (charactersOnScreen.Count > Max) {
          return;
        }
      }

      // figure out which character to randomly present
      List<int> rejectedIndexes = new List<int>();
      int numCharactersUnlocked = ScoreSystem.TotalCharactersUnlocked();
      // Draws an unlocked index. If it is already in play and every unlocked character is in play,
      // green takes the index of the first listed character while purple keeps the duplicate;
      // otherwise draws repeat until one not in play comes up.
      randomIndex = RandomAvailableCharacterIndex();
      if (charactersOnScreen.Contains(randomIndex)) {
        if (charactersOnScreen.Count >= numCharactersUnlocked) {
          if (portalType == "Green") {
            randomIndex = charactersOnScreen[0];
          }
        } else {
          while (charactersOnScreen.Contains(randomIndex)) {
            randomIndex = RandomAvailableCharacterIndex();
            if (!rejectedIndexes.Contains(randomIndex)) {
              rejectedIndexes.Add(randomIndex);
            }
          }
        }
      }

      // The index maps back to a type through the same name table RandomAvailableCharacterIndex
      // scans.
      Player.Type newCharacterType = Player.NameToType(ScoreSystem.CharacterNames[randomIndex]);

      ActivatePortalWithPlayerType(newCharacterType, other.gameObject.transform);
    }
  }


  /// <summary>
  /// Returns a uniformly random index into ScoreSystem.CharacterNames among names the save data
  /// marks unlocked; with none unlocked the list is empty and indexing it throws
  /// ArgumentOutOfRangeException.
  /// </summary>
  int RandomAvailableCharacterIndex() {
    List<int> availableIndexes = new List<int>();
    for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++) {
      if (SaveSystem.CheckCharacterUnlocked(ScoreSystem.CharacterNames[i])) {
        availableIndexes.Add(i);
      }
    }

    int index = availableIndexes[Random.Range(0, availableIndexes.Count)];
    return index;
  }
}
