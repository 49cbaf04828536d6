/*
 * Drives several menu screens from one component, each turned on by the four screen flags: the hot
 * dog guy shop, the upgrade shop, the results screen and the purchase screen. OnEnable sets up
 * whichever flags are set. It rolls the three shop items, refreshes portal-prize progress kept in
 * SaveSystem, picks the next, skip, retry and menu buttons, and sets isDirty so the next Update
 * fills in star icons and results thresholds. Once startResults and a count-up flag are set,
 * Update animates the ghost and portal counters and flags stars as thresholds are met. AwardStar1,
 * AwardStar2 and AwardStar3 reveal those stars, pay coins and may unlock chapters.
 * skipResultsScreenCountUp jumps to the final state, and the remaining methods play shop
 * animations and particles.
 */
using UnityEngine;

public class GUIScreen : MonoBehaviour {
	/// <summary>
	/// Screen-kind flags. Each one gates its own branches in OnEnable, Update and the animation
	/// methods, and nothing here stops more than one from being set.
	/// </summary>
	public bool hotDogGuyShop;
	public bool upgradeShop;
	public bool resultsScreen;
	public bool iapScreen;

	/// <summary>
	/// Object whose Animator component LateUpdate and Squirt read and drive through the "Squirt"
	/// bool.
	/// </summary>
	public GameObject animator;
	/// <summary>
	/// Particle object restarted from time zero on a purchase outro or a squirt; LateUpdate stops
	/// it once playback passes 0.8 seconds while the animator is idle.
	/// </summary>
	public GameObject particleSystemObject;
	
	public GameObject hotDogGuyShopCloseButton;
	public GameObject hotDogGuyShopItem1;
	public GameObject hotDogGuyShopItem2;
	public GameObject hotDogGuyShopItem3;
	public tk2dTextMesh LabelStageNumber;
	public tk2dTextMesh LabelLooseChange;
	public GameObject CharacterScroller;
	public GameObject ButtonSkip;
	public GameObject ButtonNext;
	
	public GameObject ButtonMenu;

	public GameObject ButtonRetry;
	
	/// <summary>
	/// Grey/gold pairs for the three results stars. AwardStarN hides the grey one and shows the
	/// gold one, and the reveal step in Update checks the gold one's activeSelf so a star is not
	/// revealed twice.
	/// </summary>
	public GameObject StarGold1;
	public GameObject StarGrey1;
	public GameObject StarGold2;
	public GameObject StarGrey2;
	public GameObject StarGold3;
	public GameObject StarGrey3;
	public GameObject upgradeShopGoldStarsBlank;
	/// <summary>
	/// Star icons set on the first dirty Update: by stored rank count in endless levels, or one per
	/// goal met (finish, ghosts, portals) in timed levels.
	/// </summary>
	public GameObject upgradeShopGoldStars1;
	public GameObject upgradeShopGoldStars2;
	public GameObject upgradeShopGoldStars3;
	
	public GameObject upgradeShopMorePortalsText;
	public GameObject upgradeShopUntilNextText;
	public GameObject upgradeShopNextPrize;
	public GameObject upgradeShopUnlockAllChars;
	
	/// <summary>
	/// UpdateSettingsScreenControlOptions shows exactly one of these four for saved control types 1
	/// to 4.
	/// </summary>
	public GameObject settingsScreenControlOption1;
	public GameObject settingsScreenControlOption2;
	public GameObject settingsScreenControlOption3;
	public GameObject settingsScreenControlOption4;
	
	public tk2dTextMesh resultsScreenBestGhostsToasted;
	public tk2dTextMesh resultsScreenBestPortalsClosed;
	public tk2dTextMesh resultsScreenGhostCountUpText;
	public tk2dTextMesh resultsScreenPortalCountUpText;
	public GameObject resultsScreenLargeGhost;
	public GameObject resultsScreenLargePortal;
	public GameObject resultsScreenGhostX;
	public GameObject resultsScreenPortalX;
	public tk2dTextMesh resultsScreenStarOneNumberLabel;
	public tk2dTextMesh resultsScreenStarTwoNumberLabel;
	public tk2dTextMesh resultsScreenStarThreeNumberLabel;
	public tk2dSprite resultsScreenStarOneIconSprite;
	public tk2dSprite resultsScreenStarTwoIconSprite;
	public GameObject resultsScreenStarOneIcon;
	public GameObject resultsScreenStarTwoIcon;
	public GameObject resultsScreenStarThreeIcon;
	public GameObject resultsScreenGhostScore;
	public GameObject resultsScreenPortalScore;
	/// <summary>
	/// Seconds lastCountupAdded must reach before a timed ghost or portal count settles into
	/// success or buzzer; each settle resets the timer, so the next settle waits another 1.2 s.
	/// </summary>
	private float resultsStarRevealDelay = 1.2f;
	public GameObject resultsScreenStarReward1;
	public GameObject resultsScreenStarReward2;
	public GameObject resultsScreenStarReward3;
	public tk2dTextMesh resultsScreenStarReward1Text;
	public tk2dTextMesh resultsScreenStarReward2Text;
	public tk2dTextMesh resultsScreenStarReward3Text;
	
	
	/// <summary>
	/// Thresholds filled on the first dirty Update. In timed levels rank 1 is 0, rank 2 is the
	/// ghost target and rank 3 the portal target; in endless levels all three are portal counts
	/// from ScoreSystem.
	/// </summary>
	private int resultsScreenRank1ScoreNeeded;
	private int resultsScreenRank2ScoreNeeded;
	private int resultsScreenRank3ScoreNeeded;
	

	/// <summary>
	/// Counts down by Time.deltaTime once startResults is set, and the whole count-up loop is
	/// skipped until it reaches zero; setting it back to 0.3 when a star is revealed pauses the
	/// loop for another 0.3 s.
	/// </summary>
	private float revealRankingInitialStartDelay = 0.3f;

	/// <summary>
	/// Added the first time the component is enabled and kept across disables, so re-enabling never
	/// adds a second source; Update only ever stops it.
	/// </summary>
	private AudioSource audio_source;
	public AudioClip resultsCountUpSound;


	#region PORTAL UNLOCKS 

	public GameObject animationObject;
	public bool startedAnimation ;

	/// <summary>
	/// Time the count-up loop has run since the last settle or timed star 1. It is compared with
	/// 0.2 s for timed star 1 and with resultsStarRevealDelay for the count settle.
	/// </summary>
	float lastCountupAdded;
	/// <summary>
	/// Time.time of the last change to scoreCountUp, used to pace the displayed count.
	/// </summary>
	float lastCountRandomChange;

	/// <summary>
	/// Last star step handled; it starts at 0, star 1's reveal needs 0 and star 2's reveal needs 1,
	/// which forces the order star 1 then star 2.
	/// </summary>
	int rankShowing; // 3 -> 2 -> 1 
	
	/// <summary>
	/// Rank this run earned, computed in OnEnable from the run's portals and ghosts; the star 1
	/// reveal requires it to be at least 1.
	/// </summary>
	int currentRanking;
	

	/// <summary>
	/// Value shown on the counting label. In endless it is a real climbing count checked against
	/// thresholds; in timed levels it is random filler until the real number is shown on settle.
	/// </summary>
	int scoreCountUp = 0;
	/// <summary>
	/// Stars granted by the Update paths during this showing (the AwardStarN methods don't bump
	/// it); CheckForUnlockedChapter adds it to the previous rank total.
	/// </summary>
	int starsAwarded = 0;
	/// <summary>
	/// Final counts copied from Game.game on the first dirty Update; counters end on these values.
	/// </summary>
	int ghostCountUpTarget;
	int portalsCountUpTarget;
	

