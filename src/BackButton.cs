/*
 * Back button. A click on the chapter scroller returns to the title screen, and a click on the
 * level list brings the scroller back. Either way the button then hides its own parent. Click
 * handlers are attached on enable and detached on disable.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
 #region Statics

 private tk2dUIItem uiItem;

 #endregion

 #region Handlers

 void OnEnable() {
  uiItem = GetComponent<tk2dUIItem>();

  uiItem.OnDown += ButtonDown;
  uiItem.OnClickUIItem += Clicked;
 }

 void ButtonDown() {
 }

 void Clicked (tk2dUIItem clickedUIItem) {
  if(MainMenu.menu.scroller.activeSelf) {
   MainMenu.menu.scroller.SetActive(false);
   MainMenu.menu.titleScreen.SetActive(true);
   MainMenu.menu.chapterLabel.SetActive(false);
  }
  
  // Checked after the scroller block, so both branches can run on the same click.
  if (MainMenu.menu.levelButtons.activeSelf) {
   MainMenu.menu.scroller.SetActive(true);
  }

  transform.parent.gameObject.SetActive(false);
 }

 void OnDisable() {
  uiItem.OnDown -= ButtonDown;
  uiItem.OnClickUIItem -= Clicked;
 }

 #endregion

 #region Functions

 void Start () {
 }

 void Update () {
 }
 #endregion
}
