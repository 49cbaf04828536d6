/*
 * One chapter portal on the paged chapter scroller. On enable it subscribes to clicks, purchases
 * and page changes, and redraws its locked or unlocked look. It may also schedule a jump to the
 * last played chapter, which Update performs. A click on a chapter off the current page only
 * scrolls to it. A click on the current, unlocked chapter fills in the level buttons, shows them,
 * sets the chapter label, records the scene name and hides the scroller's grandparent.
 */
using UnityEngine;

public class ChapterButton : MonoBehaviour {
 #region Statics
 public tk2dUIItem uiItem;

 /// <summary>
 /// Static, so one click blocks every chapter button until some button is enabled again and resets
 /// it.
 /// </summary>
 private static bool changingScenes = false;

 public GameObject loadingLabel;

 public GameObject chapterLabel;
 public GameObject levelButtons;

 public int chapterNumber = 0;
 public GameObject buttonGraphic;
 public GameObject buttonGroup;
 public GameObject tweenGroup;
 public GameObject lockedGroup;

 public GameObject scroller;

 /// <summary>
 /// Shared among all chapter buttons; the scroll page index is this chapter number minus one.
 /// </summary>
 private static int scrollChapter = 1;
 bool scrollDirty = false;

 #endregion

 #region Handlers

 void OnEnable() {
  uiItem.OnDown += ButtonDown;
  uiItem.OnClickUIItem += Clicked;

  IAP.OnProvideContent += OnProvideContent;

  MainMenu.menu.scroller.GetComponent<Scroller>().OnPageChange += PageChange;

  changingScenes = false;

  CheckIfUnlocked();

  // The saved dirty flag is consumed by the first enabled button whose chapter matches the last
  // played one.
  if(PlayerPrefs.GetInt("Game_Last_Played_Chapter_Dirty") == 1 && PlayerPrefs.GetInt("Game_Last_Played_Chapter") == chapterNumber) {
   PlayerPrefs.SetInt("Game_Last_Played_Chapter_Dirty", 0);

   scrollDirty = true;
   scrollChapter = chapterNumber;
  }
 }

 private void CheckIfUnlocked() {
  if(ScoreSystem.CheckUnlockedChapter(chapterNumber) || SaveSystem.UnlockedAllStages()) {
   if(lockedGroup != null) lockedGroup.SetActive(false);
   if(buttonGraphic != null) buttonGraphic.SetActive(true);

   // Only chapters 1 to 5 get a specific sprite; any other number keeps the current one.
   if(chapterNumber == 1) buttonGraphic.GetComponent<tk2dSprite>().SetSprite("menus_chapterportal_parkentrance_base");
   
   if(chapterNumber == 2) buttonGraphic.GetComponent<tk2dSprite>().SetSprite("menus_chapterportal_house_base");
   
   if(chapterNumber == 3) buttonGraphic.GetComponent<tk2dSprite>().SetSprite("menus_chapterportal_docks_base");

   if(chapterNumber == 4) buttonGraphic.GetComponent<tk2dSprite>().SetSprite("menus_chapterportal_guardian_base");
   
   if(chapterNumber == 5) buttonGraphic.GetComponent<tk2dSprite>().SetSprite("menus_chapterportal_Jebidiah5_base");

   if(buttonGraphic != null) buttonGraphic.transform.localScale = new Vector3(1f, 1f, 1f);

   if(buttonGroup.GetComponent<tk2dUITweenItem>() != null) buttonGroup.GetComponent<tk2dUITweenItem>().enabled = true;

   uiItem.enabled = true;
  } else {
   // A locked portal's graphic is scaled to 2 before it is hidden.
   if(buttonGraphic != null) buttonGraphic.transform.localScale = new Vector3(2f, 2f, 2f);

   if(buttonGraphic != null) {
    buttonGraphic.SetActive(false);

    lockedGroup.SetActive(true);

    if(buttonGroup.GetComponent<tk2dUITweenItem>() != null) buttonGroup.GetComponent<tk2dUITweenItem>().enabled = false;
   }

   uiItem.enabled = false;
  }
 }