	/// <summary>
	/// Star-earned flags, separate from the reveal. Each flag is checked before it is set, so
	/// starsAwarded is bumped once per star, and skipResultsScreenCountUp skips stars whose flag is
	/// already true.
	/// </summary>
	[HideInInspector]
	public bool awardStar1;
	bool awardStar2;
	bool awardStar3;
	
	/// <summary>
	/// Endless only: set when the count reaches the portal target, which stops label updates and
	/// enables the final endless hand-off further down.
	/// </summary>
	bool finishedCountUp;

	/// <summary>
	/// Set from outside this class. startResults enables the loop in Update, and the three flags
	/// below pick which counter runs; Update clears the ghost and portal flags when their count
	/// settles.
	/// </summary>
	[HideInInspector]
	public bool startResults;
	[HideInInspector]
	public bool startResultsGhostCountUp;
	[HideInInspector]
	public bool startResultsPortalCountUp;
	[HideInInspector]
	public bool startResultsPortalCountUpEndless;

	/// <summary>
	/// Single looping count-up sound. Whichever counter runs first creates it lazily, and it is
	/// destroyed when a count settles or finishes, on skip, and in OnDisable.
	/// </summary>
	private GameObject LoopSoundObject;

	/// <summary>
	/// Shown until SaveSystem.AfterIAP reports true, then hidden on every enable.
	/// </summary>
	public GameObject bonusCostumeBanner;

	#endregion
	
	
	#region PORTAL UNLOCK FUNCTIONS
	/// <summary>
	/// Portals required for a prize name: for "character", the total ScoreSystem gives for the next
	/// locked character; for "pops box", 100; any other name, 999.
	/// </summary>
	private int PortalsNeededForPrize(string prizeName){
        
		switch(prizeName){
			case "character":
				string nextCharacter = SaveSystem.GetNextCharacterToUnlockName();
				return ScoreSystem.TotalPortalsNeededForCharacter(nextCharacter);
			case "pops box":
				return 	100;
			default:
				return 999;
		}
	}
	
	/// <summary>
	/// Sets the prize icon from the saved prize name. If the prize is a character but no next
	/// character exists ("None"), it rolls a new prize and carries the saved portal count over to
	/// it.
	/// </summary>
	private void UpdatePrizeSprite(){
		if(SaveSystem.GetTotalPortalsClosedCurrentPrizeName() == "character"){
			string nextCharacter = SaveSystem.GetNextCharacterToUnlockName();
			if(nextCharacter != "None") {
				upgradeShopNextPrize.GetComponent<tk2dSprite>().SetSprite("menus_hotdogguy_items_newcostume_" + nextCharacter.ToLower());
			} else {
				// Saved before UpdatePrize resets the counter, so the progress can be re-added to
				// the newly rolled prize.
				int portals = SaveSystem.TotalPortalsClosedForCurrentPrize();
				UpdatePrize();
				SaveSystem.AddToTotalPortalsClosedForCurrentPrize(portals);
				UpdateMorePortalsText();
				Debug.Log("No character selected to unlock");
			}
		}
		
		// A separate check rather than an else, so it also sees a name changed by the reroll
		// above.
		if(SaveSystem.GetTotalPortalsClosedCurrentPrizeName() == "pops box"){
			upgradeShopNextPrize.GetComponent<tk2dSprite>().SetSprite("icon_popsbox_small");
		}
	}
	
	/// <summary>
	/// Pays out a prize. For a character it unlocks it, scrolls the character scroller to that
	/// character's page, plays the unlock sound and then the character's tagged-in line, built from
	/// the name: "Bob" loads "Audio/Bob/sfx_bob_taggedin1". A pops box adds one box; any other name
	/// does nothing.
	/// </summary>
	private void AwardPrizeNamed(string prizeName){
		
		switch(prizeName){
			case "character":	
				string nextCharacter = SaveSystem.GetNextCharacterToUnlockName();
				if(nextCharacter != "None") {
					SaveSystem.UnlockCharacter(nextCharacter);
					CharacterScroller.GetComponent<Scroller>().ScrollToPage(ScoreSystem.IndexForCharacter(nextCharacter));
					
					AudioClip sfxClip = (AudioClip)Resources.Load("Audio/sfx_menus_unlockcharacter");
					SoundManager.PlaySFX(sfxClip, Game.sfxVolume);
					
					string charucLower = nextCharacter.ToLower();
					//assume if its tagged in its new
					AudioClip charactersfxClip = (AudioClip)Resources.Load("Audio/"+nextCharacter+"/sfx_"+ charucLower +"_taggedin1");
					SoundManager.PlaySFX(charactersfxClip, Game.sfxVolume);
					
				} else {
					Debug.Log("No character selected to unlock ,this shouldnt happen");
				}
			break;
			case "pops box":
				SaveSystem.AddToTotalPopsBox(1);
			break;
		}
	}
	
	/// <summary>
	/// Prize pools: row 0 holds six "character" entries and row 1 three "pops box" entries.
	/// UpdatePrize uses row 0's length as the number of characters to count, and since each row
	/// repeats one name, a random pick always yields that row's name.
	/// </summary>
	private string[][] UpgradeShopPortalUnlocks(){
		string[] boxFirstPortals = new string[]{
			"character",
			"character",
			"character",
			"character",
			"character",
			"character",
		};
		
		string[] boxSecondPortals = new string[]{
			"pops box",
			"pops box",
			"pops box",
		};
		
		string[][] Portals = new string[][]{
			boxFirstPortals,
			boxSecondPortals,
		};
		
		return Portals;
		
	}
	
	
	/// <summary>
	/// Rolls the next portal prize. It counts unlocked characters among CharacterNames indices 2 to
	/// numCharacterPortals+1 (2..7 for six entries); with fewer than six unlocked the prize is
	/// "character", otherwise "pops box". It then saves the name, resets the prize counter and
	/// refreshes the texts and icon. Example: 4 of those 6 unlocked, so row 0 and "character".
	/// </summary>
	private void UpdatePrize(){
		
        string[][] PortalsGroup = UpgradeShopPortalUnlocks();
        
		int numCharacterPortals = PortalsGroup[0].Length;
		int totalCharactersUnlocked = 0;
		for(int i=0;i<ScoreSystem.CharacterNames.Length;i++){
			if(i>1 && i < numCharacterPortals + 2){// we dont count first 2 chars (hdg and sally)
				if(SaveSystem.CheckCharacterUnlocked(ScoreSystem.CharacterNames[i])){
					totalCharactersUnlocked++;
				}
			}
		}
		
		int groupIndex = 0;
		if(totalCharactersUnlocked < numCharacterPortals){
			groupIndex = 0;
		} else {
			groupIndex = 1;
		}
		
		int randomLength = PortalsGroup[groupIndex].Length;
		
		
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to length-1.
		string item = PortalsGroup[groupIndex][UnityEngine.Random.Range(0,randomLength)];
		
		SaveSystem.SetTotalPortalsClosedCurrentPrizeName(item);		
		SaveSystem.ResetTotalPortalsClosedForCurrentPrize();
		
		int currentPortalsCount = SaveSystem.TotalPortalsClosedForCurrentPrize();
		int neededPortalsCount = PortalsNeededForPrize(SaveSystem.GetTotalPortalsClosedCurrentPrizeName());
		
		// Portals still needed, clamped at zero. Example: need 100, have 30, so the label reads
		// "70 " followed by the localized suffix.
		int differentBetween = neededPortalsCount - currentPortalsCount;
		
		if(differentBetween<0){
			differentBetween = 0;
		}
		
		upgradeShopMorePortalsText.GetComponent<tk2dTextMesh>().text = differentBetween + " " + Language.Get("PortalsNeeded_More");
		upgradeShopMorePortalsText.GetComponent<tk2dTextMesh>().Commit();
		
		// Picks the second line's text by prize kind: one for a character, another for any other
		// prize.
		if(SaveSystem.GetTotalPortalsClosedCurrentPrizeName() == "character"){
			upgradeShopUntilNextText.GetComponent<tk2dTextMesh>().text = Language.Get("PortalsNeeded_UntilNextCharacter");
			upgradeShopUntilNextText.GetComponent<tk2dTextMesh>().Commit();
		} else {
			upgradeShopUntilNextText.GetComponent<tk2dTextMesh>().text = Language.Get("PortalsNeeded_ForFree");	
			upgradeShopUntilNextText.GetComponent<tk2dTextMesh>().Commit();
		}
		
		// UpdatePrizeSprite may call back into UpdatePrize when the rolled character prize has no
		// character left.
		UpdatePrizeSprite();
	}
	

