/*
 * Gives controller navigation to one UI screen. Each entry in selections is a highlight object
 * whose parent is a button, and the component keeps an index into the filtered entries, showing
 * only the highlight at that index. Static fields track which screen type receives input: OnEnable
 * claims it, and ButtonPressed ignores presses for any other type. Presses move the index and set
 * selectionDirty; LateUpdate then shows the highlight and scrolls shop or chapter items to it. A
 * clicks the highlighted tk2dUIItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameControllerSelection : MonoBehaviour {


	/// <summary>
	/// Restored on every disable. On the first enable, game-over in endless mode overwrites it with
	/// 2.
	/// </summary>
	public int startingIndex = 0;
	public int startingIndexVertical = 0;
	public GameObject scroller;
	public GameObject scrollerSelectionBracketCurrentObject;
	public bool containsScrollerBracket = false;

	/// <summary>
	/// Indexes selectionsFiltered in ButtonPressed and LateUpdate; FilterSelections compares it
	/// against positions in the unfiltered list.
	/// </summary>
	public int currentIndex;
	private int currentIndexVertical = 0;

	public bool containsVertical = false;
	public bool showVertical = false;

	/// <summary>
	/// Set whenever the index or filtered lists change; LateUpdate consumes it, only while a
	/// controller is in use.
	/// </summary>
	[HideInInspector]
	public bool selectionDirty;
	public List<Transform> selections = new List<Transform>();
	public List<Transform> selectionsFiltered = new List<Transform>();
	public List<Transform> selectionsVertical = new List<Transform>();
	public List<Transform> selectionsFilteredVertical = new List<Transform>();

	public enum ControllerSelectionType{
		None,
		GameOverScreen,
		HotDogGuyShop,
		IAPScreen,
		MessageBox,
		PauseScreen,
		PlayerUpgrade,
		PopsBox,
		ResultsScreen,
		SettingsScreen,
		UpgradeShop,
		PowerUpShelf
	}
	public ControllerSelectionType selectionType;
	/// <summary>
	/// Shared by all screens; only one previous type is stored.
	/// </summary>
	public static ControllerSelectionType previousSelectionType;
	public static ControllerSelectionType currentActiveType;

	/// <summary>
	/// Per-direction latches: each press acts once and ButtonUnPress re-arms it, so holding a
	/// direction does not repeat moves.
	/// </summary>
	private bool canPressLeft = true;
	private bool canPressRight = true;
	private bool canPressDown = true;
	private bool canPressUp = true;

	private bool runOnce = false;

	/// <summary>
	/// Keeps entries whose parent is active, plus the scroller bracket. Only the entry whose
	/// position matches the index is shown. Without a controller both lists stay empty.
	/// </summary>
	public void FilterSelections(){
		
		selectionsFiltered.Clear ();
		selectionsFilteredVertical.Clear ();

		if (GameController.UsingController ()) {
			for( int i = 0; i < selections.Count; i++){
				Transform t = selections[i];
				if(t != null){
					if(t.parent.gameObject.activeSelf || t.name == "ScrollerSelectionBrackets"){
						selectionsFiltered.Add(t);
						if(i == currentIndex){
							t.gameObject.SetActive (true);
						} else {
							t.gameObject.SetActive (false);
						}
					}
				}
			}
			for( int i = 0; i < selectionsVertical.Count; i++){
				Transform t = selectionsVertical[i];
				if(t != null){
					if(t.parent.gameObject.activeSelf || t.name == "ScrollerSelectionBrackets"){
						selectionsFilteredVertical.Add(t);
						if(i == currentIndexVertical){
							t.gameObject.SetActive (true);
						} else {
							t.gameObject.SetActive (false);
						}
					}
				} else {
					// Stepping back after the removal keeps the entry after the null.
					selectionsVertical.Remove(t);
					i--;
				}
			}
		}

	}

	/// <summary>
	/// The previous type must be saved before this screen claims currentActiveType. All highlights
	/// are hidden, the first is shown with a controller, and FilterSelections then settles the real
	/// current one.
	/// </summary>
	void OnEnable(){

		previousSelectionType = currentActiveType;
		currentActiveType = selectionType;


		GameController.OnButtonPressed += ButtonPressed;
		GameController.OnButtonUnPress += ButtonUnPress;
		canPressLeft = true;
		canPressRight = true;
		canPressDown = true;
		canPressUp = true;

		if (GameController.UsingController ()) {
			selectionDirty = true;
		}

		if (!runOnce) {
			// Stored into startingIndex, so endless game-over also starts at 2 after later
			// disables.
			if (selectionType == ControllerSelectionType.GameOverScreen) {
				if (SpawnController.endless) {
					startingIndex = 2;
				}
			}
			currentIndex = startingIndex;
			currentIndexVertical = startingIndexVertical;
			runOnce = true;
		}


		if (selections.Count > 0) {
			foreach( Transform t in selections){
				if(t != null){
					t.gameObject.SetActive (false);
				}
			}
			if (GameController.UsingController ()) {
				selections[0].gameObject.SetActive (true);
			}
		}

		if (selectionsVertical.Count > 0) {
			foreach( Transform t in selectionsVertical){
				if(t != null){
					t.gameObject.SetActive (false);
				}
			}
			if (GameController.UsingController ()) {
				selectionsVertical[0].gameObject.SetActive (true);
			}
		}


		FilterSelections ();
	}

	void OnDisable(){


		// Hands input back to the screen that was active before this one opened, only while this
		// screen is the active one: a screen closing behind another leaves the open one active.
		if (currentActiveType == selectionType && previousSelectionType != currentActiveType) {
			currentActiveType = previousSelectionType;
		}

		GameController.OnButtonPressed -= ButtonPressed;
		GameController.OnButtonUnPress -= ButtonUnPress;

		currentIndex = startingIndex;
		currentIndexVertical = startingIndexVertical;
		selectionDirty = true;

		foreach( Transform t in selections){
			if(t != null){
				t.gameObject.SetActive (false);	
			}
		}
		selectionsFiltered.Clear ();
		selectionsFilteredVertical.Clear ();


	}

	/// <summary>
	/// Releasing A re-arms the static flag before the active-screen check, so inactive screens
	/// re-arm it too.
	/// </summary>
	void ButtonUnPress(GameController.ButtonType button){

		if (button == GameController.ButtonType.A) {

			canPressButton = true;
		}

		if (currentActiveType != selectionType) {
			return;
		}

		
		if (button == GameController.ButtonType.Up) {
			canPressUp = true;
		}
		if (button == GameController.ButtonType.Down) {
			canPressDown = true;
		}
		if (button == GameController.ButtonType.Left) {
			canPressLeft = true;
		}
		if (button == GameController.ButtonType.Right) {
			canPressRight = true;
		}

	}

	/// <summary>
	/// Static, so one A press cannot click again on a screen that takes over before release.
	/// </summary>
	private static bool canPressButton = true;

	void ButtonPressed(GameController.ButtonType button){


		if (currentActiveType != selectionType) {
			return;
		}



		// A child named Button carrying a UIEvent under the current parent marks a shortcut item;
		// such screens ignore input while paused.
		bool containsTheShortCut = false;
		GameObject selectionFilterParent = null;
		if (selectionsFiltered.Count > 0) {
			if (selectionsFiltered != null) {	
				if (selectionsFiltered [currentIndex] != null) {
					selectionFilterParent = selectionsFiltered [currentIndex].parent.gameObject;
					foreach( Transform t in selectionFilterParent.transform){
						if(t.gameObject.name == "Button"){
							if(t.gameObject.GetComponent<UIEvent>()){
								containsTheShortCut = true;
							}
						}
					}
				}
			}
		}
		if (containsTheShortCut) {
			//its the pause screen
			if (Game.isPaused()) {
				return;
			}
		}


		// Clicks the scroller's current object when the bracket is highlighted, else the parent's
		// tk2dUIItem; with neither, A falls through below.
		if (button == GameController.ButtonType.A) {

			if(canPressButton == false){
				return;
			}
			canPressButton = false;

			if(selectionsFiltered != null){
				if(selectionsFiltered.Count > 0){
					if(selectionsFiltered[currentIndex] != null){
						if(selectionsFiltered[currentIndex].gameObject != null){
							if(scrollerSelectionBracketCurrentObject != null){
								if(selectionsFiltered[currentIndex].gameObject.name == "ScrollerSelectionBrackets"){
									if(scrollerSelectionBracketCurrentObject.GetComponent<tk2dUIItem>() != null){
										scrollerSelectionBracketCurrentObject.GetComponent<tk2dUIItem>().SimulateClick();
										return;
									}
								}
							}
						}
					}
				}
			}
			if( selectionFilterParent != null ){
				if(selectionFilterParent.GetComponent<tk2dUIItem>() != null){
					selectionFilterParent.GetComponent<tk2dUIItem>().SimulateClick();
					return;
				}
			}
		}

		// Directions still held are dropped; right-stick input has no latch.
		if (button == GameController.ButtonType.Up && !canPressUp) {
			return;
		}
		if (button == GameController.ButtonType.Down && !canPressDown) {
			return;
		}
		if (button == GameController.ButtonType.Left && !canPressLeft) {
			return;
		}
		if (button == GameController.ButtonType.Right && !canPressRight) {
			return;
		}


		if (button == GameController.ButtonType.Up) {
			if(canPressUp){
				canPressUp = false;
			}
		}
		if (button == GameController.ButtonType.Down) {
			if(canPressDown){
				canPressDown = false;
			}
		}
		if (button == GameController.ButtonType.Left) {
			if(canPressLeft){
				canPressLeft = false;
			}
		}
		if (button == GameController.ButtonType.Right) {
			if(canPressRight){
				canPressRight = false;
			}
		}


		// On the bracket, Left pages back; with a bracket the right stick does nothing. Shortcut
		// screens move forward and wrap. Example: three items at index 2 go to 0.
		if ((button == GameController.ButtonType.Up) || (button == GameController.ButtonType.Left) || (button == GameController.ButtonType.RSUp)) {
			if(containsScrollerBracket){
				if(selectionsFiltered != null){
					if( button == GameController.ButtonType.Left ){
						if(selectionsFiltered[currentIndex].gameObject.name == "ScrollerSelectionBrackets"){
							scroller.GetComponent<Scroller>().ScrollToPreviousPage();
							return;	
						}
					}
					if( button == GameController.ButtonType.RSUp ){
						return;
					}
				}
			}
			if( containsTheShortCut ){
				currentIndex = Mathf.Max (0, currentIndex + 1);
				currentIndexVertical = Mathf.Max (0, currentIndexVertical + 1);
				//when we go though the list of deselectables, make it go back to start
				if(currentIndex > selectionsFiltered.Count-1){
					currentIndex = 0;
				}
				selectionDirty = true;

				if(currentIndexVertical > selectionsFilteredVertical.Count-1){
					currentIndexVertical = 0;
				}
				selectionDirty = true;

				return;
			} else {
				currentIndex = Mathf.Max (0, currentIndex - 1);
				currentIndexVertical = Mathf.Max (0, currentIndexVertical - 1);
			}

			selectionDirty = true;
			
		}
		
		if ((button == GameController.ButtonType.Down) || (button == GameController.ButtonType.Right) || (button == GameController.ButtonType.RSDown)) {
			if(containsScrollerBracket){
				if(selectionsFiltered != null){
					if(button == GameController.ButtonType.Right){
						if(selectionsFiltered[currentIndex].gameObject.name == "ScrollerSelectionBrackets"){
							scroller.GetComponent<Scroller>().ScrollToNextPage();
							return;
						}
					}
					if( button == GameController.ButtonType.RSDown ){
						return;
					}
				}
			}
			
			// Down and Right skip the UIEvent branch, so only RSDown presses it and skips moving.
			// Otherwise the index rises, clamped to the last item.
			containsTheShortCut = false;
			if(selectionFilterParent != null){
				foreach( Transform t in selectionFilterParent.transform){
					if(t.gameObject.name == "Button"){
						
						if(t.gameObject.GetComponent<UIEvent>()){
							
							if( button != GameController.ButtonType.Down && button != GameController.ButtonType.Right ){
								t.gameObject.GetComponent<UIEvent>().OnPress(false);
								containsTheShortCut = true;
							}
						}
					}
				}
			}
			

			if(!containsTheShortCut){
				currentIndex = Mathf.Max (0, Mathf.Min (selectionsFiltered.Count - 1, currentIndex + 1));
				currentIndexVertical = Mathf.Max (0, Mathf.Min (selectionsFilteredVertical.Count - 1, currentIndexVertical + 1));
				selectionDirty = true;
			}


		}
	}

	// Use this for initialization
	void Awake () {
	}

	/// <summary>
	/// Only with a controller is the given highlight shown; every other filtered highlight is
	/// hidden.
	/// </summary>
	private void MakeSelectionCurrent(Transform selectionCurrent){
		foreach( Transform t in selectionsFiltered){
			if(t != null){
				if(t == selectionCurrent && GameController.UsingController ()){
					t.gameObject.SetActive (true);
					if(t.parent.gameObject.GetComponent<ShopButton>()){
						t.parent.gameObject.GetComponent<ShopButton>().ScrollToThisItem();
					}
					if(t.parent.gameObject.GetComponent<ChapterButton>()){
						t.parent.gameObject.GetComponent<ChapterButton>().ScrollToThisItem();
					}
				} else {
					t.gameObject.SetActive (false);
				}
			}
		}		
	}

	private void MakeSelectionCurrentVertical(Transform selectionCurrent){
		foreach( Transform t in selectionsFilteredVertical){
			if(t == selectionCurrent && GameController.UsingController ()){
				t.gameObject.SetActive (true);
				if(t.parent.gameObject.GetComponent<ShopButton>()){
					t.parent.gameObject.GetComponent<ShopButton>().ScrollToThisItem();
				}
				if(t.parent.gameObject.GetComponent<ChapterButton>()){
					t.parent.gameObject.GetComponent<ChapterButton>().ScrollToThisItem();
				}
			} else {
				t.gameObject.SetActive (false);
			}
		}		
	}

	/// <summary>
	/// Several presses in one frame collapse into one update.
	/// </summary>
	void LateUpdate(){

		if (selectionDirty && GameController.UsingController ()) {
			selectionDirty = false;
			if( selectionsFiltered != null ){
				if( currentIndex < selectionsFiltered.Count){
					MakeSelectionCurrent(selectionsFiltered[currentIndex]);
				}
			}
			// Its index moves even when containsVertical is false.
			if (containsVertical && currentIndexVertical < selectionsFilteredVertical.Count) {
				MakeSelectionCurrentVertical (selectionsFilteredVertical [currentIndexVertical]);
			}
		}
	}
}
