/*
 * Holds the game's progression rules as static tables and helpers: per-level portal and ghost
 * targets, rank scoring, chapter and bonus-level unlock thresholds, character unlock costs and the
 * order of levels and scenes. Per-level results are read from PlayerPrefs keys of the form
 * Chapter_<c>_Level_<l>_Score, _Toasted and _Completed. RankingForLevel scores each level and
 * RankTotal sums those scores, and the sum drives chapter unlocks in CheckUnlockedChapter and
 * level 10 unlocks in CheckUnlockedLevel. Unlock flags are kept separately as
 * Unlocked_Chapter_<c>_Level_<l> through CryptoPlayerPrefs, and several checks write those flags
 * and request achievements as a side effect of returning true. CurrentChapter and CurrentLevel are
 * shared static state that UpdateLevelAndReturnSceneName advances and the ForCurrent key helpers
 * read.
 */
using UnityEngine;

/// <summary>
/// Every member is static, so callers use the class directly; it derives from MonoBehaviour but
/// keeps no instance fields and defines no Unity callbacks.
/// </summary>
public class ScoreSystem : MonoBehaviour {
	
	/// <summary>
	/// The chapter and level now being played, both counted from 1. UpdateLevelAndReturnSceneName
	/// changes them, and GetChapterLevelScoreStringForCurrent and
	/// GetChapterLevelGhostToastedStringForCurrent build keys from them, so those keys follow
	/// whatever the last advance set.
	/// </summary>
	public static int CurrentChapter = 1;
	public static int CurrentLevel = 1;
	
	/// <summary>
	/// Loop bounds for RankTotal and ResetAllCompletedLevels, which both visit 5 × 10 = 50 levels.
	/// GetNextLevelFor also compares against MaxLevels. These are mutable statics rather than
	/// constants, so a change at run time alters all three results.
	/// </summary>
	public static int MaxChapter = 5;
	public static int MaxLevels = 10;
	
	/// <summary>
	/// The order matters: IndexForCharacter returns positions in this array, and
	/// CheckTotalForNextCharacterUnlock and CheckCharacterUnlocks walk it front to back. The array
	/// holds 15 names, and each is matched by exact, case-sensitive string comparison in the lookup
	/// methods below.
	/// </summary>
	public static string[] CharacterNames = new string[] {
		"Mordecai",
		"Rigby",
		"Pops",
		"Margaret",
		"Eileen",
		"BabyDucks",
		"Thomas",
		"Skips",
		"MuscleMan",
		"Benson",
		"Guardian",
		"Gary",
		"Techmo",
		"HighFiveGhost",
		"Death"
	};
	
	public static string CharacterDisplayName(string name){
		if(name == "MuscleMan"){
			return "MuscleMan";
		}
		if(name == "BabyDucks"){
			return "BabyDucks";
		}
		return name;
	}
	
	/// <summary>
	/// Does a linear search by exact string match. An unknown name also gives 0, which is the same
	/// as the index of the first entry, so a caller cannot tell a miss from the first character.
	/// </summary>
	public static int IndexForCharacter(string name){
		for(int i = 0; i < CharacterNames.Length; i++){
			if(name == CharacterNames[i])
				return i;
		}
		
		return 0;
	}
	
	/// <summary>
	/// The number of closed portals needed before each character can be unlocked. The thresholds do
	/// not rise in array order: MuscleMan and Benson need 20 while entries before them need up to
	/// 225.
	/// </summary>
	public static int TotalPortalsNeededForCharacter(string name){
		if(name == "Mordecai")
			return 0;
		else if(name == "Rigby")
			return 0;
		else if(name == "Pops")
			return 10;
		else if(name == "Margaret")
			return 40;
		else if(name == "Eileen")
			return 75;
		else if(name == "BabyDucks")
			return 100;
		else if(name == "Thomas")
			return 175;
		else if(name == "Skips")
			return 225;
		else if(name == "MuscleMan")
			return 20;
		else if(name == "Benson")
			return 20;
		else if(name == "Guardian")
			return 450;
		else if(name == "Gary")
			return 500;
		else if(name == "HighFiveGhost")
			return 550;
		else if(name == "Death")
			return 600;
		else if(name == "Techmo")
			return 650;
			
		// Any name not listed lands here, and 9999 keeps that name out of reach in the count
		// comparisons.
		return 9999;
	}
	
	/// <summary>
	/// Mordecai and Rigby get 4; every other listed name, and any unknown name, gets 3.
	/// </summary>
	public static int MaxCostumeForCharacter(string name){
		if(name == "Mordecai")
			return 4;
		else if(name == "Rigby")
			return 4;
		else if(name == "Pops")
			return 3;
		else if(name == "MuscleMan")
			return 3;
		else if(name == "BabyDucks")
			return 3;
		else if(name == "Margaret")
			return 3;
		else if(name == "Eileen")
			return 3;
		else if(name == "Benson")
			return 3;
		else if(name == "Thomas")
			return 3;
		else if(name == "Skips")
			return 3;
		else if(name == "Guardian")
			return 3;
		else if(name == "Gary")
			return 3;
		else if(name == "HighFiveGhost")
			return 3;
		else if(name == "Death")
			return 3;
		else if(name == "Techmo")
			return 3;
			
		return 3;
	}
	
	/// <summary>
	/// Limits portal-count unlocking to eight names. For any other name CheckCharacterUnlocks never
	/// unlocks the character, whatever its threshold in TotalPortalsNeededForCharacter.
	/// </summary>
	static bool CheckPortalUnlockedCharacter(string name){
		
		if(name == "Mordecai")
			return true;
		else if(name == "Rigby")
			return true;
		else if(name == "Pops")
			return true;
		else if(name == "BabyDucks")
			return true;
		else if(name == "Margaret")
			return true;
		else if(name == "Eileen")
			return true;
		else if(name == "MuscleMan")
			return true;
		else if(name == "Benson")
			return true;
			
		return false;
	}
	