	/// <summary>
	/// Pays out when the saved portal count has reached the current prize's need. It awards the
	/// prize, adds one to prizes collected and rolls a new prize. Only one prize is paid per call,
	/// however far past the need the count is.
	/// </summary>
	private void CheckForPrizeAward(){
		
		bool updatePrizeText = false;
		bool paidOut = false;
		
		int currentPortalsCount = SaveSystem.TotalPortalsClosedForCurrentPrize();
		int neededPortalsCount = PortalsNeededForPrize(SaveSystem.GetTotalPortalsClosedCurrentPrizeName());
		
		int differentBetween = neededPortalsCount - currentPortalsCount;

		
		if(differentBetween<=0){
			updatePrizeText = true;
			paidOut = true;
			differentBetween=0;
		}
		
		
		if(paidOut){
			
			this.AwardPrizeNamed(SaveSystem.GetTotalPortalsClosedCurrentPrizeName());
			
			SaveSystem.AddToTotalPrizesCollected(1);

		}
		
		if(updatePrizeText){
			UpdatePrize();
		}
		
		
	}
	
	/// <summary>
	/// Refreshes the two progress labels the same way UpdatePrize does, without rolling a new
	/// prize.
	/// </summary>
	private void UpdateMorePortalsText(){
		int currentPortalsCount = SaveSystem.TotalPortalsClosedForCurrentPrize();
		int neededPortalsCount = PortalsNeededForPrize(SaveSystem.GetTotalPortalsClosedCurrentPrizeName());
		int differentBetween = neededPortalsCount - currentPortalsCount;
		
		if(differentBetween<0){
			differentBetween = 0;
		}
		
		upgradeShopMorePortalsText.GetComponent<tk2dTextMesh>().text = differentBetween + " " + Language.Get("PortalsNeeded_More");
		upgradeShopMorePortalsText.GetComponent<tk2dTextMesh>().Commit();
		
		if(SaveSystem.GetTotalPortalsClosedCurrentPrizeName() == "character"){
			upgradeShopUntilNextText.GetComponent<tk2dTextMesh>().text = Language.Get("PortalsNeeded_UntilNextCharacter");
			upgradeShopUntilNextText.GetComponent<tk2dTextMesh>().Commit();
		} else {
			upgradeShopUntilNextText.GetComponent<tk2dTextMesh>().text = Language.Get("PortalsNeeded_ForFree");	
			upgradeShopUntilNextText.GetComponent<tk2dTextMesh>().Commit();
		}
	}
	
	/// <summary>
	/// On the first visit (prizes collected is 0) it bumps that total to 1 so this branch runs
	/// once, rolls the first prize and adds this run's portals to it. Later visits only refresh the
	/// text and icon.
	/// </summary>
	private void GetCurrentUpgradeShopPortalUnlocks(){
		
		
		if(SaveSystem.TotalPrizesCollected() == 0){
			
			SaveSystem.AddToTotalPrizesCollected(1);
			UpdatePrize();
			
			SaveSystem.AddToTotalPortalsClosedForCurrentPrize(Game.game.portalsClosed);
		}
		
		UpdateMorePortalsText();
		UpdatePrizeSprite();
		
	}
	
	#endregion


	#region ITEMS FOR HOTDOG GUY
	
	
	/// <summary>
	/// The payout check runs only through this call, not in OnEnable, and only on an upgrade-shop
	/// screen.
	/// </summary>
	public void FinishUpgradeShopIntro(){
	
		if(this.upgradeShop){
			
			this.CheckForPrizeAward();
			
		}
	}
	
	/// <summary>
	/// Each row holds three item names and a weight stored as text at index 3. RandomizeItems
	/// parses the weights and picks a row with them, so the first two rows (26) are picked 13 times
	/// as often as the costume rows (2).
	/// </summary>
	private string[][] HotDogGuyItemGroups(){
		string[] group1 = new string[]{"strength","shield","speed","26"};
		string[] group2 = new string[]{"shield","speed","strength","26"};
		string[] group3 = new string[]{"shield","strength","popsBox","14"};
		string[] group4 = new string[]{"speed","shield","popsBox","14"};
		string[] group5 = new string[]{"speed","strength","popsBox","14"};
		string[] group6 = new string[]{"strength","shield","costume","2"};
		string[] group7 = new string[]{"speed","strength","costume","2"};
		
		string[][] groups = new string[][]{group1,group2,group3,group4,group5,group6,group7};
		return groups;
	}
	
	
	/// <summary>
	/// Picks one weighted row, forces row 0 on chapter 1 levels 6 and 7, shuffles that row's three
	/// names and gives one to each shop button.
	/// </summary>
	void RandomizeItems(){
		
		string[][] groups = HotDogGuyItemGroups();
		
		int[] bias = new int[groups.Length];
		int i = 0;
		int oneHunnert = 0;
		foreach(string[] group in groups){
			// int.Parse throws if a row's last entry is not a whole number.
			int biasAmount = int.Parse(group[3]);
			oneHunnert += biasAmount;
			bias[i] = biasAmount;
			i++;
		}
		
		if(oneHunnert != 100) Debug.Log("Hot Dog Guy Item Group Chance Total Does Not Add To 100");
		
		
		// Whatever BiasedRandom returns is used directly as the row index below.
		int groupIndex = Game.BiasedRandom(bias);
		bool tutorialShop = false;
		if(ScoreSystem.CurrentChapter == 1){
			if(ScoreSystem.CurrentLevel == 6 || ScoreSystem.CurrentLevel == 7){
				groupIndex = 0;
				// Level 7 still gets row 0 but without the tutorial marking; only level 6 sets it.
				if(ScoreSystem.CurrentLevel != 7){
					tutorialShop = true;
				}
			}
		}
		
		string[] itemsToRandomize = groups[groupIndex];
		
		string[] items = new string[3]{
			itemsToRandomize[0],
			itemsToRandomize[1],
			itemsToRandomize[2],
		};
        
        // Fisher–Yates shuffle. Slot t swaps with a random slot from t to 2 (upper bound
        // excluded), so all six orders of the three items are equally likely. Example: t=0 draws r
        // in 0..2, t=1 draws r in 1..2, and t=2 swaps with itself.
        for (var t = 0; t < items.Length; t++) {
            string tmp = items[t];
            int r = UnityEngine.Random.Range(t, items.Length);
            items[t] = items[r];
            items[r] = tmp;
        }
		
		if(hotDogGuyShopItem1 != null){
			// The tutorial flag is only ever set true here, never cleared.
			if(tutorialShop){
				hotDogGuyShopItem1.GetComponent<ShopButton>().tutorialShop = true;
			}
			hotDogGuyShopItem1.GetComponent<ShopButton>().type =  ButtonItemTypeFromName(items[0]);
		}
		
		if(hotDogGuyShopItem2 != null){
			if(tutorialShop){
				hotDogGuyShopItem2.GetComponent<ShopButton>().tutorialShop = true;
			}
			hotDogGuyShopItem2.GetComponent<ShopButton>().type =  ButtonItemTypeFromName(items[1]);
		}
		
		
		if(hotDogGuyShopItem3 != null){
			if(tutorialShop){
				hotDogGuyShopItem3.GetComponent<ShopButton>().tutorialShop = true;
			}
			hotDogGuyShopItem3.GetComponent<ShopButton>().type =  ButtonItemTypeFromName(items[2]);
		}
	}
	
