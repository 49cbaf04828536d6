/*
 * Drives the on-screen control hints. It swaps tk2d sprite names between plain, glowing and faded
 * looks, and turns the jump and fire buttons and their tutorial arrows on and off. It also picks
 * the visible button layout and movement control from saved preferences. Each of the four layouts
 * (HorzA, HorzB, DiagA, DiagB) has its own fire and jump sprite, so every change is applied to all
 * four at once, keeping them in step. ShowJumpOnly and ShowFireOnly each set a latch;
 * ChangeToLoweredControls clears the latches and restores the plain bottom sprites.
 */
using UnityEngine;

public class GameComponent : MonoBehaviour {

	public GameObject gameUIPortraitGroup;
	public tk2dSprite gameUIPortraitSprite;

	public tk2dTextMesh gameUIPortalLabel;
	public tk2dTextMesh gameUICoinsLabel;
	public tk2dTextMesh gameUIPopsBoxLabel;
	public GameObject gameUIPowerUpShelfGroup;
	public GameObject gameUICenterGroup;
	public GameObject gameUIPowerUpKeyboard;
	public GameObject gameUIPowerUpKeyboardButtonFill;
	public GameObject gameUIPowerUpDoubleJumpFill;
	public GameObject gameUIPowerUpDoubleJumpActivate;
	public GameObject gameUIPowerUpGolfCartButtonFill;
	public GameObject gameUIPowerUpKeyboardArrow;
	public GameObject gameUIPowerUpGolfCartArrow;
	public GameObject gameUIPowerUpDoubleJumpArrow;
	public GameObject gameUIPopsBoxArrow;

	public tk2dSprite controlsUIMoveSprite;

	public GameObject controlsUIHorzA;
	public tk2dClippedSprite controlsUIHorzAFireSprite;
	public tk2dSprite controlsUIHorzAJumpSprite;
	public GameObject controlsUIHorzAFireArrow;
	public GameObject controlsUIHorzAJumpArrow;

	public GameObject controlsUIHorzB;
	public tk2dClippedSprite controlsUIHorzBFireSprite;
	public tk2dSprite controlsUIHorzBJumpSprite;
	public GameObject controlsUIHorzBFireArrow;
	public GameObject controlsUIHorzBJumpArrow;

	public GameObject controlsUIDiagA;
	public tk2dSprite controlsUIDiagAFireSprite;
	public tk2dSprite controlsUIDiagAJumpSprite;
	public GameObject controlsUIDiagAFireArrow;
	public GameObject controlsUIDiagAJumpArrow;

	public GameObject controlsUIDiagB;
	public tk2dSprite controlsUIDiagBFireSprite;
	public tk2dSprite controlsUIDiagBJumpSprite;
	public GameObject controlsUIDiagBFireArrow;
	public GameObject controlsUIDiagBJumpArrow;

	public GameObject controlsUIDpadLeft;
	public GameObject controlsUIDpadLeftGlow;
	public GameObject controlsUIDpadRight;
	public GameObject controlsUIDpadRightGlow;
	public GameObject controlsUIDpadCenter;

	public GameObject controldUIDpadGroup;
	public GameObject movementGroup;


	/// <summary>
	/// Set by each Glow method and cleared by the matching EndGlow; nothing in this class reads
	/// them, and ChangeToLoweredControls replaces the sprites without clearing them.
	/// </summary>
	public bool glowingMove = false;
	public bool glowingFire = false;
	public bool glowingJump = false;

	/// <summary>
	/// Latches: ShowJumpOnly and ShowFireOnly do their work only while their flag is false, and
	/// only ChangeToLoweredControls clears them, so a repeat call before lowering does nothing.
	/// </summary>
	private bool showingJumpOnly = false;
	private bool showingFireOnly = false;
	/// <summary>
	/// Set once by FinishTutorialControls and never cleared here, so that reset runs at most once
	/// per component.
	/// </summary>
	private bool finishedTutorialControls = false;


	// Use this for initialization
	void Start () {



	}

	/// <summary>
	/// Starting the hide switches at once to the lowered look; the finishing half has no work to
	/// do.
	/// </summary>
	public void StartControlsHide(){
		ChangeToLoweredControls();
	}

	public void FinishControlsHide() {

	}