	/// <summary>
	/// Counts how many entries of CharacterNames SaveSystem reports as unlocked, asking once per
	/// name.
	/// </summary>
	public static int TotalCharactersUnlocked(){
		int numbUnlocked = 0;
		for(int i = 0; i < CharacterNames.Length; i++){
			if(SaveSystem.CheckCharacterUnlocked(CharacterNames[i])){
				numbUnlocked++;
			}
		}
		// The count is capped at 13, so even with all 15 names unlocked the result is 13.
		return Mathf.Min(13, numbUnlocked);
	}
	
	/// <summary>
	/// Returns how many more portals are needed for the first character, in array order, whose
	/// threshold is still above the closed-portal count. For example, with 30 portals closed,
	/// Mordecai and Rigby (0) and Pops (10) are met, Margaret needs 40, so the result is 40 − 30 =
	/// 10. Later entries with lower thresholds are not considered once an earlier entry matches.
	/// </summary>
	public static int CheckTotalForNextCharacterUnlock(){
		int numbPortals = SaveSystem.TotalPortalsClosed();
		for(int i = 0; i < CharacterNames.Length; i++){
			if(numbPortals < TotalPortalsNeededForCharacter(CharacterNames[i])){
				return TotalPortalsNeededForCharacter(CharacterNames[i]) - numbPortals;
			}
		}
		
		// Reached only when the count meets every threshold in the array.
		return 0;
	}
	