	/// <summary>
	/// Case-sensitive exact match on the names used in HotDogGuyItemGroups; any other text yields
	/// Type.None.
	/// </summary>
	ShopButton.Type ButtonItemTypeFromName(string name){
		if(name == "shield"){
			return ShopButton.Type.PickleShieldIncrease;
		} 
		
		if(name == "strength"){
			return ShopButton.Type.StrengthIncrease;
		}
		
		if(name == "speed"){
			return ShopButton.Type.SpeedIncrease;
		} 
		
		if(name == "popsBox"){
			return ShopButton.Type.PopsBox;
		}
		
		if(name == "costume"){
			return ShopButton.Type.CostumePurchase;
		}
		
		return ShopButton.Type.None;
	}
	
	#endregion
	
	
	#region Activations
	/// <summary>
	/// Runs on every enable, so shop items are rerolled and the results ranking recomputed each
	/// time a screen opens.
	/// </summary>
	void OnEnable()
	{

		if(bonusCostumeBanner != null){
			if(SaveSystem.AfterIAP()){
				bonusCostumeBanner.SetActive(false); 
			} else {
				bonusCostumeBanner.SetActive(true); 
			}
		}
		
		if(hotDogGuyShop){
			this.RandomizeItems();
		}
		
		if(upgradeShop){
			this.GetCurrentUpgradeShopPortalUnlocks();	
			PlayerUpgrade.isDirty = true;
		}
		
		// Created only when missing, so repeated enables reuse one source.
		if(audio_source == null)
			audio_source = gameObject.AddComponent<AudioSource>();
		
		if(LabelStageNumber)
		{
			if(SpawnController.endless == true){
				LabelStageNumber.text = Language.Get("EndlessBonusStage_Endless");
				LabelStageNumber.Commit();
			} else {
				// The localized text's "#" is replaced by the level number, e.g. "Stage #" with
				// level 5 gives "Stage 5".
				string _holder = Language.Get("RecordScore_StageNumber");
				_holder = _holder.Replace("#",ScoreSystem.CurrentLevel.ToString());
				LabelStageNumber.text = _holder;
				LabelStageNumber.Commit();
			}
		}
		// Makes the next Update redo the star icons and results setup for this opening.
		isDirty = true;
		
		if(LabelLooseChange){
			LabelLooseChange.text = string.Empty + SaveSystem.TotalLooseChange();
			LabelLooseChange.Commit();
		}
		
		
		if(resultsScreen){
			
			// Uses this run's portals and ghosts, so the value reflects the run just played rather
			// than the stored best.
			this.currentRanking = ScoreSystem.RankingForLevel(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel,Game.game.portalsClosed ,Game.game.ghostsToasted);
			
			
			// Unlocks the achievement once the total rank across levels is 120 or more.
			if(ScoreSystem.RankTotal()>=120){
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_bigwinner);
			}
			
		}
		
		if(CharacterScroller)
		{
			CharacterScroller.SetActive(true);
		}
		
		// Button choice: if the next level is unlocked, show Next. If only its chapter is
		// unlocked, show Skip after a game over and Next otherwise. If neither, a game over shows
		// Retry and Menu side by side at x 70 and -70, and anything else shows Next. Endless
		// levels then override to Retry and Menu.
		if(ButtonNext && ButtonSkip)
		{
			var x = ScoreSystem.GetNextLevelFor(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel).x;
			var y = ScoreSystem.GetNextLevelFor(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel).y;
			if(ScoreSystem.CheckUnlocked(x, y) == true)
			{
				ButtonNext.SetActive(true);
				ButtonSkip.SetActive(false);
			}
			else if(ScoreSystem.CheckUnlockedChapter(x) == true)
			{
				if(Game.gameOver){
					ButtonNext.SetActive(false);
					ButtonSkip.SetActive(true);
				} else {
					ButtonNext.SetActive(true);
					ButtonSkip.SetActive(false);
				}
			}
			else
			{
				if(Game.gameOver){
					ButtonNext.SetActive(false);
					ButtonSkip.SetActive(false);
					ButtonRetry.SetActive(true);
					ButtonMenu.SetActive(true);
					ButtonMenu.transform.localPosition = new Vector3(-70,ButtonRetry.transform.localPosition.y,0);
					ButtonRetry.transform.localPosition = new Vector3(70,ButtonRetry.transform.localPosition.y,0);
				} else {
					ButtonNext.SetActive(true);
					ButtonSkip.SetActive(false);
				}
			}
			
			if(SpawnController.endless){
				ButtonNext.SetActive(false);
				ButtonSkip.SetActive(false);
				ButtonRetry.SetActive(true);
				ButtonMenu.SetActive(true);
				ButtonMenu.transform.localPosition = new Vector3(-70,ButtonRetry.transform.localPosition.y,0);
				ButtonRetry.transform.localPosition = new Vector3(70,ButtonRetry.transform.localPosition.y,0);
			}

			// Called after the button active states are final, since they can change in the
			// branches above.
			GetComponent<GameControllerSelection>().FilterSelections();
		}
		
