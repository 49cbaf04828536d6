using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part (scenes, frames, touches, animation events) from the menu into chapter 1 level 1
/// and back, and prints what the game's own code did. Progress persists in GAME_PREFS (default ./game.prefs).
/// </summary>
public static class Program
{
	const float dt = 1f / 30f;
	static readonly Vector2 moveAt = new Vector2 (300, 200), fireAt = new Vector2 (1000, 50), jumpAt = new Vector2 (700, 500);

	public static int Main ()
	{
		PlayerPrefs.FilePath = Environment.GetEnvironmentVariable ("GAME_PREFS") ?? "game.prefs";
		Engine.Reset ();
		Screen.SetResolution (1136, 640, true);
		Scenes.Register ();

		Application.LoadLevel ("menu");
		Engine.Run (10, dt);
		Console.WriteLine ("boot: " + Application.loadedLevelName + ", level 2 unlocked: " + ScoreSystem.CheckUnlockedLevel (1, 2));

		// the chapter 1 button, then the level 1 button
		Scenes.Tap (Scenes.ChapterScene);
		Engine.Run (2, dt);
		Scenes.Tap ("Level_1");
		StepUntil (() => Application.loadedLevelName == Scenes.ChapterScene, 30);
		Engine.Run (3, dt);
		Console.WriteLine ("scene loaded: " + Application.loadedLevelName + " (chapter " + ScoreSystem.CurrentChapter + ", level " + ScoreSystem.CurrentLevel + ")");
		Player first = Game.game.playersInGame [0].GetComponent<Player> ();
		Console.WriteLine ("character spawned: " + first.name + " (" + first.type + "), through the green portal: portals closed " + Game.game.portalsClosed);

		// the level: stand and fire at enemies in range, jump when one is close, walk to coins ahead and into an open green
		// portal on either side
		HashSet<NPC> seen = new HashSet<NPC> ();
		Portal green = Game.game.greenPortalPrefab.GetComponent<Portal> ();
		bool walking = false, tutorial = Tutorial.TutorialOn ();
		for (int f = 0; !Game.gameWon && !Game.gameOver && f < 90 * 30; f++) {
			Transform leader = Game.game.playersInGame [0];
			float nearest = float.MaxValue;
			foreach (NPC n in UnityEngine.Object.FindObjectsOfType<NPC> ()) {
				if (n.GetComponent<SpawnedEnemy> () != null) seen.Add (n);
				if (n.health > 0 && n.transform.position.x > leader.position.x) nearest = Math.Min (nearest, n.transform.position.x - leader.position.x);
			}
			float target = green.collider.enabled ? green.transform.position.x : float.MaxValue;
			foreach (Pickup p in UnityEngine.Object.FindObjectsOfType<Pickup> ())
				if (p.type == Pickup.Type.Coin && p.transform.position.x > leader.position.x) target = Math.Min (target, p.transform.position.x);
			bool walk = target < 350 && Math.Abs (target - leader.position.x) > 5 && nearest > 150;
			Vector2 drag = new Vector2 (target < leader.position.x ? -40 : 40, 0);

			List<Touch> touches = new List<Touch> ();
			if (walk) touches.Add (new Touch (0, walking ? moveAt + drag : moveAt, walking ? TouchPhase.Moved : TouchPhase.Began));
			else if (walking) touches.Add (new Touch (0, moveAt, TouchPhase.Ended));
			walking = walk;
			if (nearest < 200 && f % 8 < 2) touches.Add (new Touch (1, fireAt, f % 8 == 0 ? TouchPhase.Began : TouchPhase.Ended));
			if (nearest < 60 && f % 20 < 2) touches.Add (new Touch (2, jumpAt, f % 20 == 0 ? TouchPhase.Began : TouchPhase.Ended));
			// the tutorial's steps that wait for a pad (0-2 and 8 any, 3 the move pad, 4 jump, 5 fire): a tap every 2 s
			int step = Tutorial.currentStep;
			if (Tutorial.TutorialOn () && (step < 6 || step == 8) && f % 60 < 3) {
				int pad = step == 3 ? 0 : step == 4 ? 2 : 1;
				Vector2 at = new [] { moveAt, fireAt, jumpAt } [pad] + new Vector2 (f % 60 == 1 ? 40 : 0, 0);
				touches = new List<Touch> { new Touch (pad, at, f % 60 == 0 ? TouchPhase.Began : f % 60 == 1 ? TouchPhase.Moved : TouchPhase.Ended) };
				walking = false;   // the walking finger is lifted for the tap
			}
			Input.SetTouches (touches.ToArray ());

			int closed = Game.game.portalsClosed;
			Engine.Step (dt);
			// the portals' sprite clips end as they start
			foreach (Portal p in UnityEngine.Object.FindObjectsOfType<Portal> ())
				if (p.animationSprite.Playing) p.animationSprite.CompleteAnimation ();
			if (Game.game.portalsClosed != closed && Game.game.playersInGame.Count > 0)
				Console.WriteLine ("  " + Game.game.spawnController.levelTimer.ToString ("0.0") + " s: portal closed (" + Game.game.portalsClosed + "), leader now " + Game.game.playersInGame [0].GetComponent<Player> ().type);
			if (tutorial && !Tutorial.TutorialOn ())
				Console.WriteLine ("  " + Game.game.spawnController.levelTimer.ToString ("0.0") + " s: tutorial over at step " + Tutorial.currentStep);
			tutorial = Tutorial.TutorialOn ();
		}
		Input.SetTouches ();
		Console.WriteLine ("level over at " + Game.game.spawnController.levelTimer.ToString ("0.0") + " s: won " + Game.gameWon + ", game over " + Game.gameOver);
		Console.WriteLine ("enemies spawned: " + seen.Count + ", toasted: " + Game.game.ghostsToasted + ", coins: " + Game.game.coinsCollected + ", portals closed: " + Game.game.portalsClosed);

		// the stage clear clip ends: results; its intro ends: the count-up, whose icon clips fire their own events
		Engine.Run (30, dt);
		Game.game.stageClearScreen.GetComponent<AnimationCallback> ().ShowResultsScreen ();
		Engine.Step (dt);
		GUIScreen results = Game.game.resultsScreen.GetComponent<GUIScreen> ();
		AnimationCallback events = results.animationObject.GetComponent<AnimationCallback> ();
		events.FinishedResultsScreenIntro ();
		PlayResultClips (results, events, 240);
		Console.WriteLine ("results: stars shown " + (results.StarGold1.activeSelf ? 1 : 0) + (results.StarGold2.activeSelf ? 1 : 0) + (results.StarGold3.activeSelf ? 1 : 0)
			+ ", saved rank " + ScoreSystem.RankingForLevel (1, 1) + ", ghost star " + ScoreSystem.DidCompleteGhostRankForLevel (1, 1)
			+ ", portal star " + ScoreSystem.DidCompletePortalRankForLevel (1, 1) + ", coins total " + SaveSystem.TotalLooseChange ());

		// the results' next button (the outro clip ends: the upgrade shop), then its menu button
		for (int i = 0; i < 3 && !Game.game.shopUpgrades.activeSelf; i++) {
			Scenes.Tap ("NextScreen");
			PlayResultClips (results, events, 20);
		}
		// the upgrade shop's intro ends: the portal prize meter takes the level's portals
		Animation intro = Game.game.shopUpgrades.GetComponent<Animation> ();
		if (intro.IsPlaying (Scenes.UpgradeShopIntro)) {
			intro.Stop ();
			Game.game.shopUpgrades.GetComponent<GUIScreen> ().FinishUpgradeShopIntro ();
			Console.WriteLine ("upgrade shop: portals toward the next prize (" + SaveSystem.GetTotalPortalsClosedCurrentPrizeName () + ") " + SaveSystem.TotalPortalsClosedForCurrentPrize ());
		}
		Scenes.Tap ("Menu");
		StepUntil (() => Application.loadedLevelName == "menu", 30);
		Engine.Run (5, dt);
		Console.WriteLine ("back in " + Application.loadedLevelName + "; progress saved: level 2 unlocked " + ScoreSystem.CheckUnlockedLevel (1, 2));

		var errors = Engine.Log.Where (l => l.StartsWith ("Exception") || l.StartsWith ("Error")).ToList ();
		foreach (string e in errors.Take (5)) Console.WriteLine (e);
		if (Environment.GetEnvironmentVariable ("GAME_LOG") != null) foreach (string l in Engine.Log) Console.WriteLine ("log: " + l);
		return errors.Count == 0 ? 0 : 1;
	}