	/// <summary>
	/// Tutorial exit: hides all eight arrows, re-activates both button sprites and resets every
	/// sprite to its plain bottom look. The guard turns later calls into no-ops.
	/// </summary>
	public void FinishTutorialControls(){
		if (!finishedTutorialControls) {
			finishedTutorialControls = true;
			controlsUIHorzAFireArrow.SetActive (false);
			controlsUIHorzBFireArrow.SetActive (false);
			controlsUIDiagAFireArrow.SetActive (false);
			controlsUIDiagBFireArrow.SetActive (false);
			controlsUIHorzAJumpArrow.SetActive (false);
			controlsUIHorzBJumpArrow.SetActive (false);
			controlsUIDiagAJumpArrow.SetActive (false);
			controlsUIDiagBJumpArrow.SetActive (false);
			ShowFireSprite ();
			ShowJumpSprite ();
			controlsUIMoveSprite.SetSprite ("gui_arrows_bottom");
			controlsUIHorzAFireSprite.SetSprite ("gui_shoot_bottom");
			controlsUIHorzBFireSprite.SetSprite ("gui_shoot_bottom");
			controlsUIHorzAJumpSprite.SetSprite ("gui_jump_bottom");
			controlsUIHorzBJumpSprite.SetSprite ("gui_jump_bottom");

			controlsUIDiagAFireSprite.SetSprite ("gui_diagonal_shoot_bottom");
			controlsUIDiagAJumpSprite.SetSprite ("gui_diagonal_jump_bottom");
			controlsUIDiagBFireSprite.SetSprite ("gui_diagonal_shoot_bottom");
			controlsUIDiagBJumpSprite.SetSprite ("gui_diagonal_jump_bottom");
		}
	}

	/// <summary>
	/// Arrows are hidden only when a single-button mode was on, but both latches are always cleared
	/// so the Only methods can run again. Every glow or fade sprite is then overwritten with its
	/// bottom sprite.
	/// </summary>
	public void ChangeToLoweredControls(){
		if (showingFireOnly || showingJumpOnly) {
			controlsUIHorzAFireArrow.SetActive (false);
			controlsUIHorzBFireArrow.SetActive (false);
			controlsUIDiagAFireArrow.SetActive (false);
			controlsUIDiagBFireArrow.SetActive (false);
			controlsUIHorzAJumpArrow.SetActive (false);
			controlsUIHorzBJumpArrow.SetActive (false);
			controlsUIDiagAJumpArrow.SetActive (false);
			controlsUIDiagBJumpArrow.SetActive (false);
		}
		showingFireOnly = false;
		showingJumpOnly = false;
		ShowFireSprite ();
		ShowJumpSprite ();
		controlsUIMoveSprite.SetSprite ("gui_arrows_bottom");
		controlsUIHorzAFireSprite.SetSprite ("gui_shoot_bottom");
		controlsUIHorzBFireSprite.SetSprite ("gui_shoot_bottom");
		controlsUIHorzAJumpSprite.SetSprite ("gui_jump_bottom");
		controlsUIHorzBJumpSprite.SetSprite ("gui_jump_bottom");

		controlsUIDiagAFireSprite.SetSprite ("gui_diagonal_shoot_bottom");
		controlsUIDiagAJumpSprite.SetSprite ("gui_diagonal_jump_bottom");
		controlsUIDiagBFireSprite.SetSprite ("gui_diagonal_shoot_bottom");
		controlsUIDiagBJumpSprite.SetSprite ("gui_diagonal_jump_bottom");
	}



	/// <summary>
	/// Glow and EndGlow pairs only swap sprite names; they do not activate objects, so a hidden
	/// sprite stays hidden while its look changes.
	/// </summary>
	public void GlowMoveSprite(){
		this.glowingMove = true;
		controlsUIMoveSprite.SetSprite("gui_arrows_bottom_glow");
	}

	public void EndGlowMoveSprite(){
		this.glowingMove = false;
		controlsUIMoveSprite.SetSprite("gui_arrows_bottom");
	}

	public void GlowJumpSprite(){
		this.glowingJump = true;
		controlsUIHorzAJumpSprite.SetSprite("gui_jump_bottom_glow");
		controlsUIHorzBJumpSprite.SetSprite("gui_jump_bottom_glow");

		controlsUIDiagAJumpSprite.SetSprite("gui_diagonal_jump_bottom_glow");
		controlsUIDiagBJumpSprite.SetSprite("gui_diagonal_jump_bottom_glow");
	}

