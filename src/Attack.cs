/*
 * Damage trigger for enemy hits. When a collider tagged Enemy enters, its NPC is hit once,
 * possibly as a critical. hitObjects is emptied every second, so an enemy that stays inside is hit
 * at most once per second. A timed attack disables its own collider when time runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attack : MonoBehaviour {
 #region Statics

 public bool destroyOnHit = false;

 public bool timed = false;

 public bool isDeathAttack = false;

 public float time = 0.0f;

 public int damage = 200;

 private float clearHitObjectsDelay = 1f;

 [HideInInspector]
 public int criticalHitChance = 0;

 /// <summary>
 /// Enemies already hit in the current one-second window.
 /// </summary>
 private List<Transform> hitObjects = new List<Transform>();

 #endregion

 #region Functions

 void Update() {
  if(timed) {
   time -= Time.deltaTime;

   if(time <= 0) {
    transform.collider.enabled = false;
   }
  }

  clearHitObjectsDelay -= Time.deltaTime;

  if(clearHitObjectsDelay <= 0) {
   clearHitObjectsDelay = 1f;
   hitObjects.Clear();
  }
 }

 void OnHitEnemy(NPC character) {
  // Index 0 means a normal hit and index 1 a critical; for example, criticalHitChance 20 gives
  // weights 80 and 20.
  int selectedIndex = Game.BiasedRandom(new int[] { 100 - criticalHitChance, criticalHitChance });

  if(selectedIndex == 0 || criticalHitChance == 0) {
   character.Hit(damage, isDeathAttack);
  } else {
   // The critical hit adds damage times the factor and truncates to int; with damage 200 the
   // result is 200 + 200 * factor.
   character.Hit((int)(damage + damage * Player.criticalHitFactor), isDeathAttack);

   PickupManager.manager.SpawnCriticalHitParticle(transform.position);
  }
 }

 void OnTriggerEnter(Collider other) {
  if(other.tag == "Enemy" && hitObjects.Contains(other.transform) == false) {
   NPC character = other.gameObject.GetComponent<NPC>();

   if(character != null) {
    OnHitEnemy(character);
    
    hitObjects.Add(other.transform);
   }

   // Destruction happens on any Enemy-tagged entry not yet hit, even one without an NPC component.
   if(destroyOnHit) {
    Destroy(gameObject);
   }
  }
 }

 #endregion
}
