/*
 * Writes one value into the tk2dTextMesh on the same object, chosen by the Type set on the
 * component. Most labels are filled once in OnEnable from ScoreSystem or SaveSystem, then Commit
 * is called so the mesh shows the new text. Loose change and power-up labels also subscribe to
 * SaveSystem events while enabled and unsubscribe in OnDisable, so they refresh whenever those
 * events fire. The stage-start label is written in OnEnable and written again on the first Update
 * after each enable. Chapter-unlock labels also show or hide their parent object depending on
 * whether that chapter is unlocked.
 */
using UnityEngine;

public class TextUpdate : MonoBehaviour {
	public enum Type {
		None,
		RankTotal,
		PortalsForCurrentRank1,
		PortalsForCurrentRank2,
		PortalsForCurrentRank3,
		ControllersCount,
		PopsBoxCount,
		LooseChange,
		PortalsNeededForChapter2,
		PortalsNeededForChapter3,
		PortalsNeededForChapter4,
		PortalsNeededForChapter5,
		PowerUpKeyboardCount,
		PowerUpGolfCartCount,
		PowerUpDoubleJumpCount,
		StageStartNumber,
		LevelSkipCost
	}

	/// <summary>
	/// Selects which branch of OnEnable, Update and the event handlers writes this label; None
	/// matches no branch, so its text is never changed here.
	/// </summary>
	public Type type;

	/// <summary>
	/// Set again by every OnEnable and cleared by the next Update, so the stage-start work in
	/// Update runs exactly once per enable.
	/// </summary>
	private bool dirty = true;

	void Start () {
	
	}

	void Update () {
		if(dirty){
			dirty = false;
			if(type == Type.StageStartNumber){
				if(ScoreSystem.CurrentLevel == 10){
					GetComponent<tk2dTextMesh>().text = Language.Get("EndlessBonusStage_Endless");
					GetComponent<tk2dTextMesh>().Commit();
				}
				else{
					string stageName =  Language.Get("RecordScore_StageNumber");
					// The localized string carries a "#" placeholder for the level, e.g. level 4
					// turns "#" into "4"; level 10 uses the endless text instead.
					stageName = stageName.Replace("#", ScoreSystem.CurrentLevel.ToString());
					GetComponent<tk2dTextMesh>().text = stageName;
					GetComponent<tk2dTextMesh>().Commit();
				}
				// On chapter 1 level 1, unless the game came from a retry, the label is written
				// and then its whole object is destroyed, so it never shows there.
				if(ScoreSystem.CurrentLevel == 1 && ScoreSystem.CurrentChapter == 1 && !Game.gameIsFromRetry){
					Destroy(gameObject);
				}
			}
		}
		
	}

	/// <summary>
	/// Mirrors the subscriptions in OnEnable with the same type checks, so repeated enable and
	/// disable cycles never stack duplicate handlers.
	/// </summary>
	void OnDisable(){
		if (type == Type.LooseChange) {
			SaveSystem.OnLooseChangeEvent -= OnLooseChangeEvent;
		}
		if (type == Type.PowerUpKeyboardCount || type == Type.PowerUpGolfCartCount || type == Type.PowerUpDoubleJumpCount) {
			SaveSystem.OnPowerUpEvent -= OnPowerUpEvent;
		}
	}

	/// <summary>
	/// Re-reads the total from SaveSystem rather than using the event argument, so the label
	/// matches the saved value.
	/// </summary>
	void OnLooseChangeEvent(int total){
		GetComponent<tk2dTextMesh>().text = SaveSystem.TotalLooseChange().ToString();
		GetComponent<tk2dTextMesh>().Commit();
	}

	/// <summary>
	/// Each power-up type reads its own count; zero shows "+" instead of "0", e.g. a count of 3
	/// shows "3". Labels of any other type match none of the branches, so OnEnable can call this
	/// for every label.
	/// </summary>
	void UpdatePowerUps () {
		if (type == Type.PowerUpKeyboardCount) {
			int count = SaveSystem.GetCountForPowerUp ("Keyboard");
			if (count == 0) {
				GetComponent<tk2dTextMesh>().text = "+";
			} else {
				GetComponent<tk2dTextMesh>().text = count.ToString ();
			}
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.PowerUpGolfCartCount) {
			int count = SaveSystem.GetCountForPowerUp ("GolfCart");
			if (count == 0) {
				GetComponent<tk2dTextMesh>().text = "+";
			} else {
				GetComponent<tk2dTextMesh>().text = count.ToString ();
			}
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.PowerUpDoubleJumpCount) {
			int count = SaveSystem.GetCountForPowerUp ("DoubleJump");
			if (count == 0) {
				GetComponent<tk2dTextMesh>().text = "+";
			} else {
				GetComponent<tk2dTextMesh>().text = count.ToString ();
			}
			GetComponent<tk2dTextMesh>().Commit();
		}
	}