	public void EndGlowJumpSprite(){
		this.glowingJump = false;
		controlsUIHorzAJumpSprite.SetSprite("gui_jump_bottom");
		controlsUIHorzBJumpSprite.SetSprite("gui_jump_bottom");

		controlsUIDiagAJumpSprite.SetSprite("gui_diagonal_jump_bottom");
		controlsUIDiagBJumpSprite.SetSprite("gui_diagonal_jump_bottom");
	}

	/// <summary>
	/// Used by ShowJumpOnly; the fade stays until a later call sets the bottom or glow sprite.
	/// </summary>
	public void ShowJumpFadeSprite(){
		controlsUIHorzAJumpSprite.SetSprite("gui_jump_fade");
		controlsUIHorzBJumpSprite.SetSprite("gui_jump_fade");
		
		controlsUIDiagAJumpSprite.SetSprite("gui_diagonal_jump_fade");
		controlsUIDiagBJumpSprite.SetSprite("gui_diagonal_jump_fade");
	}

	/// <summary>
	/// Show and Hide toggle the sprite GameObjects in all four layouts, regardless of which layout
	/// ShowControls made active.
	/// </summary>
	public void ShowJumpSprite(){
		controlsUIHorzAJumpSprite.transform.gameObject.SetActive(true);
		controlsUIHorzBJumpSprite.transform.gameObject.SetActive(true);

		controlsUIDiagAJumpSprite.transform.gameObject.SetActive(true);
		controlsUIDiagBJumpSprite.transform.gameObject.SetActive(true);
	}

	public void HideJumpSprite(){
		controlsUIHorzAJumpSprite.transform.gameObject.SetActive(false);
		controlsUIHorzBJumpSprite.transform.gameObject.SetActive(false);
		
		controlsUIDiagAJumpSprite.transform.gameObject.SetActive(false);
		controlsUIDiagBJumpSprite.transform.gameObject.SetActive(false);
	}

	public void GlowFireSprite(){
		this.glowingFire = true;
		controlsUIHorzAFireSprite.SetSprite("gui_shoot_bottom_glow");
		controlsUIHorzBFireSprite.SetSprite("gui_shoot_bottom_glow");

		controlsUIDiagAFireSprite.SetSprite("gui_diagonal_shoot_bottom_glow");
		controlsUIDiagBFireSprite.SetSprite("gui_diagonal_shoot_bottom_glow");
	}

	public void EndGlowFireSprite(){
		this.glowingFire = false;
		controlsUIHorzAFireSprite.SetSprite("gui_shoot_bottom");
		controlsUIHorzBFireSprite.SetSprite("gui_shoot_bottom");

		controlsUIDiagAFireSprite.SetSprite("gui_diagonal_shoot_bottom");
		controlsUIDiagBFireSprite.SetSprite("gui_diagonal_shoot_bottom");
	}

	public void ShowFireSprite(){
		controlsUIHorzAFireSprite.transform.gameObject.SetActive(true);
		controlsUIHorzBFireSprite.transform.gameObject.SetActive(true);

		controlsUIDiagAFireSprite.transform.gameObject.SetActive(true);
		controlsUIDiagBFireSprite.transform.gameObject.SetActive(true);
	}

	public void ShowFireFadeSprite(){
		controlsUIHorzAFireSprite.SetSprite("gui_shoot_fade");
		controlsUIHorzBFireSprite.SetSprite("gui_shoot_fade");
		
		controlsUIDiagAFireSprite.SetSprite("gui_diagonal_shoot_fade");
		controlsUIDiagBFireSprite.SetSprite("gui_diagonal_shoot_fade");
	}

