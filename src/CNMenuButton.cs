/*
 * One click handler shared by many menu buttons; it branches on the GameObject's name. The two
 * web-page buttons set up the shared web view in Start. On click, they show a page when the
 * network is reachable, or a message box when it is not. The other names switch between the title,
 * CN menu, credits, instructions, settings and upgrade-shop screens, or call SocialSystem. Most
 * branches return early while the settings screen is open.
 */
using System;
using UnityEngine;

public class CNMenuButton : MonoBehaviour {
 #region Statics
 /// <summary>
 /// Callback passed to the web view's Init; it ignores the success flag.
 /// </summary>
 static Action<bool> onWebViewInit = success => { };

 private tk2dUIItem uiItem;

 #endregion

 #region Handlers

 void OnEnable() {
  uiItem = GetComponent("tk2dUIItem") as tk2dUIItem;

  uiItem.OnDown += ButtonDown;
  uiItem.OnClickUIItem += Clicked;
 }

 void ButtonDown() {
 }

 void Start() {
  if(name == "privacy_policy" ||
     name == "terms_of_use") {
   WebViewObject.Instance.Init(onWebViewInit);
  }
 }

 void Clicked (tk2dUIItem clickedUIItem) {
  if(name == "privacy_policy") {
   if(Application.internetReachability != NetworkReachability.NotReachable) {
    WebViewObject.Instance.LoadURL("http://www.publisher.example/mobileapp/app_privacy.html");
    // Only the top margin is set: 60 scaled by device scale, so a scale of 2 gives 120.
    WebViewObject.Instance.SetVisibleWithMargins(0, (int)(60 * SaveSystem.DeviceScale()), 0, 0);

    MainMenu.menu.CloseWebView.SetActive(true);
   } else {
    Game.game.ActivateMessageBox(Language.Get("No_Internet_Connection_Header"), Language.Get("InternetConnection_Required"), 0, Game.MessageBoxType.MessageBoxConfirm);
   }
  }
  
  if(name == "terms_of_use") {
   if(Application.internetReachability != NetworkReachability.NotReachable) {
    WebViewObject.Instance.LoadURL("http://www.publisher.example/mobileapp/app_tos.html");
    WebViewObject.Instance.SetVisibleWithMargins(0, (int)(60 * SaveSystem.DeviceScale()), 0, 0);
   
    MainMenu.menu.CloseWebView.SetActive(true);
   } else {
    Game.game.ActivateMessageBox(Language.Get("No_Internet_Connection_Header"), Language.Get("InternetConnection_Required"), 0, Game.MessageBoxType.MessageBoxConfirm);
   }
  }
  
  if(name == "CloseWebView") {
   MainMenu.menu.CloseWebView.SetActive(false);

   WebViewObject.Instance.SetInvisible();
   // After hiding the view, loads a blank page so the previous page is cleared.
   WebViewObject.Instance.LoadURL("about:blank");
  }
  
  if(name == "close" || name == "exit") {
   // While settings is open, this and most later branches do nothing; the settings button is the
   // exception.
   if (MainMenu.menu.SettingsScreen.activeSelf) return;

   // These three screen checks are independent, so more than one can apply on a single click.
   if (MainMenu.menu.CNMenu.activeSelf) {
    MainMenu.menu.CNMenuCommon.SetActive(false);
    MainMenu.menu.titleScreen.SetActive(true);

    transform.parent.gameObject.SetActive(false);
   }

   if (MainMenu.menu.CreditsScreen.activeSelf) {
    transform.parent.gameObject.SetActive(false);

    MainMenu.menu.CNMenu.SetActive(true);
   }

   if (MainMenu.menu.InstructionsScreen.activeSelf) {
    transform.parent.gameObject.SetActive(false);

    MainMenu.menu.CNMenu.SetActive(true);
   }
  }
  
  if(name == "achievements") {
   if (MainMenu.menu.SettingsScreen.activeSelf) return;

   SocialSystem.ShowAchievementUI();
  }
  
  if(name == "leaderboards") {
   if (MainMenu.menu.SettingsScreen.activeSelf) return;

   SocialSystem.ShowLeaderboardUI();
  }
  
  if(name == "more_tallavex") {
   if (MainMenu.menu.SettingsScreen.activeSelf) return;

   SocialSystem.DisplayMoreCNGames();
  }
  
  if(name == "credits") {
   if (MainMenu.menu.SettingsScreen.activeSelf) return;

   transform.parent.gameObject.SetActive(false);
   MainMenu.menu.CreditsScreen.SetActive(true);
  }

  if (name == "settings") {
   MainMenu.menu.SettingsScreen.SetActive(true);
  }

  if (name == "instructions") {
   if (MainMenu.menu.SettingsScreen.activeSelf) return;

   transform.parent.gameObject.SetActive(false);
   MainMenu.menu.InstructionsScreen.SetActive(true);
  }
  
  if(name == "ShopButton") {
   if (MainMenu.menu.SettingsScreen.activeSelf) return;

   MainMenu.menu.titleScreen.SetActive(false);
   MainMenu.menu.UpgradeShop.SetActive(true);
   MainMenu.menu.UpgradeShopScroller.SetActive(true);
  }
  
  if(name == "rate_this_game")  {
   if (MainMenu.menu.SettingsScreen.activeSelf) return;

   SocialSystem.DisplayRateThisGame();
  }
 }

 void OnDisable() {
  uiItem.OnDown -= ButtonDown;
  uiItem.OnClickUIItem -= Clicked;
 }
 #endregion
}