	void OnPowerUpEvent(int total){
		UpdatePowerUps ();
	}

	void LateUpdate () {
		if (type == Type.ControllersCount) {
			if(GameController.UsingController()){
			}
		}
	}

	void OnEnable () {
		// Writing here as well as in Update makes the label correct on the first frame it is
		// visible, before Update runs.
		if(type == Type.StageStartNumber){
			if(ScoreSystem.CurrentLevel == 10){
				GetComponent<tk2dTextMesh>().text = Language.Get("EndlessBonusStage_Endless");
				GetComponent<tk2dTextMesh>().Commit();
			}
			else{
				string stageName =  Language.Get("RecordScore_StageNumber");
				stageName = stageName.Replace("#", ScoreSystem.CurrentLevel.ToString());
				GetComponent<tk2dTextMesh>().text = stageName;
				GetComponent<tk2dTextMesh>().Commit();
			}
		}
		dirty = true;
		if (type == Type.LevelSkipCost) {
			GetComponent<tk2dTextMesh>().text = SaveSystem.GetCostForLevelSkip().ToString();
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.LooseChange) {
			// Subscribes first and then writes the current total, so the label is right even if no
			// event fires afterwards.
			SaveSystem.OnLooseChangeEvent += OnLooseChangeEvent;
			GetComponent<tk2dTextMesh>().text = SaveSystem.TotalLooseChange().ToString();
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.PowerUpKeyboardCount || type == Type.PowerUpGolfCartCount || type == Type.PowerUpDoubleJumpCount) {
			SaveSystem.OnPowerUpEvent += OnPowerUpEvent;
		}
		// Fills the power-up counts at once; later changes arrive through OnPowerUpEvent.
		UpdatePowerUps ();
		if (type == Type.RankTotal) {
			GetComponent<tk2dTextMesh>().text = "" + ScoreSystem.RankTotal ();
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.PortalsForCurrentRank1) {
			// Concatenating with "" turns the returned number into the label string; the values
			// are for the current chapter and level.
			GetComponent<tk2dTextMesh>().text =  "" + ScoreSystem.ScoreNeeedForRank1Chapter(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.PortalsForCurrentRank2) {
			GetComponent<tk2dTextMesh>().text =  "" + ScoreSystem.ScoreNeeedForRank2Chapter(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.PortalsForCurrentRank3) {
			GetComponent<tk2dTextMesh>().text =  "" + ScoreSystem.ScoreNeeedForRank3Chapter(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.PopsBoxCount) {
			GetComponent<tk2dTextMesh>().text =  "" + SaveSystem.TotalPopsBox ();
			GetComponent<tk2dTextMesh>().Commit();
		}
		if (type == Type.PortalsNeededForChapter2) {
			GetComponent<tk2dTextMesh>().text =  "" + ScoreSystem.UnlockChapter2RankTotal();
			GetComponent<tk2dTextMesh>().Commit();
			// Hides or shows the label's parent, not just the text, so this object needs a parent.
			// Once chapter 2 is unlocked the parent is hidden; otherwise it is shown again on
			// every enable.
			if(ScoreSystem.CheckUnlockedChapter(2)){
				transform.parent.gameObject.SetActive(false);
			}
			else{
				transform.parent.gameObject.SetActive(true);
			}
		}
		if (type == Type.PortalsNeededForChapter3) {
			GetComponent<tk2dTextMesh>().text =  "" + ScoreSystem.UnlockChapter3RankTotal();
			GetComponent<tk2dTextMesh>().Commit();
			if(ScoreSystem.CheckUnlockedChapter(3)){
				transform.parent.gameObject.SetActive(false);
			}
			else{
				transform.parent.gameObject.SetActive(true);
			}
		}
		if (type == Type.PortalsNeededForChapter4) {
			GetComponent<tk2dTextMesh>().text =  "" + ScoreSystem.UnlockChapter4RankTotal();
			GetComponent<tk2dTextMesh>().Commit();
			if(ScoreSystem.CheckUnlockedChapter(4)){
				transform.parent.gameObject.SetActive(false);
			}
			else{
				transform.parent.gameObject.SetActive(true);
			}
		}
		if (type == Type.PortalsNeededForChapter5) {
			GetComponent<tk2dTextMesh>().text =  "" + ScoreSystem.UnlockChapter5RankTotal();
			GetComponent<tk2dTextMesh>().Commit();
			if(ScoreSystem.CheckUnlockedChapter(5)){
				transform.parent.gameObject.SetActive(false);
			}
			else{
				transform.parent.gameObject.SetActive(true);
			}
		}
	}
}