	public void HideFireSprite(){
		controlsUIHorzAFireSprite.transform.gameObject.SetActive(false);
		controlsUIHorzBFireSprite.transform.gameObject.SetActive(false);
		
		controlsUIDiagAFireSprite.transform.gameObject.SetActive(false);
		controlsUIDiagBFireSprite.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides all four layouts, the move sprite and both d-pad buttons with their glows; the d-pad
	/// centre and the group objects are left as they are.
	/// </summary>
	public void HideControls(){
		controlsUIHorzA.SetActive(false);
		controlsUIHorzB.SetActive(false);
		controlsUIDiagA.SetActive(false);
		controlsUIDiagB.SetActive(false);	
		
		controlsUIMoveSprite.transform.gameObject.SetActive(false);
		controlsUIDpadLeft.SetActive(false);
		controlsUIDpadLeftGlow.SetActive(false);
		controlsUIDpadRight.SetActive(false);
		controlsUIDpadRightGlow.SetActive(false);	
	}

	/// <summary>
	/// Reads the saved control type on each check: values 1 to 4 each activate exactly one layout
	/// and deactivate the other three; any other value leaves the layouts unchanged. Example: a
	/// stored 3 shows DiagA only.
	/// </summary>
	public void ShowControls(){

		//check buttons prefs
		if( SaveSystem.GetControlTypePrefNumber() == 1 ){
			controlsUIHorzA.SetActive(true);
			controlsUIHorzB.SetActive(false);
			controlsUIDiagA.SetActive(false);
			controlsUIDiagB.SetActive(false);		
		}
		if( SaveSystem.GetControlTypePrefNumber() == 2 ){
			controlsUIHorzA.SetActive(false);
			controlsUIHorzB.SetActive(true);
			controlsUIDiagA.SetActive(false);
			controlsUIDiagB.SetActive(false);		
		}
		if( SaveSystem.GetControlTypePrefNumber() == 3 ){
			controlsUIHorzA.SetActive(false);
			controlsUIHorzB.SetActive(false);
			controlsUIDiagA.SetActive(true);
			controlsUIDiagB.SetActive(false);		
		}
		if( SaveSystem.GetControlTypePrefNumber() == 4 ){
			controlsUIHorzA.SetActive(false);
			controlsUIHorzB.SetActive(false);
			controlsUIDiagA.SetActive(false);
			controlsUIDiagB.SetActive(true);		
		}


		//check dpad pref
		if( SaveSystem.GetControlMovementPrefNumber() == 0 ){
			controlsUIMoveSprite.transform.gameObject.SetActive(true);
			controlsUIDpadLeft.SetActive(false);
			controlsUIDpadRight.SetActive(false);	
		} else {
			controlsUIMoveSprite.transform.gameObject.SetActive(false);
			controlsUIDpadLeft.SetActive(true);
			controlsUIDpadRight.SetActive(true);		
		}

		
	}

	public void ShowMoveOnly(){
	}
	
	/// <summary>
	/// Jump tutorial step: shows the saved layout, shows jump faded, hides fire and points only the
	/// jump arrows. Example: the first call sets showingJumpOnly and does the work; a repeat
	/// returns at once until ChangeToLoweredControls clears it.
	/// </summary>
	public void ShowJumpOnly(){
		if (!showingJumpOnly) {
			showingJumpOnly = true;
			ShowControls ();
			ShowJumpSprite();
			ShowJumpFadeSprite ();
			HideFireSprite ();
			controlsUIHorzAJumpArrow.SetActive (true);
			controlsUIHorzBJumpArrow.SetActive (true);
			controlsUIDiagAJumpArrow.SetActive (true);
			controlsUIDiagBJumpArrow.SetActive (true);
			controlsUIHorzAFireArrow.SetActive (false);
			controlsUIHorzBFireArrow.SetActive (false);
			controlsUIDiagAFireArrow.SetActive (false);
			controlsUIDiagBFireArrow.SetActive (false);
		}
	}

	/// <summary>
	/// Mirror of ShowJumpOnly for fire. The two latches are independent, so calling this after
	/// ShowJumpOnly hides jump, shows fire and swaps the arrows while both flags stay true.
	/// </summary>
	public void ShowFireOnly(){
		if (!showingFireOnly) {
			showingFireOnly = true;
			ShowControls ();
			ShowFireSprite ();
			ShowFireFadeSprite ();
			HideJumpSprite ();
			controlsUIHorzAFireArrow.SetActive (true);
			controlsUIHorzBFireArrow.SetActive (true);
			controlsUIDiagAFireArrow.SetActive (true);
			controlsUIDiagBFireArrow.SetActive (true);
			controlsUIHorzAJumpArrow.SetActive (false);
			controlsUIHorzBJumpArrow.SetActive (false);
			controlsUIDiagAJumpArrow.SetActive (false);
			controlsUIDiagBJumpArrow.SetActive (false);
		}
	}

	/// <summary>
	/// Re-applies the saved layout and movement preferences without touching sprite looks or
	/// arrows.
	/// </summary>
	public void UpdateControls(){
		ShowControls();
	}

	// Update is called once per frame
	void Update () {
	
	}


}
