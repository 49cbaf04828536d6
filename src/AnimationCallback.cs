/*
 * Receives animation events from this object's Animation clips and turns them into game actions.
 * These include showing or hiding this object, its parent, its grandparent or the assigned target,
 * and playing sounds or clips. Other events forward to Game, PickupManager, SaveSystem, or to
 * Player, NPC or Scroller components on the target. Many forwarding methods do nothing when target
 * or Game.game is null. The only state kept across frames is a short countdown: StartRandomSize
 * arms it, and Update drains it and then stops the Animation component.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class AnimationCallback : MonoBehaviour {
 #region Statics

 /// <summary>
 /// Object that the target-based events act on; depending on the event it must carry a Player, NPC
 /// or Scroller component.
 /// </summary>
 public GameObject target;

 /// <summary>
 /// Latches after the first FinishedGrumpyIntro, so a repeated event cannot start a second menu
 /// load.
 /// </summary>
 private bool loadingMenu = false;

 private bool startRandomSize = false;

 /// <summary>
 /// Seconds left before Update stops the animation; only meaningful while startRandomSize is true.
 /// </summary>
 private float randomSizeWaitTime;

 #endregion

 #region Functions

 // Adds an audiosource so we can play audio clips from animations
 void Start() {
  gameObject.AddComponent<AudioSource>();
 }

 void Update() {
  if(startRandomSize) {
   randomSizeWaitTime -= Time.deltaTime;

   // For example, a wait of 0.12 at 60 fps (about 0.0167 per frame) reaches zero after roughly 8
   // frames; clearing the flag first makes the stop happen once.
   if(randomSizeWaitTime <= 0) {
    startRandomSize = false;

    GetComponent<Animation>().Stop();
   }
  }
 }

 public void SetParentInActive() {
  transform.parent.gameObject.SetActive(false);
 }

 public void SetParentParentInActive() {
  transform.parent.parent.gameObject.SetActive(false);
 }

 public void SetSelfInActive() {
  transform.gameObject.SetActive(false);
 }

 public void SetSelfActive() {
  transform.gameObject.SetActive(true);
 }

 public void SetParentActive() {
  transform.parent.gameObject.SetActive(true);
 }

 public void SetTargetActive() {
  target.SetActive(true);
 }

 /// <summary>
 /// With a target set, this hides both the target and this object's parent; with no target, neither
 /// is touched.
 /// </summary>
 public void SetTargetInActive() {
  if(target != null) {
   target.SetActive(false);

   SetParentInActive();
  }
 }

 public void ShowResultsScreen() {
  Game.ShowResultsScreen();
 }

 public void PlayAnimationClipWithName(string clipName) {
  Debug.Log("play animation clip with name " + clipName);

  // Stops and rewinds the current clip, swaps in the named clip, and rewinds again so playback
  // starts at the new clip's first frame.
  transform.gameObject.GetComponent<Animation>().Stop();
  transform.gameObject.GetComponent<Animation>().Rewind();
  transform.gameObject.GetComponent<Animation>().clip = transform.gameObject.GetComponent<Animation>().GetClip(clipName);
  transform.gameObject.GetComponent<Animation>().Rewind();
  transform.gameObject.GetComponent<Animation>().Play();
 }

 public List<AudioClip> audioClips = new List<AudioClip>();

 public void PlayClipAtIndex(int index) {
  // An index at or beyond Count is ignored without error.
  if(index < audioClips.Count) {
   Game.game.PlaySoundClipOneShot(audioClips[index]);
  }
 }

 public void FinishedAchievementBanner() {
  // Reads the id from an AchievementBanner on the direct parent, so this object must sit directly
  // under the banner.
  string achievementId = transform.parent.gameObject.GetComponent<AchievementBanner>().achievementId;

  SaveSystem.RemoveFromAchievementQueue(achievementId);
 }

 public void FinishedHotDogGuyOutro() {
  if(Game.game != null) {
   // Hides the in-game shop before notifying Game and resuming play.
   Game.game.shopInGame.SetActive(false);
   Game.game.FinisedHotDogGuyOutroPurchased();
   Game.Resume();
  }
 }

 public void StartMelee() {
  if(target != null)
   target.GetComponent<Player>().StartMelee();
 }

 public void FinishMelee() {
  if(target != null)
   target.GetComponent<Player>().FinishMelee();
 }

 public void FinishedResultsScreenFinishIconTrigger() {
  if(Game.game != null) {
   Game.game.FinishedResultsScreenFinishIconTrigger();
  }
 }

 public void FinishedResultsScreenGhostIconTrigger() {
  if(Game.game != null) {
   Game.game.FinishedResultsScreenGhostIconTrigger();
  }
 }

 public void FinishedResultsScreenPortalIconTrigger() {
  if(Game.game != null) {
   Game.game.FinishedResultsScreenPortalIconTrigger();
  }
 }

 public void FinishedResultsScreenIntro() {
  if(Game.game != null) {
   Game.game.FinishedResultsScreenIntro();
  }
 }

 public void FinishedResultsScreenOutro() {
  if(Game.game != null) {
   Game.game.FinishedResultsScreenOutro();
  }
 }

 public void TurnOnScaleFromSelection() {
  if(target != null)
   target.GetComponent<Scroller>().scaleFromSelection = true;
 }

 public void FinishedIAPOutro() {
  if(Game.game != null) {
   Game.game.FinishedIAPScreenOutro();
  }
 }

 public void FinishedTitleScreenIntro() {
  // The saved flag limits the IAP warning to the first time the title intro finishes; the Dirty
  // flag is set alongside it.
  if(PlayerPrefs.GetInt("Game_Showed_IAP_Warning") == 0) {
   PlayerPrefs.SetInt("Game_Showed_IAP_Warning", 1);
   PlayerPrefs.SetInt("Game_Showed_IAP_Warning_Dirty", 1);

   Game.game.OpenIAPWarning();
  }

  PlayerPrefs.SetInt("Game_TitleScreenIntroFinished", 1);
 }

 public void FinishedGrumpyIntro() {
  if(!loadingMenu) {
   loadingMenu = true;

   // Sets a saved flag just before switching to the menu scene.
   PlayerPrefs.SetInt("_BootUp_Dirty_", 1);

   Application.LoadLevel("menu");
  }
 }

 public void FinishedJebediahBigHeadLaugh() {
  PickupManager.manager.FinishHideBossForm1();
 }

 public void FinishedJebediahFadeIn() {
  if(target != null)
   target.GetComponent<NPC>().FinishedFadeIn();
 }

 public void PlayNPCFadeIn() {
  if(target != null)
   target.GetComponent<NPC>().PlayNPCFadeIn();
 }

 public void FinishedJebediahFadeOut() {
  if(target != null)
   target.GetComponent<NPC>().FinishedFadeOut();
 }

 public void FinishedJebediahAttack() {
  if(target != null)
   target.GetComponent<NPC>().FinishedAttack();
 }

 public void FinishedJebediahAttackOutroBeams() {
  if(target != null)
   target.GetComponent<NPC>().FinishedAttackOutroBeams();
 }

 public void FinishedJebediahAttackOutro() {
  if(target != null)
   target.GetComponent<NPC>().FinishedAttackOutro();
 }

 public void FinishedJebediahIntro() {
  PickupManager.manager.FinishedJebediahIntro();
 }

 public void PlayRandomPlatformAttackSound() {
  string[] files = new string[] {
   "sfx_jebediah_platform_attack1",
   "sfx_jebediah_platform_attack2",
   "sfx_jebediah_platform_attack3",
   "sfx_jebediah_platform_attack4"
  };
  
  // File Path Material
  string randomFile = files[Random.Range(0,files.Length)];
  
  // Resource Material
  AudioClip clip =(AudioClip)Resources.Load("Audio/"+randomFile);
  
  Game.game.PlayOneShotClip(clip);
 }

 public void StartRandomSize() {
  // The float overload includes both ends, so the wait falls between 0.1 and 0.14 seconds.
  randomSizeWaitTime = Random.Range(0.1f, 0.14f);
  
  // Start up the Random Size
  startRandomSize = true;
 }

 public void FinishRandomSize() {
  // Clearing the flag cancels a pending countdown, so Update will not stop the animation.
  startRandomSize = false;
 }

 #endregion
}