	static void StepUntil (Func<bool> done, int frames)
	{
		for (int i = 0; i < frames && !done (); i++) Engine.Step (dt);
	}

	// steps frames; a results clip that plays ends after 10 frames and fires its event
	static void PlayResultClips (GUIScreen results, AnimationCallback events, int frames)
	{
		Dictionary<string, int> since = new Dictionary<string, int> ();
		for (int i = 0; i < frames; i++) {
			Engine.Step (dt);
			Animation a = results.animationObject.GetComponent<Animation> ();
			foreach (string clip in Scenes.ResultsClips) {
				if (!a.IsPlaying (clip)) { since.Remove (clip); continue; }
				if (!since.ContainsKey (clip)) since [clip] = i;
				if (i - since [clip] < 10) continue;
				a.Stop (clip);
				since.Remove (clip);
				if (clip == "results_finish_icontrigger") events.FinishedResultsScreenFinishIconTrigger ();
				if (clip == "results_ghost_icontrigger") events.FinishedResultsScreenGhostIconTrigger ();
				if (clip == "results_portals_icontrigger") events.FinishedResultsScreenPortalIconTrigger ();
				if (clip == "results_outro") events.FinishedResultsScreenOutro ();
			}
			if (!results.gameObject.activeInHierarchy) return;
		}
	}
}