	/// <summary>
	/// Runs on every call. Each qualifying character not yet unlocked is unlocked, with the unlock
	/// sound and the achievement request. The method always returns false.
	/// </summary>
	public static bool CheckCharacterUnlocks(){
		
		// The total is read once and reused for every name in the loop.
		int numbPortals = SaveSystem.TotalPortalsClosed();
		for(int i = 0; i < CharacterNames.Length; i++){
			// All three tests must pass: the name is portal-unlockable, the closed-portal count
			// meets its threshold, and it is not already unlocked. The last test stops a saved
			// unlock from replaying the sound and achievement on later calls.
			if(CheckPortalUnlockedCharacter(CharacterNames[i]) && numbPortals >= TotalPortalsNeededForCharacter(CharacterNames[i]) && !SaveSystem.CheckCharacterUnlocked(CharacterNames[i])){
				SaveSystem.UnlockCharacter(CharacterNames[i]);
				
				// The clip is loaded from Resources on each new unlock, so two unlocks in one call
				// play the sound twice.
				AudioClip audioclip = (AudioClip) Resources.Load("Audio/sfx_menus_unlockcharacter");
				SoundManager.PlaySFX(audioclip, Game.sfxVolume);
				
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_jollygoodshow);
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Maps chapters 1 to 5 to their bonus thresholds of 40, 75, 100, 115 and 130. The same figures
	/// gate the level 10 unlocks in CheckUnlockedLevel and CheckUnlockedChapterWithRank.
	/// </summary>
	public static int GetStarsNeededForEndlessLevel(int chapterNumber){
		
		if(chapterNumber == 1)
			return UnlockChapter1BonusRankTotal();
		else if(chapterNumber == 2)
			return UnlockChapter2BonusRankTotal();
		else if(chapterNumber == 3)
			return UnlockChapter3BonusRankTotal();
		else if(chapterNumber == 4)
			return UnlockChapter4BonusRankTotal();
		else if(chapterNumber == 5)
			return UnlockChapter5BonusRankTotal();
		// Any other chapter number gets 999, which is above the largest possible rank total of 150
		// (50 levels × 3).
		return 999;
	}
	
	/// <summary>
	/// The bonus thresholds stay private and are reached through GetStarsNeededForEndlessLevel or
	/// the unlock checks, while the chapter thresholds below are public.
	/// </summary>
	private static int UnlockChapter1BonusRankTotal(){
		return 40;
	}
	
	private static int UnlockChapter2BonusRankTotal(){
		return 75;
	}
	
	private static int UnlockChapter3BonusRankTotal(){
		return 100;
	}
	
	private static int UnlockChapter4BonusRankTotal(){
		return 115;
	}
	
	private static int UnlockChapter5BonusRankTotal(){
		return 130;
	}
	
	/// <summary>
	/// The rank totals needed to open chapters 2 to 5. Chapter 1 has none because
	/// CheckUnlockedChapter always treats it as open.
	/// </summary>
	public static int UnlockChapter2RankTotal(){
		return 20;
	}
	
	public static int UnlockChapter3RankTotal(){
		return 50;
	}
	
	public static int UnlockChapter4RankTotal(){
		return 80;
	}
	
	public static int UnlockChapter5RankTotal(){
		return 100;
	}
	
	/// <summary>
	/// Works from a rank value the caller passes in rather than calling RankTotal, so it reads no
	/// per-level scores. Each chapter block first requests the achievement for the normal threshold
	/// and then, at the higher bonus threshold, writes the level 10 unlock flag and requests a
	/// second achievement. For example, chapter 3 with rank 60 gives only the first achievement,
	/// and rank 100 gives both plus the flag.
	/// </summary>
	public static void CheckUnlockedChapterWithRank(int chapter, int rank){
		// Chapter 1 has only the bonus check, because it has no normal threshold.
		if(chapter == 1 && rank >= UnlockChapter1BonusRankTotal()){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+10, 1);
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_terrortales);
		}
		if(chapter == 2){
			if(rank >= UnlockChapter2RankTotal()){
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_houserules);
			}
			if(rank >= UnlockChapter2BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_poltergeistpad);
			}
		}
		if(chapter == 3){
			if(rank >= UnlockChapter3RankTotal()){
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_paddleboatparty);
			}
			if(rank >= UnlockChapter3BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_lakemonstermash);
			}
		}
		if(chapter == 4){
			if(rank >= UnlockChapter4RankTotal()){
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_foreveryoung);
			}
			if(rank >= UnlockChapter4BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_fistsofjustice);
			}
		}
		if(chapter == 5){
			if(rank >= UnlockChapter5RankTotal()){
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_jebediahsinthehouse);
			}
			if(rank >= UnlockChapter5BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_tothemax);
			}
		}
	}
	
	/// <summary>
	/// The all-stages save flag answers first and writes nothing. Otherwise chapter 1 is open, and
	/// chapters 2 to 5 open when RankTotal reaches the chapter threshold.
	/// </summary>
	public static bool CheckUnlockedChapter(int chapter){
		if(SaveSystem.UnlockedAllStages())
			return true;
		
		if(chapter == 1)
			return true;
		
		// Because of short-circuit evaluation, RankTotal runs only in the branch whose chapter
		// matches. When the check passes, the level 1 unlock flag is written and the achievement
		// is requested again on every such call. Example: with a total of 55, chapter 3 (50) is
		// open and chapter 4 (80) is not.
		if(chapter == 2 && RankTotal() >= UnlockChapter2RankTotal()){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+1, 1);
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_houserules);
			return true;
		}
		if(chapter == 3 && RankTotal() >= UnlockChapter3RankTotal()){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+1, 1);
			
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_paddleboatparty);
			return true;
		}
		if(chapter == 4 && RankTotal() >= UnlockChapter4RankTotal()){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+1, 1);
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_foreveryoung);
			return true;
		}
		// Chapter 5 writes its level 1 flag but requests no achievement here;
		// CheckUnlockedChapterWithRank requests the chapter 5 achievement.
		if(chapter == 5 && RankTotal() >= UnlockChapter5RankTotal()){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+1, 1);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A missing Toasted key reads as 0. A level with no ghost target also has a need of 0, and 0 ≥
	/// 0 counts as done.
	/// </summary>
	public static bool DidCompleteGhostRankForLevel(int chapter, int level){
		int numbToasted = PlayerPrefs.GetInt("Chapter_"+chapter+"_Level_"+level+"_Toasted");
		if(numbToasted >= GetGhostToastedScoreNeed(chapter, level)){
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Compares the saved portal score with the level's portal target.
	/// </summary>
	public static bool DidCompletePortalRankForLevel(int chapter, int level){
		int numbScore = PlayerPrefs.GetInt("Chapter_"+chapter+"_Level_"+level+"_Score");
		// The != 0 test rejects chapters outside 1 to 5, where GetStagePortalScoreNeeded returns
		// 0. Without it, those chapters would pass with any score, including a missing key read as
		// 0.
		if(numbScore >= GetStagePortalScoreNeeded(chapter, level) && GetStagePortalScoreNeeded(chapter, level) != 0){
			return true;
		}
		return false;
	}
	
	public static int GetPortalScoreForLevel(int chapter, int level){
		return PlayerPrefs.GetInt("Chapter_"+chapter+"_Level_"+level+"_Score");
	}
	
	public static int GetGhostScoreForLevel(int chapter, int level){
		return PlayerPrefs.GetInt("Chapter_"+chapter+"_Level_"+level+"_Toasted");
	}
	
	/// <summary>
	/// Reads the saved portal score and ghost count for the level and delegates to the
	/// four-argument overload, so both paths share the same scoring.
	/// </summary>
	public static int RankingForLevel(int chapter, int level){
		int numbScore = PlayerPrefs.GetInt("Chapter_"+chapter+"_Level_"+level+"_Score");
		int numbGhostToasted = PlayerPrefs.GetInt("Chapter_"+chapter+"_Level_"+level+"_Toasted");
		
		return RankingForLevel(chapter, level, numbScore, numbGhostToasted);
	}
	
	/// <summary>
	/// Sums the per-level rank over chapters 1 to MaxChapter and levels 1 to MaxLevels, which is 50
	/// levels each worth 0 to 3. Each level costs two or three PlayerPrefs reads, and the callers
	/// in CheckUnlockedChapter and CheckUnlockedLevel run this full pass on every check.
	/// </summary>
	public static int RankTotal(){
		int ranksTotal = 0;
		for(int i = 1; i <= MaxChapter; i++){
			for(int j = 1; j <= MaxLevels; j++){
				ranksTotal += RankingForLevel(i, j);
			}
		}
		
		return ranksTotal;
	}
	
	/// <summary>
	/// Portal thresholds for each rank tier. Only the level 10 values feed RankingForLevel, where
	/// they are compared against the portal score alone. Any other level gives the flat 1, 2 or 3,
	/// which is seen only through the public ScoreNeeedForRank methods.
	/// </summary>
	private static int Chapter1Rank1ForLevel(int level){
		if(level == 10){
			return 10;
		}
		
		return 1;
	}
	
	private static int Chapter1Rank2ForLevel(int level){
		if(level == 10){
			return 25;
		}
		
		return 2;
	}
	
	private static int Chapter1Rank3ForLevel(int level){
		if(level == 10){
			return 75;
		}
		
		return 3;
	}
	
	
	private static int Chapter2Rank1ForLevel(int level){
		if(level == 10){
			return 10;
		}
		return 1;
	}
	
	private static int Chapter2Rank2ForLevel(int level){
		if(level == 10){
			return 30;
		}
		
		return 2;
	}
	
	private static int Chapter2Rank3ForLevel(int level){
		if(level == 10){
			return 75;
		}
		return 3;
	}
	
	
	private static int Chapter3Rank1ForLevel(int level){
		if(level == 10){
			return 10;
		}
		
		return 1;
	}
	
	private static int Chapter3Rank2ForLevel(int level){
		if(level == 10){
			return 30;
		}
		return 2;
	}
	
	private static int Chapter3Rank3ForLevel(int level){
		if(level == 10){
			return 75;
		}
		return 3;
	}
	
	
	private static int Chapter4Rank1ForLevel(int level){
		if(level == 10){
			return 10;
		}
		return 1;
	}
	
	private static int Chapter4Rank2ForLevel(int level){
		if(level == 10){
			return 30;
		}
		return 2;
	}
	
	private static int Chapter4Rank3ForLevel(int level){
		if(level == 10){
			return 75;
		}
		return 3;
	}
	
	
	private static int Chapter5Rank1ForLevel(int level){
		if(level == 10){
			return 15;
		}
		return 1;
	}
	
	private static int Chapter5Rank2ForLevel(int level){
		if(level == 10){
			return 30;
		}
		return 2;
	}
	
	private static int Chapter5Rank3ForLevel(int level){
		if(level == 10){
			return 75;
		}
		return 3;
	}
	
	/// <summary>
	/// Dispatches on the chapter to the tier-1 threshold helper, so chapter 2, level 10 gives 10
	/// and chapter 2, level 4 gives 1.
	/// </summary>
	public static int ScoreNeeedForRank1Chapter(int chapter, int level){
		if(chapter == 1){
			return Chapter1Rank1ForLevel(level);
		}
		if(chapter == 2){
			return Chapter2Rank1ForLevel(level);
		}
		if(chapter == 3){
			return Chapter3Rank1ForLevel(level);
		}
		if(chapter == 4){
			return Chapter4Rank1ForLevel(level);
		}
		if(chapter == 5){
			return Chapter5Rank1ForLevel(level);
		}
		
		// Chapters outside 1 to 5 get 99 here and in the two sibling methods below.
		return 99;
	}
	
	public static int ScoreNeeedForRank2Chapter(int chapter, int level){
		if(chapter == 1){
			return Chapter1Rank2ForLevel(level);
		}
		if(chapter == 2){
			return Chapter2Rank2ForLevel(level);
		}
		if(chapter == 3){
			return Chapter3Rank2ForLevel(level);
		}
		if(chapter == 4){
			return Chapter4Rank2ForLevel(level);
		}
		if(chapter == 5){
			return Chapter5Rank2ForLevel(level);
		}
		
		return 99;
	}
	
	public static int ScoreNeeedForRank3Chapter(int chapter, int level){
		if(chapter == 1){
			return Chapter1Rank3ForLevel(level);
		}
		if(chapter == 2){
			return Chapter2Rank3ForLevel(level);
		}
		if(chapter == 3){
			return Chapter3Rank3ForLevel(level);
		}
		if(chapter == 4){
			return Chapter4Rank3ForLevel(level);
		}
		if(chapter == 5){
			return Chapter5Rank3ForLevel(level);
		}
		
		return 99;
	}
	
	/// <summary>
	/// Scores one level from 0 to 3, using one of two rules depending on whether the level is 10.
	/// </summary>
	public static int RankingForLevel(int chapter, int level, int portals, int ghoststoasted){
		int rank = 0;
		
		// Level 10 ignores ghosts and the completed flag, and ranks by portal tiers, highest
		// first. Example: chapter 1 with 30 portals fails 75, passes 25 and scores 2; chapter 5
		// with 12 portals fails 75 and 30, fails 15 and scores 0.
		if(level == 10){
			if(chapter == 1){
				if(portals >= Chapter1Rank3ForLevel(level)){
					return 3;
				}
				if(portals >= Chapter1Rank2ForLevel(level)){
					return 2;
				}
				if(portals >= Chapter1Rank1ForLevel(level)){
					return 1;
				}
				return 0;
			}
			if(chapter == 2){
				
				if(portals >= Chapter2Rank3ForLevel(level)){
					return 3;
				}
				if(portals >= Chapter2Rank2ForLevel(level)){
					return 2;
				}
				if(portals >= Chapter2Rank1ForLevel(level)){
					return 1;
				}
				return 0;
			}
			if(chapter == 3){
				
				if(portals >= Chapter3Rank3ForLevel(level)){
					return 3;
				}
				if(portals >= Chapter3Rank2ForLevel(level)){
					return 2;
				}
				if(portals >= Chapter3Rank1ForLevel(level)){
					return 1;
				}
				return 0;
			}
			if(chapter == 4){
				
				if(portals >= Chapter4Rank3ForLevel(level)){
					return 3;
				}
				if(portals >= Chapter4Rank2ForLevel(level)){
					return 2;
				}
				if(portals >= Chapter4Rank1ForLevel(level)){
					return 1;
				}
				return 0;
			}
			if(chapter == 5){
				
				if(portals >= Chapter5Rank3ForLevel(level)){
					return 3;
				}
				if(portals >= Chapter5Rank2ForLevel(level)){
					return 2;
				}
				if(portals >= Chapter5Rank1ForLevel(level)){
					return 1;
				}
				return 0;
			}
		}
		else{
			// Other levels earn one point for each of three tests: portal target met, ghost target
			// met and completed flag set. Example: chapter 2, level 3 needs 15 portals and 20
			// ghosts, so 16 portals, 12 ghosts and a completed flag give 2.
			if(portals >= GetStagePortalScoreNeeded(chapter, level) && GetStagePortalScoreNeeded(chapter, level) != 0){
				rank += 1;
			}
			if(ghoststoasted >= GetGhostToastedScoreNeed(chapter, level)){
				rank += 1;
			}
			// The completed flag is read here directly from PlayerPrefs rather than passed in, so
			// even the four-argument overload depends on saved state.
			if(PlayerPrefs.GetInt("Chapter_"+chapter+"_Level_"+level+"_Completed") == 1){
				rank += 1;
			}
		}
		// A level 10 with a chapter outside 1 to 5 matches no inner branch and reaches this line,
		// so it scores 0.
		return rank;
	}
	
	
	
	
	/// <summary>
	/// The portal target for each level of chapter 1. Levels 1 to 11 are listed, and any other
	/// level number gets 2.
	/// </summary>
	public static int Chapter1LevelPortalsNeeded(int level){
		
		if(level == 1)
			return 1;
		else if(level == 2)
			return 5;
		else if(level ==3)
			return 5;
		else if(level == 4)
			return 10;
		else if(level == 5)
			return 15;
		else if(level == 6)
			return 20;
		else if(level == 7)
			return 20;
		else if(level == 8)
			return 20;
		else if(level == 9)
			return 25;
		else if(level == 10)
			return 30;
		else if(level == 11)
			return 30;
		else
			return 2; //Did you forgot to define levels, don't be lazy
		
	}
	
	public static int Chapter2LevelPortalsNeeded(int level){
		
		if(level == 1)
			return 10;
		else if(level == 2)
			return 15;
		else if(level == 3)
			return 15;
		else if(level == 4)
			return 15;
		else if(level == 5)
			return 20;
		else if(level == 6)
			return 15;
		else if(level == 7)
			return 25;
		else if(level == 8)
			return 25;
		else if(level == 9)
			return 26;
		else if(level == 10)
			return 30;
		else if(level == 11)
			return 30;
		else
			return 2; //Did you forgot to define levels, don't be lazy
	}
	
	public static int Chapter3LevelPortalsNeeded(int level){
		
		if(level == 1)
			return 10;
		else if(level == 2)
			return 15;
		else if(level == 3)
			return 15;
		else if(level == 4)
			return 15;
		else if(level == 5)
			return 20;
		else if(level == 6)
			return 15;
		else if(level == 7)
			return 25;
		else if(level == 8)
			return 25;
		else if(level == 9)
			return 30;
		else if(level == 10)
			return 30;
		else if(level == 11)
			return 30;
		else
			return 2; //Did you forgot to define levels, don't be lazy
	}
	
	public static int Chapter4LevelPortalsNeeded(int level){
		
		if(level == 1)
			return 10;
		else if(level == 2)
			return 10;
		else if(level == 3)
			return 15;
		else if(level == 4)
			return 15;
		else if(level == 5)
			return 20;
		else if(level == 6)
			return 25;
		else if(level == 7)
			return 25;
		else if(level == 8)
			return 30;
		else if(level == 9)
			return 40;
		else if(level == 10)
			return 30;
		else if(level == 11)
			return 30;
		else
			return 2; //Did you forgot to define levels, don't be lazy
	}
	
	public static int Chapter5LevelPortalsNeeded(int level){
		
		if(level == 1)
			return 10;
		else if(level == 2)
			return 15;
		else if(level == 3)
			return 15;
		else if(level == 4)
			return 20;
		else if(level == 5)
			return 15;
		else if(level == 6)
			return 20;
		else if(level == 7)
			return 25;
		else if(level == 8)
			return 25;
		else if(level == 9)
			return 30;
		else if(level == 10)
			return 30;
		else if(level == 11)
			return 30;
		else
			return 2; //Did you forgot to define levels, don't be lazy
	}
	
	/// <summary>
	/// Routes to the chapter's portal table. It returns 0 only for chapters outside 1 to 5, because
	/// each table gives 2 for unlisted levels, and callers test for that 0 to treat the chapter as
	/// having no portal target.
	/// </summary>
	public static int GetStagePortalScoreNeeded(int chapter, int level){
		if(chapter == 1)
			return Chapter1LevelPortalsNeeded(level);
		else if(chapter == 2)
			return Chapter2LevelPortalsNeeded(level);
		else if(chapter == 3)
			return Chapter3LevelPortalsNeeded(level);
		else if(chapter == 4)
			return Chapter4LevelPortalsNeeded(level);
		else if(chapter == 5)
			return Chapter5LevelPortalsNeeded(level);
		else
			return 0;
	}
	
	// Chapter 1
	public static int Chapter1GhostToastedScoreNeeded(int level){
		
		// The ghost target for each level of chapter 1. The tables for chapters 2 to 5 below
		// follow the same pattern. An unlisted level gets 0, so any ghost count, including none,
		// meets its target.
		if(level == 1)
			return 3;
			
		else if(level == 2)
			return 5;
			
		else if(level == 3)
			return 10;
		
		else if(level == 4)
			return 20;
			
		else if(level == 5)
			return 15;
			
		else if(level ==6)
			return 15;
			
		else if(level == 7)
			return 45;
			
		else if(level == 8)
			return 25;
			
		else if(level == 9)
			return 45;
			
		else if(level == 10)
			return 13;
		else if(level == 11)
			return 13;
		else
			return 0; //Did you forgot to define levels, don't be lazy
	}
	
	// Chapter 2
	public static int Chapter2GhostToastedScoreNeeded(int level){
		
		if(level == 1)
			return 10;
			
		else if(level == 2)
			return 15;
			
		else if(level ==3)
			return 20;
		
		else if(level == 4)
			return 40;
			
		else if(level == 5)
			return 45;
			
		else if(level == 6)
			return 50;
			
		else if(level == 7)
			return 50;
			
		else if(level == 8)
			return 85;
			
		else if(level == 9)
			return 115;
		else if(level == 10)
			return 13;
		else if(level == 11)
			return 13;
		else
			return 0; //Did you forgot to define levels, don't be lazy
	}
	
	// Chapter 3
	public static int Chapter3GhostToastedScoreNeeded(int level){
		
		if(level == 1)
			return 10;
			
		else if(level == 2)
			return 20;
			
		else if(level ==3)
			return 40;
		
		else if(level == 4)
			return 40;
			
		else if(level == 5)
			return 40;
			
		else if(level == 6)
			return 60;
			
		else if(level == 7)
			return 60;
			
		else if(level == 8)
			return 65;
			
		else if(level == 9)
			return 75;
		else if(level == 10)
			return 13;
		else if(level == 11)
			return 13;
		else
			return 0; //Did you forgot to define levels, don't be lazy
	}
	
	// Chapter 4
	public static int Chapter4GhostToastedScoreNeeded(int level){
		
		if(level == 1)
			return 15;
			
		else if(level == 2)
			return 35;
			
		else if(level ==3)
			return 25;
		
		else if(level == 4)
			return 45;
			
		else if(level == 5)
			return 40;
			
		else if(level == 6)
			return 35;
			
		else if(level == 7)
			return 70;
			
		else if(level == 8)
			return 90;
			
		else if(level == 9)
			return 130;
			
		else if(level == 10)
			return 13;
		else if(level == 11)
			return 13;
		else
			return 0; //Did you forgot to define levels, don't be lazy
	}
	
	// Chapter 5
	public static int Chapter5GhostToastedScoreNeeded(int level){
		
		if(level == 1)
			return 15;
			
		else if(level == 2)
			return 15;
			
		else if(level ==3)
			return 40;
		
		else if(level == 4)
			return 50;
			
		else if(level == 5)
			return 60;
			
		else if(level == 6)
			return 50;
			
		else if(level == 7)
			return 60;
			
		else if(level == 8)
			return 60;
			
		else if(level == 9)
			return 60;
			
		else if(level == 10)
			return 13;
		
		else if(level == 11)
			return 13;
			
		else
			return 0; //Did you forgot to define levels, don't be lazy
	}
	
	/// <summary>
	/// Routes to the chapter's ghost table.
	/// </summary>
	public static int GetGhostToastedScoreNeed(int chapter, int level){
		if(chapter == 1)
			return Chapter1GhostToastedScoreNeeded(level);
		if(chapter == 2)
			return Chapter2GhostToastedScoreNeeded(level);
		if(chapter == 3)
			return Chapter3GhostToastedScoreNeeded(level);
		if(chapter == 4)
			return Chapter4GhostToastedScoreNeeded(level);
		// This test is >= rather than ==, so chapter 6 and above use the chapter 5 table. Chapters
		// 0 and below fall through to 0.
		if(chapter >= 5)
			return Chapter5GhostToastedScoreNeeded(level);
		
		return 0;
	}
	
	/// <summary>
	/// Only the all-stages flag and the stored unlock flag are consulted. Nothing is granted by
	/// default here, so chapter 1, level 1 reads as locked until its flag is written.
	/// </summary>
	public static bool CheckUnlocked(int chapter, int level){
		if(SaveSystem.UnlockedAllStages())
			return true;
		
		if(CryptoPlayerPrefs.GetInt("Unlocked_Chapter_"+chapter+"_Level_"+level, 0) == 1)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Chapter 1, level 1 is always open. Any level whose flag was written is open. Level 10 can
	/// also open here on the spot by comparing RankTotal with the chapter's bonus threshold.
	/// </summary>
	public static bool CheckUnlockedLevel(int chapter, int level){
		if(chapter == 1 && level == 1){
			return true;
		}
		//unlock flags are read through the secure playerprefs to keep them from being edited.
		if(CryptoPlayerPrefs.GetInt("Unlocked_Chapter_"+chapter+"_Level_"+level, 0) == 1){
			return true;
		}
		// When the threshold is met, the flag is saved and the achievement is requested, so later
		// calls return at the flag check and skip the RankTotal pass.
		if(level == 10){
			if(chapter == 1 && RankTotal() >= UnlockChapter1BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_terrortales);
				return true;
			}
			if(chapter == 2 && RankTotal() >= UnlockChapter2BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_poltergeistpad);
				return true;
			}
			if(chapter == 3 && RankTotal() >= UnlockChapter3BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_lakemonstermash);
				return true;
			}
			if(chapter == 4 && RankTotal() >= UnlockChapter4BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_fistsofjustice);
				return true;
			}
			if(chapter == 5 && RankTotal() >= UnlockChapter5BonusRankTotal()){
				CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+10, 1);
				SaveSystem.UnlockAchievementId(SaveSystem.RSGT_tothemax);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// A pair of integers. GetNextLevelFor stores the chapter in x and the level in y.
	/// </summary>
	public struct IntVector2 {
		public int x;
		public int y;
		
		public IntVector2(int x, int y){
			this.x = x;
			this.y = y;
		}
			
		
	}
	
	/// <summary>
	/// Starts from the given pair and moves either to the next level or to level 1 of the next
	/// chapter.
	/// </summary>
	public static IntVector2 GetNextLevelFor(int chapter, int level){
		IntVector2 vec = new IntVector2(chapter, level);
		
		// With MaxLevels at 10, level 8 goes to 9, and level 9 goes to level 1 of the next
		// chapter, so level 10 is never produced. The chapter is not checked against MaxChapter,
		// so (5, 9) gives (6, 1).
		if(level+1 < MaxLevels){
			vec.y = level+1;
		}else{
			vec.x = chapter+1;
			vec.y = 1;
		}
		
		return vec;
	}
	
	/// <summary>
	/// Clears only the completed flags, for all 50 levels. Scores, ghost counts and unlock flags
	/// stay, so each level can lose at most the one completion point from its rank.
	/// </summary>
	public static void ResetAllCompletedLevels(){
		for(int i = 1; i <= MaxChapter; i++){
			for(int j = 1; j <= MaxLevels; j++){
				PlayerPrefs.SetInt("Chapter_"+i+"_Level_"+j+"_Completed", 0);
			}
		}
	}
	
	/// <summary>
	/// Sets the flag that gives a non-10 level its third rank point in RankingForLevel.
	/// </summary>
	public static void CompleteLevel(int chapter, int level){
		PlayerPrefs.SetInt("Chapter_"+chapter+"_Level_"+level+"_Completed", 1);
	}
	
	/// <summary>
	/// For chapters 1 to 5 and levels 1 to 8, writes the unlock flag for the following level in the
	/// same chapter. Levels 9 and 10 write nothing. The next chapter's level 1 is opened by
	/// CheckUnlockedChapter, and level 10 by the bonus-rank checks.
	/// </summary>
	public static void UnlockNextLevelFor(int chapter, int level){
		
		if(chapter == 1 && level == 1){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+2, 1);
		}
		if(chapter == 1 && level == 2){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+3, 1);
		}
		if(chapter == 1 && level == 3){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+4, 1);
		}
		if(chapter == 1 && level == 4){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+5, 1);
		}
		if(chapter == 1 && level == 5){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+6, 1);
		}
		if(chapter == 1 && level == 6){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+7, 1);
		}
		if(chapter == 1 && level == 7){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+8, 1);
		}
		if(chapter == 1 && level == 8){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+1+"_Level_"+9, 1);
		}
		
		if(chapter == 2 && level == 1){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+2, 1);
		}
		if(chapter == 2 && level == 2){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+3, 1);
		}
		if(chapter == 2 && level == 3){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+4, 1);
		}
		if(chapter == 2 && level == 4){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+5, 1);
		}
		if(chapter == 2 && level == 5){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+6, 1);
		}
		if(chapter == 2 && level == 6){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+7, 1);
		}
		if(chapter == 2 && level == 7){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+8, 1);
		}
		if(chapter == 2 && level == 8){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+2+"_Level_"+9, 1);
		}
		
		if(chapter == 3 && level == 1){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+2, 1);
		}
		if(chapter == 3 && level == 2){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+3, 1);
		}
		if(chapter == 3 && level == 3){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+4, 1);
		}
		if(chapter == 3 && level == 4){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+5, 1);
		}
		if(chapter == 3 && level == 5){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+6, 1);
		}
		if(chapter == 3 && level == 6){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+7, 1);
		}
		if(chapter == 3 && level == 7){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+8, 1);
		}
		if(chapter == 3 && level == 8){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+3+"_Level_"+9, 1);
		}
		
		if(chapter == 4 && level == 1){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+2, 1);
		}
		if(chapter == 4 && level == 2){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+3, 1);
		}
		if(chapter == 4 && level == 3){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+4, 1);
		}
		if(chapter == 4 && level == 4){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+5, 1);
		}
		if(chapter == 4 && level == 5){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+6, 1);
		}
		if(chapter == 4 && level == 6){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+7, 1);
		}
		if(chapter == 4 && level == 7){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+8, 1);
		}
		if(chapter == 4 && level == 8){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+4+"_Level_"+9, 1);
		}
		
		if(chapter == 5 && level == 1){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+2, 1);
		}
		if(chapter == 5 && level == 2){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+3, 1);
		}
		if(chapter == 5 && level == 3){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+4, 1);
		}
		if(chapter == 5 && level == 4){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+5, 1);
		}
		if(chapter == 5 && level == 5){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+6, 1);
		}
		if(chapter == 5 && level == 6){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+7, 1);
		}
		if(chapter == 5 && level == 7){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+8, 1);
		}
		if(chapter == 5 && level == 8){
			CryptoPlayerPrefs.SetInt("Unlocked_Chapter_"+5+"_Level_"+9, 1);
		}
	}
	
	/// <summary>
	/// Advances CurrentChapter and CurrentLevel past the level just played and returns the scene to
	/// load next. Within a chapter, levels 1 to 8 step to the next level in that chapter's scene.
	/// Level 9 ends the chapter.
	/// </summary>
	public static string UpdateLevelAndReturnSceneName(){
		
		if(CurrentChapter == 1 && CurrentLevel == 1){
			CurrentChapter = 1;
			CurrentLevel = 2;
			return "scene_parkentrance";
		}
		if(CurrentChapter == 1 && CurrentLevel == 2){
			CurrentChapter = 1;
			CurrentLevel = 3;
			return "scene_parkentrance";
		}
		if(CurrentChapter == 1 && CurrentLevel == 3){
			CurrentChapter = 1;
			CurrentLevel = 4;
			return "scene_parkentrance";
		}
		if(CurrentChapter == 1 && CurrentLevel == 4){
			CurrentChapter = 1;
			CurrentLevel = 5;
			return "scene_parkentrance";
		}
		if(CurrentChapter == 1 && CurrentLevel == 5){
			CurrentChapter = 1;
			CurrentLevel = 6;
			return "scene_parkentrance";
		}
		if(CurrentChapter == 1 && CurrentLevel == 6){
			CurrentChapter = 1;
			CurrentLevel = 7;
			return "scene_parkentrance";
		}
		if(CurrentChapter == 1 && CurrentLevel == 7){
			CurrentChapter = 1;
			CurrentLevel = 8;
			return "scene_parkentrance";
		}
		if(CurrentChapter == 1 && CurrentLevel == 8){
			CurrentChapter = 1;
			CurrentLevel = 9;
			return "scene_parkentrance";
		}
		// At level 9, CheckUnlockedChapter decides whether to move on; it may also write the next
		// chapter's level 1 flag and request its achievement. If the next chapter is locked, the
		// position goes back to level 1 of the current chapter, Game_Progress_Chapter_Dirty is set
		// to the next chapter number and the menu is returned.
		if(CurrentChapter == 1 && CurrentLevel == 9){
			if(CheckUnlockedChapter(2)){
				CurrentChapter = 2;
				CurrentLevel = 1;
				return "scene_house";
			}else{
				CurrentChapter = 1;
				CurrentLevel = 1;
				PlayerPrefs.SetInt("Game_Progress_Chapter_Dirty", 2);
				return "menu";
			}
		}
		
		if(CurrentChapter == 2 && CurrentLevel == 1){
			CurrentChapter = 2;
			CurrentLevel = 2;
			return "scene_house";
		}
		if(CurrentChapter == 2 && CurrentLevel == 2){
			CurrentChapter = 2;
			CurrentLevel = 3;
			return "scene_house";
		}
		if(CurrentChapter == 2 && CurrentLevel == 3){
			CurrentChapter = 2;
			CurrentLevel = 4;
			return "scene_house";
		}
		if(CurrentChapter == 2 && CurrentLevel == 4){
			CurrentChapter = 2;
			CurrentLevel = 5;
			return "scene_house";
		}
		if(CurrentChapter == 2 && CurrentLevel == 5){
			CurrentChapter = 2;
			CurrentLevel = 6;
			return "scene_house";
		}
		if(CurrentChapter == 2 && CurrentLevel == 6){
			CurrentChapter = 2;
			CurrentLevel = 7;
			return "scene_house";
		}
		if(CurrentChapter == 2 && CurrentLevel == 7){
			CurrentChapter = 2;
			CurrentLevel = 8;
			return "scene_house";
		}
		if(CurrentChapter == 2 && CurrentLevel == 8){
			CurrentChapter = 2;
			CurrentLevel = 9;
			return "scene_house";
		}
		if(CurrentChapter == 2 && CurrentLevel == 9){
			if(CheckUnlockedChapter(3)){
				CurrentChapter = 3;
				CurrentLevel = 1;
				return "scene_docks";
			}else{
				CurrentChapter = 2;
				CurrentLevel = 1;
				PlayerPrefs.SetInt("Game_Progress_Chapter_Dirty", 3);
				return "menu";
			}
		}
		
		if(CurrentChapter == 3 && CurrentLevel == 1){
			CurrentChapter = 3;
			CurrentLevel = 2;
			return "scene_docks";
		}
		if(CurrentChapter == 3 && CurrentLevel == 2){
			CurrentChapter = 3;
			CurrentLevel = 3;
			return "scene_docks";
		}
		if(CurrentChapter == 3 && CurrentLevel == 3){
			CurrentChapter = 3;
			CurrentLevel = 4;
			return "scene_docks";
		}
		if(CurrentChapter == 3 && CurrentLevel == 4){
			CurrentChapter = 3;
			CurrentLevel = 5;
			return "scene_docks";
		}
		if(CurrentChapter == 3 && CurrentLevel == 5){
			CurrentChapter = 3;
			CurrentLevel = 6;
			return "scene_docks";
		}
		if(CurrentChapter == 3 && CurrentLevel == 6){
			CurrentChapter = 3;
			CurrentLevel = 7;
			return "scene_docks";
		}
		if(CurrentChapter == 3 && CurrentLevel == 7){
			CurrentChapter = 3;
			CurrentLevel = 8;
			return "scene_docks";
		}
		if(CurrentChapter == 3 && CurrentLevel == 8){
			CurrentChapter = 3;
			CurrentLevel = 9;
			return "scene_docks";
		}
		if(CurrentChapter == 3 && CurrentLevel == 9){
			if(CheckUnlockedChapter(4)){
				CurrentChapter = 4;
				CurrentLevel = 1;
				return "scene_guardian";
			}else{
				CurrentChapter = 3;
				CurrentLevel = 1;
				PlayerPrefs.SetInt("Game_Progress_Chapter_Dirty", 4);
				return "menu";
			}
		}
		
		if(CurrentChapter == 4 && CurrentLevel == 1){
			CurrentChapter = 4;
			CurrentLevel = 2;
			return "scene_guardian";
		}
		if(CurrentChapter == 4 && CurrentLevel == 2){
			CurrentChapter = 4;
			CurrentLevel = 3;
			return "scene_guardian";
		}
		if(CurrentChapter == 4 && CurrentLevel == 3){
			CurrentChapter = 4;
			CurrentLevel = 4;
			return "scene_guardian";
		}
		if(CurrentChapter == 4 && CurrentLevel == 4){
			CurrentChapter = 4;
			CurrentLevel = 5;
			return "scene_guardian";
		}
		if(CurrentChapter == 4 && CurrentLevel == 5){
			CurrentChapter = 4;
			CurrentLevel = 6;
			return "scene_guardian";
		}
		if(CurrentChapter == 4 && CurrentLevel == 6){
			CurrentChapter = 4;
			CurrentLevel = 7;
			return "scene_guardian";
		}
		if(CurrentChapter == 4 && CurrentLevel == 7){
			CurrentChapter = 4;
			CurrentLevel = 8;
			return "scene_guardian";
		}
		if(CurrentChapter == 4 && CurrentLevel == 8){
			CurrentChapter = 4;
			CurrentLevel = 9;
			return "scene_guardian";
		}
		// The position is set to (4, 1) before the check, so the locked branch keeps that value
		// while the open branch overwrites it with (5, 1).
		if(CurrentChapter == 4 && CurrentLevel == 9){
			CurrentChapter = 4;
			CurrentLevel = 1;
			if(CheckUnlockedChapter(5)){
				CurrentChapter = 5;
				CurrentLevel = 1;
				return "scene_jebidia5";
			}else{
				PlayerPrefs.SetInt("Game_Progress_Chapter_Dirty", 5);
				return "menu";
			}
		}
		
		if(CurrentChapter == 5 && CurrentLevel == 1){
			CurrentChapter = 5;
			CurrentLevel = 2;
			return "scene_jebidia5";
		}
		if(CurrentChapter == 5 && CurrentLevel == 2){
			CurrentChapter = 5;
			CurrentLevel = 3;
			return "scene_jebidia5";
		}
		if(CurrentChapter == 5 && CurrentLevel == 3){
			CurrentChapter = 5;
			CurrentLevel = 4;
			return "scene_jebidia5";
		}
		if(CurrentChapter == 5 && CurrentLevel == 4){
			CurrentChapter = 5;
			CurrentLevel = 5;
			return "scene_jebidia5";
		}
		if(CurrentChapter == 5 && CurrentLevel == 5){
			CurrentChapter = 5;
			CurrentLevel = 6;
			return "scene_jebidia5";
		}
		if(CurrentChapter == 5 && CurrentLevel == 6){
			CurrentChapter = 5;
			CurrentLevel = 7;
			return "scene_jebidia5";
		}
		if(CurrentChapter == 5 && CurrentLevel == 7){
			CurrentChapter = 5;
			CurrentLevel = 8;
			return "scene_jebidia5";
		}
		if(CurrentChapter == 5 && CurrentLevel == 8){
			CurrentChapter = 5;
			CurrentLevel = 9;
			return "scene_jebidia5";
		}
		// The last chapter ends by returning to (1, 1) and the menu, and
		// Game_Progress_Chapter_Dirty is set to 5, the same value that chapter 4's locked branch
		// writes.
		if(CurrentChapter == 5 && CurrentLevel == 9){
			CurrentChapter = 1;
			CurrentLevel = 1;
			
			PlayerPrefs.SetInt("Game_Progress_Chapter_Dirty", 5);
			return "menu";
		}
		
		// Level 10, or any position not matched above, returns the menu and leaves CurrentChapter
		// and CurrentLevel unchanged.
		return "menu";
	}
	
	/// <summary>
	/// Builds the same key strings that the reads above build inline, so the two must stay in the
	/// same format. Example: chapter 2, level 3 gives Chapter_2_Level_3_Score.
	/// </summary>
	public static string GetChapterLevelScoreString(int chapter, int level){
		return "Chapter_"+chapter+"_Level_"+level+"_Score";
	}
	
	/// <summary>
	/// Uses the shared CurrentChapter and CurrentLevel, so calling it after
	/// UpdateLevelAndReturnSceneName gives the key for the next level, not the one just played.
	/// </summary>
	public static string GetChapterLevelScoreStringForCurrent(){
		return "Chapter_"+CurrentChapter+"_Level_"+CurrentLevel+"_Score";
	}
	
	public static string GetChapterLevelGhostToastedString(int chapter, int level){
		return "Chapter_"+chapter+"_Level_"+level+"_Toasted";
	}
	
	public static string GetChapterLevelGhostToastedStringForCurrent(){
		return "Chapter_"+CurrentChapter+"_Level_"+CurrentLevel+"_Toasted";
	}
	
}
