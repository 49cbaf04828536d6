/*
 * One level tile in the level list. On enable it picks a locked or unlocked sprite, stars, tween
 * and clickability from ScoreSystem and SaveSystem. Level 10 is handled separately, with its own
 * sprites, star rule and star-count label. A click stores the chapter and level in ScoreSystem and
 * loads MainMenu.SceneSelected asynchronously. chapterNumber must be set before the tile is
 * enabled; ChapterButton does this.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
 #region Statics
 public int chapterNumber = 0;
 public int levelNumber = 0;

 private tk2dUIItem uiItem;

 /// <summary>
 /// Per-instance latch, so repeated clicks start one load only.
 /// </summary>
 private bool levelLoading = false;

 public GameObject star1;
 public GameObject star2;
 public GameObject star3;
 public GameObject levelNumberSprite;
 public GameObject lockedGroup;
 public GameObject lockedGroupText;

 #endregion

 #region Handlers

 void OnEnable() {
  uiItem = GetComponent<tk2dUIItem>();

  uiItem.OnDown += ButtonDown;
  uiItem.OnClickUIItem += Clicked;

  bool unlocked = ScoreSystem.CheckUnlockedLevel(chapterNumber, levelNumber);

  if(unlocked || SaveSystem.UnlockedAllStages()) {
   updateRankForLevel();

   if(levelNumber == 10) {
    gameObject.SetActive(true);
    lockedGroup.SetActive(false);

    // For example, chapter 2 uses menus_levelselect_c2square_endless.
    GetComponent<tk2dSprite>().SetSprite("menus_levelselect_c" + chapterNumber + "square_endless");
   } else {
    GetComponent<tk2dSprite>().SetSprite("menus_levelselect_c" + chapterNumber + "square");
   }

   GetComponent<tk2dUITweenItem>().enabled = true;

   if(levelNumberSprite != null) levelNumberSprite.SetActive(true);

   uiItem.enabled = true;
  } else {
   star1.SetActive(false);
   star2.SetActive(false);
   star3.SetActive(false);

   if(levelNumber == 10) {
    lockedGroup.SetActive(true);

    // A locked level 10 shows how many stars its chapter needs.
    lockedGroupText.GetComponent<tk2dTextMesh>().text = ScoreSystem.GetStarsNeededForEndlessLevel(chapterNumber).ToString();
    lockedGroupText.GetComponent<tk2dTextMesh>().Commit();

    GetComponent<tk2dSprite>().SetSprite("menus_levelselect_lockedlevelendless");
   } else {
    GetComponent<tk2dSprite>().SetSprite("menus_levelselect_lockedlevel");
   }

   GetComponent<tk2dUITweenItem>().enabled = false;

   if(levelNumberSprite != null) levelNumberSprite.SetActive(false);

   uiItem.enabled = false;
  }
 }

 void OnDisable() {
  uiItem.OnDown -= ButtonDown;
  uiItem.OnClickUIItem -= Clicked;
 }

 void ButtonDown() {
 }

 void Clicked (tk2dUIItem clickedUIItem) {
  // Uses the same unlock test as OnEnable.
  if(!ScoreSystem.CheckUnlockedLevel(chapterNumber, levelNumber) && !SaveSystem.UnlockedAllStages()) return;

  if(!levelLoading) {
   levelLoading = true;

   MainMenu.menu.ShowLoading();

   // Set before the scene load starts, so the chapter and level are already stored when the new
   // scene opens.
   ScoreSystem.CurrentChapter = chapterNumber;
   ScoreSystem.CurrentLevel   = levelNumber;
   
   Application.LoadLevelAsync(MainMenu.SceneSelected);
   
   transform.parent.gameObject.SetActive(false);
  }
 }

 #endregion

 #region Functions

 private void updateRankForLevel() {
  star1.SetActive(false);
  star2.SetActive(false);
  star3.SetActive(false);

  // For level 10 the star count equals the rank, 1 to 3; any other rank leaves all stars off.
  if(levelNumber == 10) {
    int rank = ScoreSystem.RankingForLevel(chapterNumber, levelNumber);
    
    if(rank == 1) {
     star1.SetActive(true);
     star2.SetActive(false);
     star3.SetActive(false);
    }
    
    if(rank == 2) {
     star1.SetActive(true);
     star2.SetActive(true);
     star3.SetActive(false);
    }
    
    if(rank == 3) {
     star1.SetActive(true);
     star2.SetActive(true);
     star3.SetActive(true);
    }
  } else {
   // Other levels light each star on its own test: star 1 for any rank of 1 or more, star 2 for
   // the ghost rank, star 3 for the portal rank. A portal completion without the ghost rank
   // therefore shows stars 1 and 3 only.
   if(ScoreSystem.RankingForLevel(chapterNumber, levelNumber) >= 1) {
    star1.SetActive(true);
   } else {
    star1.SetActive(false);
   }

   star2.SetActive(false);
   star3.SetActive(false);
   
   if(ScoreSystem.DidCompleteGhostRankForLevel(chapterNumber, levelNumber) == true) {
    star2.SetActive(true);
   }
   
   if(ScoreSystem.DidCompletePortalRankForLevel(chapterNumber, levelNumber) == true) {
    star3.SetActive(true);
   }
  }
 }
 #endregion
}