		// play HAVEN
		if(iapScreen){
			PlayHaven.PlayHavenManager.instance.ContentRequest("game_shop");
		}
	}
	
	
	
	/// <summary>
	/// Forwards the outro-finished call to the game object, if one exists.
	/// </summary>
	public void FinishedResultsScreenOutro(){
		
		if(Game.game!=null){
			Game.game.FinishedResultsScreenOutro();
		}
	}
	
	/// <summary>
	/// Rewinds both before and after swapping in the intro clip, so the clip starts from its first
	/// frame; particles are hidden for the intro.
	/// </summary>
	public void PlayIntro()
	{
		if(hotDogGuyShop){
			particleSystemObject.SetActive(false);
			gameObject.transform.GetComponent<Animation>().Rewind();
			gameObject.transform.GetComponent<Animation>().clip = gameObject.transform.GetComponent<Animation>().GetClip("HotdogGuy_Shop_intro");
			gameObject.transform.GetComponent<Animation>().Rewind();
			gameObject.transform.GetComponent<Animation>().Play();
		}
	}
	
	public void PlayOutro()
	{
		if(hotDogGuyShop){
			gameObject.transform.GetComponent<Animation>().clip = gameObject.transform.GetComponent<Animation>().GetClip("HotdogGuy_Shop_outro");
			gameObject.transform.GetComponent<Animation>().Rewind();
			gameObject.transform.GetComponent<Animation>().Play();
		}
	}
	
	/// <summary>
	/// Clearing and setting time to 0 before Play restarts the particle burst from the start each
	/// purchase.
	/// </summary>
	public void PlayOutroPurchased()
	{
		if(hotDogGuyShop){
			gameObject.transform.GetComponent<Animation>().clip = gameObject.transform.GetComponent<Animation>().GetClip("HotdogGuy_Shop_outro_purchased");
			gameObject.transform.GetComponent<Animation>().Rewind();
			particleSystemObject.GetComponent<ParticleSystem>().Clear();
			particleSystemObject.GetComponent<ParticleSystem>().time = 0F;
			particleSystemObject.GetComponent<ParticleSystem>().Play();
			gameObject.transform.GetComponent<Animation>().Play();
			particleSystemObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// A saved value outside 1 to 4 leaves all four options as they were.
	/// </summary>
	public void UpdateSettingsScreenControlOptions()
	{
		int activeControl = SaveSystem.GetControlTypePrefNumber();
		if (activeControl == 1)
		{
			settingsScreenControlOption1.SetActive(true);
			settingsScreenControlOption2.SetActive(false);
			settingsScreenControlOption3.SetActive(false);
			settingsScreenControlOption4.SetActive(false);
		}
		if (activeControl == 2)
		{
			settingsScreenControlOption1.SetActive(false);
			settingsScreenControlOption2.SetActive(true);
			settingsScreenControlOption3.SetActive(false);
			settingsScreenControlOption4.SetActive(false);
		}
		if (activeControl == 3)
		{
			settingsScreenControlOption1.SetActive(false);
			settingsScreenControlOption2.SetActive(false);
			settingsScreenControlOption3.SetActive(true);
			settingsScreenControlOption4.SetActive(false);
		}
		if (activeControl == 4)
		{
			settingsScreenControlOption1.SetActive(false);
			settingsScreenControlOption2.SetActive(false);
			settingsScreenControlOption3.SetActive(false);
			settingsScreenControlOption4.SetActive(true);
		}
	}
	/// <summary>
	/// Hides the scroller that OnEnable shows, and destroys the looping count-up sound so it
	/// doesn't keep playing after the screen closes.
	/// </summary>
	void OnDisable()
	{
		if(CharacterScroller)
		{
			CharacterScroller.SetActive(false);
		}
		
		if(LoopSoundObject){
			Destroy(LoopSoundObject);
		}
		
	}
	#endregion
	//---------------------------------------------
	// TOP-LEVEL METHODS
	//---------------------------------------------
	private bool isDirty;
	/// <summary>
	/// Set during the first dirty Update of an endless results screen and whenever the endless
	/// count-up flag is seen; it switches the count pacing, the per-frame portal-score shift and
	/// the skip rules.
	/// </summary>
	private bool isEndless;
	/// <summary>
	/// Ensures portalCountPosition is captured once, before the first shift, so the -48 offset is
	/// not applied on top of itself.
	/// </summary>
	private bool setupPositions;
	private Vector3 portalCountPosition;
	/// <summary>
	/// Two parts: one-time setup when isDirty is set (star icons, results labels, thresholds), then
	/// the per-frame results count-up and star reveal while startResults is true.
	/// </summary>
	void Update()
	{
		if(isDirty)
		{
			isDirty = false;
			
			// upgradeshop icons
			if(upgradeShopGoldStars1 != null){
				
				// Endless: the stored rank gives the number of stars shown, 1 to 3; any other
				// value shows none.
				if(SpawnController.endless == true){
					
					int rank = ScoreSystem.RankingForLevel(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
				
					upgradeShopGoldStars1.SetActive(false);
					upgradeShopGoldStars2.SetActive(false);
					upgradeShopGoldStars3.SetActive(false);
					
					if(rank ==1 ){
						upgradeShopGoldStars1.SetActive(true);
						upgradeShopGoldStars2.SetActive(false);
						upgradeShopGoldStars3.SetActive(false);
					}
					
					if(rank == 2){
						upgradeShopGoldStars1.SetActive(true);
						upgradeShopGoldStars2.SetActive(true);
						upgradeShopGoldStars3.SetActive(false);
					}
					
					if(rank == 3){
						upgradeShopGoldStars1.SetActive(true);
						upgradeShopGoldStars2.SetActive(true);
						upgradeShopGoldStars3.SetActive(true);
					}
					
					
				} else {
					upgradeShopGoldStars1.SetActive(false);
					upgradeShopGoldStars2.SetActive(false);
					upgradeShopGoldStars3.SetActive(false);
					
					if(resultsScreen){
						upgradeShopGoldStars1.SetActive(true);
					} else {
						if(ScoreSystem.RankingForLevel(ScoreSystem.CurrentChapter,ScoreSystem.CurrentLevel)>=1){
							upgradeShopGoldStars1.SetActive(true);
						} else {
							upgradeShopGoldStars1.SetActive(false);
						}
					}
					
					upgradeShopGoldStars2.SetActive(false);
					upgradeShopGoldStars3.SetActive(false);
					
					if(ScoreSystem.DidCompleteGhostRankForLevel(ScoreSystem.CurrentChapter,ScoreSystem.CurrentLevel)){
						upgradeShopGoldStars2.SetActive(true);
					}
					
					if(ScoreSystem.DidCompletePortalRankForLevel(ScoreSystem.CurrentChapter,ScoreSystem.CurrentLevel)){
						upgradeShopGoldStars3.SetActive(true);
					}
				}
			
			}

			
			if(resultsScreen){
				
				// Calculate ranks results screen
				
				if(setupPositions == false && SpawnController.endless){
					setupPositions = true;
					portalCountPosition = resultsScreenPortalScore.transform.localPosition;

				}
				
				// Without a game instance the results labels and thresholds are left as they were.
				if(Game.game){
					this.ghostCountUpTarget = Game.game.ghostsToasted;
					this.portalsCountUpTarget = Game.game.portalsClosed;
					
					resultsScreenGhostCountUpText.text = "0";
					resultsScreenGhostCountUpText.Commit();	
					
					resultsScreenPortalCountUpText.text = "0";
					resultsScreenPortalCountUpText.Commit();
					
					
					
					if(!SpawnController.endless){
						
						Debug.Log("TIMED LEVELS");
						
						// Timed layout: the ghost score is shown, star 1's number label is hidden,
						// and the icons become flag and ghost headers.
						resultsScreenGhostScore.SetActive(true);
						
						resultsScreenStarOneNumberLabel.transform.gameObject.SetActive(false);
						resultsScreenStarOneIconSprite.SetSprite("result_flag_header_icon");
						resultsScreenStarTwoIconSprite.SetSprite("result_ghost_header_icon");
						
						this.resultsScreenRank1ScoreNeeded = 0; // just put top of target
						this.resultsScreenRank2ScoreNeeded = ScoreSystem.GetGhostToastedScoreNeed(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
						this.resultsScreenRank3ScoreNeeded = ScoreSystem.GetStagePortalScoreNeeded(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
						
						this.resultsScreenStarTwoNumberLabel.text = resultsScreenRank2ScoreNeeded.ToString();
						this.resultsScreenStarTwoNumberLabel.Commit();
						
						this.resultsScreenStarThreeNumberLabel.text = resultsScreenRank3ScoreNeeded.ToString();
						this.resultsScreenStarThreeNumberLabel.Commit();
						
					} else {
						
						Debug.Log("ENDLESS LEVELS");
						
						resultsScreenGhostScore.SetActive(false);
						resultsScreenStarOneNumberLabel.transform.gameObject.SetActive(true);
						
						resultsScreenStarOneIconSprite.SetSprite("result_portal_header_icon");
						resultsScreenStarTwoIconSprite.SetSprite("result_portal_header_icon");
						
						// Endless layout: the ghost score is hidden and all three stars show
						// portal thresholds.
						this.resultsScreenRank1ScoreNeeded = ScoreSystem.ScoreNeeedForRank1Chapter(ScoreSystem.CurrentChapter,ScoreSystem.CurrentLevel);
						this.resultsScreenRank2ScoreNeeded = ScoreSystem.ScoreNeeedForRank2Chapter(ScoreSystem.CurrentChapter,ScoreSystem.CurrentLevel);
						this.resultsScreenRank3ScoreNeeded = ScoreSystem.ScoreNeeedForRank3Chapter(ScoreSystem.CurrentChapter,ScoreSystem.CurrentLevel);
						
						resultsScreenStarOneNumberLabel.text = resultsScreenRank1ScoreNeeded.ToString();
						resultsScreenStarOneNumberLabel.Commit();
						
						resultsScreenStarTwoNumberLabel.text = resultsScreenRank2ScoreNeeded.ToString();
						resultsScreenStarTwoNumberLabel.Commit();
						
						resultsScreenStarThreeNumberLabel.text = resultsScreenRank3ScoreNeeded.ToString();
						resultsScreenStarThreeNumberLabel.Commit();
						
						// The portal score is shifted 48 units left of the first-seen local
						// position. This is re-applied every frame below so animations cannot move
						// it back.
						resultsScreenPortalScore.transform.localPosition = new Vector3(portalCountPosition.x - 48, resultsScreenPortalScore.transform.localPosition.y ,resultsScreenPortalScore.transform.localPosition.z);
						isEndless = true;

						resultsScreenStarOneIcon.transform.localScale = new Vector3 (1f,1f,1f);
						resultsScreenStarTwoIcon.transform.localScale = new Vector3 (1f,1f,1f);
						resultsScreenStarThreeIcon.transform.localScale = new Vector3 (1f,1f,1f);
					}
					
					resultsScreenBestGhostsToasted.text = Language.Get("RecordScore_Best") + " " + SaveSystem.GetBestGhostToastedForCurrent().ToString();
					resultsScreenBestGhostsToasted.Commit();
					
					resultsScreenBestPortalsClosed.text = Language.Get("RecordScore_Best") + " " + SaveSystem.GetBestPortalsForCurrent().ToString();
					resultsScreenBestPortalsClosed.Commit();
					
				}
			}
		}

		if(resultsScreen && isEndless){
			resultsScreenPortalScore.transform.localPosition = new Vector3(portalCountPosition.x - 48, resultsScreenPortalScore.transform.localPosition.y ,resultsScreenPortalScore.transform.localPosition.z);
		}

		if(resultsScreen && this.startResults){
			
			revealRankingInitialStartDelay -= Time.deltaTime;
			
			if(revealRankingInitialStartDelay<=0){ // include delay for first set
				
				/*** Count Up Score Numbers ***/ 
				
				
				
				if(isEndless){
					if(Time.time - lastCountRandomChange > 0.07F){
						lastCountRandomChange = Time.time;
						scoreCountUp ++;
					}
				} else {
					if(Time.time - lastCountRandomChange > 0.02){
						lastCountRandomChange = Time.time;
						scoreCountUp = UnityEngine.Random.Range(11,99);
					}
				}
				
				// The timed counters only show filler here; the first active counter creates the
				// shared loop sound, and later ones reuse it.
				if(this.startResultsGhostCountUp){
					resultsScreenGhostCountUpText.text = scoreCountUp.ToString();
					resultsScreenGhostCountUpText.Commit();
					
					if(LoopSoundObject == null){
						LoopSoundObject = new GameObject("LoopSoundObject");
						AudioClip sfxClip = (AudioClip)Resources.Load("Audio/sfx_results_portalcountup");
						AudioSource asource = SoundManager.PlaySFXLoop(LoopSoundObject, sfxClip);
						asource.loop = true;
					}
				}
				
				if(this.startResultsPortalCountUp){
					resultsScreenPortalCountUpText.text = scoreCountUp.ToString();
					resultsScreenPortalCountUpText.Commit();
					
					if(LoopSoundObject == null){
						LoopSoundObject = new GameObject("LoopSoundObject");
						AudioClip sfxClip = (AudioClip)Resources.Load("Audio/sfx_results_portalcountup");
						AudioSource asource = SoundManager.PlaySFXLoop(LoopSoundObject, sfxClip);
						asource.loop = true;
					}
				}
				
				// Stops updating the endless label once the count has reached its target.
				if(startResultsPortalCountUpEndless == true && finishedCountUp == false){
					resultsScreenPortalCountUpText.text = scoreCountUp.ToString();
					resultsScreenPortalCountUpText.Commit();
					
					if(LoopSoundObject == null){
						LoopSoundObject = new GameObject("LoopSoundObject");
						AudioClip sfxClip = (AudioClip)Resources.Load("Audio/sfx_results_portalcountup");
						AudioSource asource = SoundManager.PlaySFXLoop(LoopSoundObject, sfxClip);
						asource.loop = true;
					}
				}
				
				/*** Reveal Ranking Stars ***/
				lastCountupAdded += Time.deltaTime;
				
				
				// Timed only: star 1 is flagged 0.2 s into the loop regardless of score, and the
				// timer restarts for the count settle.
				if(startResultsPortalCountUpEndless == true){
					isEndless = true;
				} else {
					
					if(lastCountupAdded >= 0.2F && awardStar1 == false ){
						
						lastCountupAdded = 0F;
						
						awardStar1 = true;
						
						Game.game.TriggerResultsScreenFinishFlagIcon();
						starsAwarded ++;
					}

				}
				
				
				
				/*** Endless Mode ***/
				
				if(startResultsPortalCountUpEndless){
					
					if(scoreCountUp >= this.portalsCountUpTarget){
						
						scoreCountUp = this.portalsCountUpTarget;
						
						finishedCountUp	= true; // only for endless
						Game.game.resultsScreenStarted = false;
						
						if(LoopSoundObject){
							Destroy(LoopSoundObject);
						}
					}
					
					if(scoreCountUp >= this.resultsScreenRank1ScoreNeeded){
						
						if(awardStar1 == false){
							awardStar1 = true;
							starsAwarded ++;
						}
						
					}
					
					if(scoreCountUp >= this.resultsScreenRank2ScoreNeeded){
						if(awardStar2 == false){
							awardStar2 = true;
							starsAwarded ++;
						}
					}
					
					if(scoreCountUp >= this.resultsScreenRank3ScoreNeeded){
						if(awardStar3 == false){
							awardStar3 = true;
							starsAwarded ++;
						}
					}
					
					
				}
				
				
				
				/*** Normal Mode ***/
				
				if(lastCountupAdded >= resultsStarRevealDelay){
					
					if(this.startResultsGhostCountUp || this.startResultsPortalCountUp){
						
						if(this.startResultsGhostCountUp){
							
							
							// Restarting the timer makes the next settle wait a full delay.
							lastCountupAdded = 0;
							
							if(ghostCountUpTarget >= resultsScreenRank2ScoreNeeded){
								
								if(awardStar2 == false){
									awardStar2 = true;
									starsAwarded ++;
									

									if(LoopSoundObject){
										Destroy(LoopSoundObject);
									}
									
									AudioClip sfxClip = (AudioClip)Resources.Load("Audio/sfx_results_portalcountup_finish");
									SoundManager.PlaySFX(sfxClip);
									
								}
								
							} else {
								
								if(LoopSoundObject){
									Destroy(LoopSoundObject);
								}
								
								AudioClip sfxClip = (AudioClip)Resources.Load("Audio/sfx_results_buzzer");
								SoundManager.PlaySFX(sfxClip);
								
								this.startResultsGhostCountUp = false;
								resultsScreenGhostCountUpText.text = this.ghostCountUpTarget.ToString();
								resultsScreenGhostCountUpText.Commit();
								
								// after u scored a buzzer show sparkle
								Game.game.TriggerResultsScreenGhostIcon(); // Show sparkle

								// Moves rankShowing past rank 2 in timed levels even though no
								// star was earned.
								if(!isEndless){
									rankShowing = 2;
								}
								
							}
						}
						
						if(this.startResultsPortalCountUp){
							
							lastCountupAdded = 0;
							
							if(this.portalsCountUpTarget >= resultsScreenRank3ScoreNeeded ){
								
								if(awardStar3 == false){
									awardStar3 = true;
									
									AudioClip sfxClip = (AudioClip)Resources.Load("Audio/sfx_results_portalcountup_finish");
									SoundManager.PlaySFX(sfxClip);
									Game.game.resultsScreenStarted = false;

									starsAwarded ++;

									if(LoopSoundObject){
										Destroy(LoopSoundObject);
									}
									
								}
								
							} else {
								
								// Portal failure: the results sequence ends, the real number is
								// shown, the count is reset and the game is told the portal count
								// is done.
								Game.game.resultsScreenStarted = false;
								this.startResultsGhostCountUp = false;
								
								AudioClip sfxClip = (AudioClip)Resources.Load("Audio/sfx_results_buzzer");
								SoundManager.PlaySFX(sfxClip);
								
								Game.game.TriggerResultsScreenPortalIcon(); // Show sparkle
								
								this.startResultsPortalCountUp = false;
								
								resultsScreenPortalCountUpText.text = this.portalsCountUpTarget.ToString();
								resultsScreenPortalCountUpText.Commit();
								scoreCountUp = 0;
								Game.game.FinishedResultsScreenPortalCountUp();

								if(LoopSoundObject){
									Destroy(LoopSoundObject);
								}
							}
						}
					}
				}
				
				
				// Reveal step: star 3 once it is flagged while portal counting is active.
				// Resetting the start delay pauses the loop for 0.3 s.
				if(rankShowing != 3){
					if(startResultsPortalCountUp || startResultsPortalCountUpEndless){
						if(!this.StarGold3.activeSelf && awardStar3){
							revealRankingInitialStartDelay = 0.3F; // reset reveal start delay (because this is the start of main count up not first)
							rankShowing = 3;
							AwardStar3();
						}
					}
				}				
				
				
				// Star 2 is revealed only after star 1 (rankShowing 1) and only while the ghost
				// count or endless count runs.
				if(rankShowing != 2){
					if(this.startResultsGhostCountUp || startResultsPortalCountUpEndless){
						if(!this.StarGold2.activeSelf && rankShowing == 1 && awardStar2){
							rankShowing = 2;
							AwardStar2();
						}
					}
				}
				
				// Star 1 is revealed first (rankShowing 0) and only if this run's ranking is at
				// least 1; endless skips the 0.3 s pause.
				if(rankShowing != 1 && !this.StarGold1.activeSelf && rankShowing == 0 && currentRanking >= 1 && awardStar1){
					
					if(startResultsPortalCountUpEndless == false){
						revealRankingInitialStartDelay = 0.3F;
					}
					rankShowing = 1;
					AwardStar1();
				}
				

				// skipping scenario
				
				if(startResultsPortalCountUp){
					// Also runs on the frame the settle flags star 3: the portal counter stops on
					// its real total and the game is told it finished.
					if(awardStar3){
						startResultsPortalCountUp = false;
						
						resultsScreenPortalCountUpText.text = this.portalsCountUpTarget.ToString();
						resultsScreenPortalCountUpText.Commit();
						
						scoreCountUp = 0;
						Game.game.FinishedResultsScreenPortalCountUp();
						audio_source.Stop();
					}
				}
				
				// Same for the ghost counter once star 2 is flagged; the game is not notified
				// here.
				if(startResultsGhostCountUp){
					if(awardStar2){
						startResultsGhostCountUp = false;
						resultsScreenGhostCountUpText.text = this.ghostCountUpTarget.ToString();
						resultsScreenGhostCountUpText.Commit();
            			scoreCountUp = 0;
						audio_source.Stop();
    				}
				}
				
				// Once the endless count has finished with star 1 set, this re-commits the final
				// text and calls FinishedResultsScreenPortalCountUpEndless every frame; before
				// that the running count stays on show.
				if(startResultsPortalCountUpEndless == true){
					if(awardStar1 && finishedCountUp){
						
						resultsScreenPortalCountUpText.text = this.portalsCountUpTarget.ToString();
						resultsScreenPortalCountUpText.Commit();
						
						Game.game.FinishedResultsScreenPortalCountUpEndless();
						audio_source.Stop();
					}
				}
			}
			
		}
		
		
	}
	
	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for a missing key. The rank used is the larger of the saved new
	/// total and the previous total plus this showing's stars. Example: previous 40, new 41,
	/// starsAwarded 2, so max(41, 42) = 42. Every chapter from 1 to MaxChapter is rechecked with
	/// it.
	/// </summary>
	void CheckForUnlockedChapter(){
		int lastResultsScreenRankTotal = PlayerPrefs.GetInt("Total_Previous_Rank");
		int resultsScreenRankTotal = PlayerPrefs.GetInt("Total_New_Rank");
		
		Debug.Log("rank total new " + resultsScreenRankTotal + " last rank amount " + lastResultsScreenRankTotal + " >> " + Mathf.Max(resultsScreenRankTotal, lastResultsScreenRankTotal + starsAwarded));
		

		
		for(int i = 1; i<= ScoreSystem.MaxChapter; i++){
			ScoreSystem.CheckUnlockedChapterWithRank(i, Mathf.Max(resultsScreenRankTotal, lastResultsScreenRankTotal + starsAwarded));
		}
		
	}
	
	/// <summary>
	/// Shows gold star 1 and credits reward index 0 each time it runs. The chapter unlock check
	/// runs only the first time star 1 is ever awarded for this level, tracked by a per-level
	/// PlayerPrefs key.
	/// </summary>
	void AwardStar1(){
		StarGrey1.SetActive(false);
		StarGold1.SetActive(true);
		
		int[] rewards =  SaveSystem.GetCoinRewardLevel(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
		
		SaveSystem.AddToTotalLooseChange(rewards[0]);
		
		resultsScreenStarReward1Text.text = rewards[0].ToString();
		resultsScreenStarReward1Text.Commit();
		
		resultsScreenStarReward1.SetActive(true);
		
		if(PlayerPrefs.GetInt(ScoreSystem.GetChapterLevelScoreString(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel) + "_Previously_Awarded_Star_1") == 0)
		{
			PlayerPrefs.SetInt(ScoreSystem.GetChapterLevelScoreString(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel) + "_Previously_Awarded_Star_1", 1);
			
			CheckForUnlockedChapter();
		}
	}
	
	/// <summary>
	/// Same as AwardStar1 for reward index 1 and its own key, plus the ghost sparkle.
	/// </summary>
	void AwardStar2(){
		StarGrey2.SetActive(false);
		StarGold2.SetActive(true);
		
		// after u scored a goldstar show sparkle
		Game.game.TriggerResultsScreenGhostIcon(); // Show sparkle

		int[] rewards =  SaveSystem.GetCoinRewardLevel(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
		
		SaveSystem.AddToTotalLooseChange(rewards[1]);
		
		resultsScreenStarReward2Text.text = rewards[1].ToString();
		resultsScreenStarReward2Text.Commit();
		
		resultsScreenStarReward2.SetActive(true);
		
		if(PlayerPrefs.GetInt(ScoreSystem.GetChapterLevelScoreString(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel) + "_Previously_Awarded_Star_2") == 0)
		{
			PlayerPrefs.SetInt(ScoreSystem.GetChapterLevelScoreString(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel) + "_Previously_Awarded_Star_2", 1);
			
			CheckForUnlockedChapter();
		}
	}
	
	/// <summary>
	/// Same as AwardStar1 for reward index 2 and its own key, plus the portal sparkle.
	/// </summary>
	void AwardStar3(){
		StarGrey3.SetActive(false);
		StarGold3.SetActive(true);
		
		// after u scored a goldstar show sparkle
		Game.game.TriggerResultsScreenPortalIcon(); // Show sparkle
		
		int[] rewards =  SaveSystem.GetCoinRewardLevel(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
		
		SaveSystem.AddToTotalLooseChange(rewards[2]);
		
		resultsScreenStarReward3Text.text = rewards[2].ToString();
		resultsScreenStarReward3Text.Commit();
		
		
		resultsScreenStarReward3.SetActive(true);
		
		if(PlayerPrefs.GetInt(ScoreSystem.GetChapterLevelScoreString(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel) + "_Previously_Awarded_Star_3") == 0)
		{
			PlayerPrefs.SetInt(ScoreSystem.GetChapterLevelScoreString(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel) + "_Previously_Awarded_Star_3", 1);
			
			CheckForUnlockedChapter();
		}
	}
	
	/// <summary>
	/// Ends the loop and jumps to the final state: scales and positions reset, real totals shown,
	/// loop sound removed. Stars whose flag is still false are awarded directly: in endless by
	/// comparing the portal total with each threshold, and in timed levels star 1 always, star 2 if
	/// the ghost total meets its threshold and star 3 if the portal total does.
	/// </summary>
	public void skipResultsScreenCountUp(){
		startResults = false;

		// just make it normal
		resultsScreenGhostCountUpText.transform.localScale = new Vector3(1,1,1);
		resultsScreenPortalCountUpText.transform.localScale = new Vector3(1,1,1);

		
		resultsScreenGhostCountUpText.text = this.ghostCountUpTarget.ToString();
		resultsScreenGhostCountUpText.Commit();
		resultsScreenPortalCountUpText.text = this.portalsCountUpTarget.ToString();
		resultsScreenPortalCountUpText.Commit();
		
		resultsScreenGhostX.transform.localScale = new Vector3(1f,1f,1f);
		resultsScreenLargeGhost.transform.localScale = new Vector3(1f,1f,1f);
		resultsScreenLargePortal.transform.localScale = new Vector3(1f,1f,1f);
		resultsScreenPortalX.transform.localScale = new Vector3(1f,1f,1f);
		
		resultsScreenLargeGhost.transform.localScale = new Vector3(1f,1f,1f);
		resultsScreenLargePortal.transform.localScale = new Vector3(1f,1f,1f);

		// Fixed x positions for the large icons (80 and 84), keeping their current y and z.
		resultsScreenLargeGhost.transform.localPosition = new Vector3(80, resultsScreenLargeGhost.transform.localPosition.y ,resultsScreenLargeGhost.transform.localPosition.z);
		resultsScreenLargePortal.transform.localPosition = new Vector3(84, resultsScreenLargePortal.transform.localPosition.y ,resultsScreenLargePortal.transform.localPosition.z);
		
		if(LoopSoundObject){
			Destroy(LoopSoundObject);
		}
		
		if(isEndless){
			
			if(this.portalsCountUpTarget >= resultsScreenRank1ScoreNeeded){
				if(awardStar1 == false){
					awardStar1 = true;
					AwardStar1();
				}
			}
			
			if(this.portalsCountUpTarget >= resultsScreenRank2ScoreNeeded){
				if(awardStar2 == false){
					awardStar2 = true;
					AwardStar2();
				}
			}
			
			if(this.portalsCountUpTarget >= resultsScreenRank3ScoreNeeded){
				if(awardStar3 == false){
					awardStar3 = true;
					AwardStar3();
				}
			}
		} else {
			
			if(awardStar1 == false){
				awardStar1 = true;
				AwardStar1();
			}
			
			if(ghostCountUpTarget >= resultsScreenRank2ScoreNeeded){
				
				if(awardStar2 == false){
					awardStar2 = true;
					AwardStar2();
				}
				
				
			}
			if(portalsCountUpTarget >= resultsScreenRank3ScoreNeeded){
				
				
				if(awardStar3 == false){
					awardStar3 = true;
					AwardStar3();
				}
				
				
			}
		}
		resultsScreenStarOneIcon.transform.localScale = new Vector3(1f,1f,1f);
		resultsScreenStarTwoIcon.transform.localScale = new Vector3(1f,1f,1f);
		resultsScreenStarThreeIcon.transform.localScale = new Vector3(1f,1f,1f);

	}
	public void TutorialShop()
	{
		if(hotDogGuyShop){
		}
	}
	
	/// <summary>
	/// While the base layer is in its idle state, clears the Squirt bool so Squirt can fire again,
	/// and stops the particles once they have played past 0.8 s.
	/// </summary>
	void LateUpdate() {
		
		if(hotDogGuyShop){
			if (this.animator != null && this.animator.GetComponent<Animator>() != null)
			{
				if(animator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.idle"))
				{
					animator.GetComponent<Animator>().SetBool("Squirt", false);
					if(particleSystemObject.GetComponent<ParticleSystem>().time > 0.8F) // for purchasing
					{
						particleSystemObject.GetComponent<ParticleSystem>().Stop();
					}
						
				}
			}
		}
		
	}
	/// <summary>
	/// Starts a squirt only if the bool is clear and the animator is not already in the squirt
	/// state; LateUpdate clears the bool when the animator returns to idle. The particles restart
	/// from time zero each time.
	/// </summary>
	public void Squirt()
	{
		if(animator != null && !animator.GetComponent<Animator>().GetBool("Squirt"))
		{
			if (animator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.squirt"))
			{
				animator.GetComponent<Animator>().SetBool("Squirt", true);
				particleSystemObject.GetComponent<ParticleSystem>().Clear();
				particleSystemObject.GetComponent<ParticleSystem>().time = 0F;
				particleSystemObject.GetComponent<ParticleSystem>().Play();
				particleSystemObject.SetActive(true);
			}
		}
	}
}
