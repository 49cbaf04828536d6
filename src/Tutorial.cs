/*
 * Runs the chapter 1 tutorial as a list of step objects shown one at a time. Progress lives in
 * static fields, so the static AdvanceStep can be called from other code as well as from this
 * component's own input checks. AdvanceStep moves forward only after a per-step minimum time and
 * then marks the selection dirty. Each LateUpdate turns the tutorial off outside chapter 1 levels
 * 1 to 7, advances on touch-pad input on level 1, and counts down timed steps. While the selection
 * is dirty it plays the previous step's outro, shows the new step, and pauses or resumes spawn
 * waves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {
	/// <summary>
	/// Indexed by currentStep and previousStep. LateUpdate also jumps straight to steps 8, 9, 12,
	/// 13, 14 and 15, so the list must be long enough for the levels being played.
	/// </summary>
	public List<Transform> steps = new List<Transform>();

	/// <summary>
	/// Inspector flag copied into the static tutorialOn_ in OnEnable so static code can read it;
	/// both are cleared together when the tutorial ends.
	/// </summary>
	public bool tutorialOn;

	public static bool tutorialOn_;

	public Animator hotDogGuyAnimator;

	int startingIndex;

	public static int currentStep;

	/// <summary>
	/// Set by OnEnable and AdvanceStep, then cleared by LateUpdate after it has shown the new step,
	/// so each change is handled once.
	/// </summary>
	static bool selectionDirty;

	/// <summary>
	/// Taken from steps.Count in OnEnable; AdvanceStep never goes past maxSteps - 1.
	/// </summary>
	static int maxSteps;

	/// <summary>
	/// -1 means no step has been shown yet, so there is no previous step to play an outro on.
	/// </summary>
	public static int previousStep = -1;

	static float LastSelectionChange;
	/// <summary>
	/// Minimum gap in seconds between two advances; AdvanceStep sets it from the current step
	/// before it compares.
	/// </summary>
	static float MinSelectionTime = 2f;

	/// <summary>
	/// Countdown in seconds for timed steps 6, 10 and 15; it is set when LateUpdate enters one of
	/// those steps.
	/// </summary>
	float hideAfterTime;

	/// <summary>
	/// Makes the level-based jump to a starting step happen only on this instance's first dirty
	/// pass.
	/// </summary>
	bool runOnce;

	/// <summary>
	/// Request set by HideTutorial and consumed on the next LateUpdate, which deactivates this
	/// object.
	/// </summary>
	static bool hideAll;

	void Start () {
		currentStep = 0;
		previousStep = -1;
		hideAll = false;
	}
	
	void Update () {

	}

	public static bool TutorialOn () {
		return tutorialOn_;
	}
	
	/// <summary>
	/// When the tutorial is off, every step is hidden and the spawn wave is resumed so spawning is
	/// not left paused. Start presses are routed in through GameController until OnDisable removes
	/// the handler.
	/// </summary>
	void OnEnable () {
		if (tutorialOn) {
			selectionDirty = true;
		} else {
			foreach (Transform step in steps) {
				step.gameObject.SetActive (false);
			}
			SpawnController.ResumeWave ();
		}
		tutorialOn_ = tutorialOn;
		LastSelectionChange = Time.time;
		currentStep = startingIndex;
		GameController.OnButtonPressed += ButtonPressed;
		maxSteps = steps.Count;
	}

	void OnDisable () {
		GameController.OnButtonPressed -= ButtonPressed;
		currentStep = startingIndex;
		selectionDirty = false;
		
		foreach (Transform step in steps) {
			step.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Example: at step 4 the minimum is 1.8s, so a call 1.9s after the last change sets
	/// previousStep to 4 and currentStep to 5, and marks the selection dirty. At the last index the
	/// clamp keeps currentStep equal to previousStep, so the early return stops any further
	/// advance.
	/// </summary>
	public static void AdvanceStep () {
		if (!TutorialOn ()) {
			return;
		}
		if (currentStep == previousStep) {
			return;
		}
		if (currentStep == 0) {
			MinSelectionTime = 1.4f;
		}
		if (currentStep == 1) {
			MinSelectionTime = 1.4f;
		}
		if (currentStep == 2) {
			MinSelectionTime = 1.4f;
		}
		if (currentStep == 3) {
			MinSelectionTime = 1.4f;
		}
		if (currentStep == 4) {
			MinSelectionTime = 1.8f;
		}
		if (currentStep == 5) {
			MinSelectionTime = 2f;
		}
		if (currentStep == 6) {
			MinSelectionTime = 3f;
		}
		if (currentStep == 7) {
			MinSelectionTime = 0f;
		}
		if (currentStep == 8){
			MinSelectionTime = 6f;
		}
		if (currentStep == 9) {
			MinSelectionTime = 0.08f;
		}
		if (currentStep == 10) {
			MinSelectionTime = 0.08f;
		}
		if (currentStep == 12 || currentStep == 13 || currentStep == 14) {
			MinSelectionTime = 0f;
		}


		if ((Time.time - LastSelectionChange) > MinSelectionTime) {
			LastSelectionChange = Time.time;
			// Steps 3, 4, 5 and 7 call PlayTutorialSuccess when they are completed.
			if (currentStep == 3 || currentStep == 4 || currentStep == 5 || currentStep == 7) {
				Game.game.PlayTutorialSuccess ();
			}
			previousStep = currentStep;
			currentStep = Mathf.Max((0), (Mathf.Min((maxSteps-1), currentStep+1)));
			selectionDirty = true;
		}
	}

	/// <summary>
	/// Ignored while paused or when the tutorial is off; a start press advances only while the
	/// tutorial is on steps 0 to 2.
	/// </summary>
	void ButtonPressed (GameController.ButtonType button) {
		if (Game.isPaused ()) {
			return;
		}
		if (!tutorialOn) {
			return;
		}
		if ((currentStep) < 3) {
			if (button == GameController.ButtonType.StartPress) {
				AdvanceStep ();
			}
		}
	}

	/// <summary>
	/// Hides every step before the first one is chosen, so only LateUpdate decides what becomes
	/// visible.
	/// </summary>
	void Awake () {
		if (steps.Count > 0) {
			foreach (Transform step in steps) {
				step.gameObject.SetActive (false);
			}
			if (TutorialOn ()) {
				steps [0].gameObject.SetActive (false);
			}
		}
	}

	void HideAll () {
		foreach (Transform step in steps) {
			step.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Recurses only into children that have a UIAnchor or are named "Arrow". On each Animation it
	/// enables and restarts from the beginning every state whose name contains "Out" or "out", and
	/// disables every other state. On each Animator it sets the Outro bool.
	/// </summary>
	void PlayOutroOnChildren (Transform step) {
		foreach (Transform child in step) {
			if (child.gameObject.GetComponent<UIAnchor> () != null || child.name == "Arrow"){
				PlayOutroOnChildren (child);
			}
			if (child.gameObject.GetComponent<Animation>() != null) {
				Animation anim = child.gameObject.GetComponent<Animation>();
				foreach (AnimationState state in anim.animation) {
					if (state.name.Contains("Out") || state.name.Contains("out")) {
						state.enabled = true;
						anim.Stop();
						anim.Rewind(state.name);
						anim.Play (state.name);
					}
					else{
						state.enabled = false;
					}
				}
			}
			if (child.gameObject.GetComponent<Animator>() != null) {
				child.gameObject.GetComponent<Animator>().SetBool("Outro", true);
			}
		}
	}

	/// <summary>
	/// Activates only the matching step and leaves the others as they are; earlier steps are
	/// removed through outros or HideAll.
	/// </summary>
	void MakeSelectionCurrent (Transform selectionCurrent) {
		foreach (Transform step in steps) {
			if(step == selectionCurrent){
				step.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Ignored on level 7, so the tutorial there cannot be hidden this way.
	/// </summary>
	public static void HideTutorial(){
		if (ScoreSystem.CurrentLevel != 7) {
			hideAll= true;
		}
	}

	void LateUpdate () {

		// Outside chapter 1 levels 1 to 7 the tutorial is switched off before anything else runs.
		if (ScoreSystem.CurrentChapter != 1 || (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel > 7)) {
			tutorialOn = false;
			tutorialOn_ = false;
		}

		if (ScoreSystem.CurrentChapter > 1) {
			tutorialOn = false;
			tutorialOn_ = false;
		}

		// Checked before the tutorialOn test, so a hide request deactivates the object even after
		// the tutorial has ended.
		if (hideAll) {
			hideAll = false;
			this.transform.gameObject.SetActive(false);
		}

		if (!tutorialOn) {
			return;
		}

		if (Game.gameIsFromRetry && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 1) {
			return;
		}

		// Game over or a win ends the tutorial, except on chapter 1 level 7.
		if ((ScoreSystem.CurrentChapter != 1 || ScoreSystem.CurrentLevel != 7)) {
			if (Game.gameOver || Game.gameWon) {
				HideAll ();
				tutorialOn = false;
				tutorialOn_ = false;
			}
		}

		if (ScoreSystem.CurrentLevel == 2) {
			Game.showMove = true;
			Game.showFire = true;
			Game.showJump = true;
		}

		// On level 3, once wave 1's timer passes 39 while on step 9, the game hides the
		// almost-there screen, moves to step 10 and pauses without showing the pause screen.
		if (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 3 && currentStep == 9 && SpawnController.currentWave == 1 && Game.game.spawnController.levelTimer > 39) {
			Game.game.almostThereScreen.SetActive(false);
			AdvanceStep();
			Game.PauseWithoutScreen();
		}

		//AUTO - ADVANCE
		if (Game.game.playersInGame.Count > 0 && Game.game.playersInGame [0] != null && 
			ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 1 && !Game.isPaused()) {
			GameObject player = Game.game.playersInGame [0].gameObject;
			// On level 1, pressing any pad advances steps 0 to 2 and step 9. At step 6 the same
			// input only finishes the control tutorial and shows the portrait and portal count,
			// and at step 8 it advances.
			if (currentStep < 3 || currentStep == 6  || currentStep == 8 || currentStep == 9) {

				if ((player.GetComponent<Player>().fireTouchPad.isActionDown() 
				     || player.GetComponent<Player>().moveTouchPad.isActionDown() 
				     || player.GetComponent<Player>().jumpTouchPad.isActionDown())) {
					if (currentStep == 6 || currentStep == 8) {
						if(currentStep == 6){
							Game.game.controlsUI.GetComponent<GameComponent>().FinishTutorialControls();
							Game.game.ShowPortraitGroup();
							Game.game.ShowPortalCount();
						}
						if(currentStep == 8){
							AdvanceStep();
						}
					} else {		

						AdvanceStep();
						}
				}
			}
			
			// Steps 3 to 5 each show a single control and advance only when that pad is pressed.
			if (currentStep == 3) {
				Game.game.controlsUI.GetComponent<GameComponent>().ShowMoveOnly();
				if (player.GetComponent<Player>().moveTouchPad.isActionDown()) {
					AdvanceStep();
				}
			}
			if (currentStep == 4) {
				Game.game.controlsUI.GetComponent<GameComponent>().ShowJumpOnly();
				if (player.GetComponent<Player>().jumpTouchPad.isActionDown()) {
					AdvanceStep();
				}
			}
			if (currentStep == 5) {
				Game.game.controlsUI.GetComponent<GameComponent>().ShowFireOnly();
				if (player.GetComponent<Player>().fireTouchPad.isActionDown()) {
					AdvanceStep();
				}
			}
		}

		// Step 6 only plays its outro when the timer runs out. Step 10 also advances, shows the
		// power-up shelf and grants one keyboard if the count is zero. Step 15 on level 7 ends by
		// setting step 16 and opening the results screen.
		if (hideAfterTime > 0) {
			if (currentStep == 6) {
				hideAfterTime -= Time.deltaTime;
				if (hideAfterTime <= 0) {
					PlayOutroOnChildren (steps [currentStep]);
				}
			}
			if (currentStep == 10) {
				hideAfterTime -= Time.deltaTime;
				if (hideAfterTime <= 0) {
					PlayOutroOnChildren (steps [currentStep]);
					AdvanceStep ();
					Game.game.ShowPowerUpShelfGroup ();
					Game.game.gameUI.GetComponent<GameComponent> ().gameUIPowerUpKeyboardArrow.SetActive (true);
					Game.game.almostThereScreen.SetActive (false);
					if (SaveSystem.GetCountForPowerUp ("Keyboard") == 0) {
						SaveSystem.AddToPowerup (1, "Keyboard");
					}
				}
			}
			if (currentStep == 15 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 7) {
				hideAfterTime -= Time.deltaTime;
				if(hideAfterTime <= 0){
					PlayOutroOnChildren (steps [currentStep]);
					currentStep = 16;
					Game.ShowResultsScreen ();
				}
			}
		}
		if (selectionDirty) {
			// First dirty pass only: level 2 starts at step 8, level 3 at step 9, level 4 at 12
			// and level 5 at 13, and those two also pause the game and grant one power-up if the
			// count is zero. Levels 6 and 7 start at 14, with the wave paused on 6 and resumed on
			// 7.
			if(!runOnce){
				runOnce = true;
				if (ScoreSystem.CurrentLevel == 2) {
					currentStep = 8;
				}
				if (ScoreSystem.CurrentLevel == 3) {
					currentStep = 9;
				}
				if (ScoreSystem.CurrentLevel == 4) {
					Game.PauseWithoutScreen();
					currentStep = 12;
					Game.game.gameUI.GetComponent<GameComponent> ().gameUIPowerUpGolfCartArrow.SetActive (true);
					if (SaveSystem.GetCountForPowerUp ("GolfCart") == 0) {
						SaveSystem.AddToPowerup (1, "GolfCart");
					}
				}
				if (ScoreSystem.CurrentLevel == 5) {
					Game.PauseWithoutScreen();
					currentStep = 13;
					Game.game.gameUI.GetComponent<GameComponent> ().gameUIPowerUpDoubleJumpArrow.SetActive (true);
					if (SaveSystem.GetCountForPowerUp ("DoubleJump") == 0) {
						SaveSystem.AddToPowerup (1, "DoubleJump");
					}
				}
				if (ScoreSystem.CurrentLevel == 6) {
					SpawnController.PauseWave();
					currentStep = 14;
				}
				if (ScoreSystem.CurrentLevel == 7) {
					currentStep = 14;
					SpawnController.ResumeWave();
				}
			}

			selectionDirty = false;
			if (TutorialOn () && currentStep < 7 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 1) {
				Game.game.ShowPortraitGroup ();
			}

			if (currentStep != previousStep && previousStep != -1) {
				PlayOutroOnChildren (steps [previousStep]);
			}

			// Entering a timed step starts its countdown: 3s for steps 6 and 10, 6s for step 15.
			if (currentStep == 6) {
				hideAfterTime = 3f;
			}

			if (currentStep == 10) {
				hideAfterTime = 3f;
			}

			if (currentStep == 15) {
				hideAfterTime = 6f;
			}

			if (currentStep == 7) {
				HideAll ();
			}

			if (currentStep == 8) {
				HideAll();
			}

			// Level and step pairs listed here either replay the previous step's outro or hide
			// every step. For example, level 2 at step 8 matches none of the inner pairs, so
			// HideAll runs. Level 4 at step 12 matches nothing here and falls to
			// MakeSelectionCurrent below.
			if (currentStep == 8 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 2 || 
			    currentStep == 9 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 3 || 
			    currentStep == 12 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 3 ||
			    currentStep == 13 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 4 ||
			    currentStep == 14 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 5 ||
			    currentStep == 15 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 6 ||
			    (currentStep == 14 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 7)) {
				if(currentStep == 13 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 4 || 
				   currentStep == 14 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 5 ||
					currentStep == 15 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 6 ||
				   (currentStep == 10 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 2)){
					PlayOutroOnChildren(steps[previousStep]);
				}
				else{
					HideAll ();
				}
			}
			else if (ScoreSystem.CurrentChapter == 1 && 
				         ((ScoreSystem.CurrentLevel == 1 && currentStep == 9) || 
				          (ScoreSystem.CurrentLevel == 2 && currentStep == 10)
				         )
			         ) {
				PlayOutroOnChildren(steps[previousStep]);
				tutorialOn = false;
				tutorialOn_ = false;
			}else {
				MakeSelectionCurrent (steps [currentStep]);
			}
			// Step 0 holds enemy waves back until the control steps are done, and step 6 lets them
			// run again.
			if (tutorialOn && currentStep == 0) {
				SpawnController.PauseWave ();
			}
			if (tutorialOn && (currentStep == 6)) {
				SpawnController.ResumeWave ();
			}
			if (tutorialOn && currentStep == 12 && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 4) {
				SpawnController.PauseWave ();
			}
			if (!tutorialOn) {
				SpawnController.ResumeWave ();
			}
		}
	}
}