 void Update() {
  if(scrollDirty && chapterNumber == scrollChapter) {
   scrollDirty = false;

   scroller.GetComponent<Scroller>().ScrollToPageInstant(scrollChapter - 1);
  }
 }

 void ButtonDown() {
 }

 void PageChange(int current) {
  // Pages are zero-based, so chapter 1 matches page 0.
  if(current == chapterNumber - 1) {
   MainMenu.menu.scroller.GetComponent<GameControllerSelection>().scrollerSelectionBracketCurrentObject = gameObject;

   // The unlock-all button shows only when that product is unpurchased and this chapter is still
   // locked.
   if(SaveSystem.CheckPurchasedProduct(SaveSystem.ProdID_Unlock_All_Stages) == false) {
    if(ScoreSystem.CheckUnlockedChapter(chapterNumber) == false) {
     MainMenu.menu.UnlockAllLevelsButton.SetActive(true);
    } else {
     MainMenu.menu.UnlockAllLevelsButton.SetActive(false);
    }
   } else {
    MainMenu.menu.UnlockAllLevelsButton.SetActive(false);
   }
  }
 }

 public void ScrollToThisItem() {
  if(transform.parent.parent.gameObject.GetComponent<tk2dUIScrollableArea>() != null) {
   Scroller scrollable = transform.parent.parent.gameObject.GetComponent<Scroller>();

   if(scrollable) {
    // For example, localPosition.x 1500 with pageWidth 500 gives page 3; the int cast truncates.
    int destinationpage = (int)(transform.localPosition.x / scrollable.pageWidth);

    scrollable.ScrollToPage(destinationpage);
   }
  }
 }

 void Clicked (tk2dUIItem clickedUIItem) {
  if(!ScoreSystem.CheckUnlockedChapter(chapterNumber)) return;

  // The first click on an off-page chapter only scrolls to it; a second click opens it.
  if(scroller.GetComponent<Scroller>() != null && chapterNumber - 1 != scroller.GetComponent<Scroller>().CurrentPage()) {
   scroller.GetComponent<Scroller>().ScrollToPage(chapterNumber - 1);

   return;
  }

  if(!changingScenes) {
   changingScenes = true;

   // Only the direct children of a child named Levels_Group receive this chapter number.
   foreach(Transform child in levelButtons.transform) {
    if(child.name == "Levels_Group") {
     foreach(Transform levelChild in child) {
      if(levelChild.gameObject.GetComponent<LevelButton>() != null) levelChild.gameObject.GetComponent<LevelButton>().chapterNumber = chapterNumber;
     }
    }
   }

   levelButtons.SetActive(true);

   // Builds the localization key from the chapter number, so chapter 3 uses
   // ChapterSelect_Chapter03, then shows it lowercased.
   MainMenu.menu.chapterLabel.GetComponent<tk2dTextMesh>().text = Language.Get("ChapterSelect_Chapter0" + chapterNumber).ToLower();
   MainMenu.menu.chapterLabel.GetComponent<tk2dTextMesh>().Commit();

   // The scene name is the clicked item's name; LevelButton loads this scene later.
   MainMenu.SceneSelected = clickedUIItem.name;

   transform.parent.parent.gameObject.SetActive(false);
  }
 }

 void OnDisable() {
  uiItem.OnDown -= ButtonDown;
  uiItem.OnClickUIItem -= Clicked;

  IAP.OnProvideContent -= OnProvideContent;

  MainMenu.menu.scroller.GetComponent<Scroller>().OnPageChange -= PageChange;
 }

 #endregion

 #region Functions

 /// <summary>
 /// Redraws the lock state only when the unlock-all product is delivered.
 /// </summary>
 public void OnProvideContent(string productIdentifier) {
  if(productIdentifier == SaveSystem.ProdID_Unlock_All_Stages) {
   CheckIfUnlocked();
  }
 }

 #endregion
}
