/*
 * Sets up the main menu scene. Awake fits the main camera and the tk2d camera override to the
 * screen. Start shows either the English logos or translated logo art, then opens the scroller at
 * a previously flagged chapter. The static fields menu, SceneSelected and ChapterSelected belong
 * to the class, so they outlive this object.
 */
using UnityEngine;
using System.Collections.Generic;


public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake to the newest instance, so other code can reach the menu through it.
	/// </summary>
	public static MainMenu menu;
	
	private bool UpdatedLogo = false;
	
	public GameObject loadingScreen;
	public GameObject chapterLabel;
	public GameObject titleScreen;
	public GameObject scroller;
	public GameObject levelButtons;
	public GameObject CNMenu;
	public GameObject CNMenuCommon;
	public GameObject cameraObject;
	public GameObject CreditsScreen;
	public GameObject SettingsScreen;
	public GameObject InstructionsScreen;
	public GameObject UpgradeShop;
	public GameObject UpgradeShopScroller;
	public GameObject PowerUpShop;
	public GameObject IAPScreen;
	public GameObject UnlockAllLevelsButton;
	public GameObject CloseWebView;
	
	//LOGO VARS
	public GameObject LogoSpriteEN;
	public GameObject LogoSpriteTranslate;
	public GameObject MoreCNLogoSpriteEN;
	public GameObject MoreCNLogoSpriteTranslate;
	/// <summary>
	/// In Start, each listed sprite has its current sprite name reapplied from the loaded language
	/// collection, so it keeps its frame name but takes the translated art.
	/// </summary>
	public List<Transform> translateSprites = new List<Transform>();
	public static string SceneSelected;
	public static int ChapterSelected;

	void Awake(){
		menu = this;
		// Restores normal time scale in case the menu was loaded while time was scaled.
		Time.timeScale = 1.0f;
		// Starts from the tk2d platform scale: 1 by default, 2 for "2x" and 4 for "4x".
		float resolution = 1.0f;
		if(tk2dSystem.CurrentPlatform == "2x"){
			resolution = 2.0f;
		}
		if(tk2dSystem.CurrentPlatform == "4x"){
			resolution = 4.0f;
		}
		float defaultScreenOrtho = Camera.main.orthographicSize;
		float defaultHeight = (float)Screen.height/resolution;
		float defaultWidth = (float)Screen.width/resolution;
		float defaultTargetHeight = 320.0f;
		float defaultTargetWidth = 568.0f;
		
		// By default the ortho size scales by height against a 320-unit target. For example, 640
		// pixels at 2x gives 320/320 = 1, leaving the size unchanged.
		float addedOrtho = (defaultHeight/defaultTargetHeight)*defaultScreenOrtho;
		
		// Widths from 700 to 1920 scale by width against 568 instead, and also scale the override.
		// For example, 1136 pixels at 2x gives 568/568 = 1.
		if(Screen.width >= 700 && Screen.width <= 1920){
			addedOrtho = (defaultWidth/defaultTargetWidth)*defaultScreenOrtho;
			resolution *= (defaultWidth/defaultTargetWidth);
		}
		
		// Widths strictly between 1920 and 2048 use a fixed 0.85 factor. A width of exactly 2048
		// matches none of the three checks, so it keeps the height-based size.
		if(Screen.width > 1920 && Screen.width < 2048){
			addedOrtho = (defaultScreenOrtho * 0.85f);
			resolution *= 0.85f;
		}
		
		if(Screen.width > 2048){
			addedOrtho = (defaultWidth/defaultTargetWidth)*defaultScreenOrtho;
			resolution *= (defaultWidth/defaultTargetWidth);
		}
		
		Camera.main.orthographicSize = addedOrtho;
		// Only the first resolution override is changed. It is set to the current screen size with
		// no auto-scaling and the computed scale.
		tk2dCameraResolutionOverride resolutionOverride = cameraObject.GetComponent<tk2dCamera>().resolutionOverride[0];
		resolutionOverride.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.None;
		resolutionOverride.width = Screen.width;
		resolutionOverride.height = Screen.height;
		resolutionOverride.scale = resolution;
	}
	
	void Start(){
		// This flag makes the logo setup and the chapter return run once per instance.
		if(UpdatedLogo == false){
			UpdatedLogo = true;
			// English shows the built-in logos and hides the parents of the translated ones. Other
			// languages do the reverse and swap in translated art.
			if(SaveSystem.currentLanguage == LanguageCode.EN){
				LogoSpriteEN.SetActive(true);
				LogoSpriteTranslate.transform.parent.gameObject.SetActive(false);
				
				MoreCNLogoSpriteEN.SetActive(true);
				MoreCNLogoSpriteTranslate.transform.parent.gameObject.SetActive(false);
			}else{
				LogoSpriteEN.SetActive(false);
				LogoSpriteTranslate.SetActive(true);
				LogoSpriteTranslate.transform.parent.gameObject.SetActive(true);
				
				MoreCNLogoSpriteEN.SetActive(false);
				MoreCNLogoSpriteTranslate.SetActive(true);
				MoreCNLogoSpriteTranslate.transform.parent.gameObject.SetActive(true);
				
				string target = tk2dSystem.CurrentPlatform;
				// Maps the language to the suffix used in logo and collection names. A language
				// with no case keeps "EN".
				string langCode = "EN";
				Debug.Log("Check language code "+SaveSystem.currentLanguage);
				switch (SaveSystem.currentLanguage) {
					case LanguageCode.ES:
						langCode = "ES";
						break;
					case LanguageCode.FR:
						langCode = "FR";
						break;
					case LanguageCode.IT:
						langCode = "IT";
						break;
					case LanguageCode.JA:
						langCode = "JA";
						break;
					case LanguageCode.KO:
						langCode = "KO";
						break;
					case LanguageCode.PT:
						langCode = "PT";
						break;
					case LanguageCode.RU:
						langCode = "RU";
						break;
					case LanguageCode.TR:
						langCode = "TR";
						break;
					case LanguageCode.ZH:
						langCode = "ZH";
						break;
						
				}
				
				// For French this gives logo_FR and loads
				// Collections/GT_Menu3_FR_SpriteCollection.
				string logoName = "logo_"+langCode;
				
				tk2dSpriteCollectionData loadedCollection = null;
				if(SaveSystem.currentLanguage == LanguageCode.EN){
					loadedCollection = ((GameObject)Resources.Load("Collections/GT_Menu3_"+langCode+"_SpriteCollection"+"@"+target)).GetComponent<tk2dSpriteCollectionData>();
				}else{
					loadedCollection = ((GameObject)Resources.Load("Collections/GT_Menu3_"+langCode+"_SpriteCollection")).GetComponent<tk2dSpriteCollectionData>();
				}
				if (loadedCollection != null) {
					LogoSpriteTranslate.GetComponent<tk2dSprite>().SetSprite(loadedCollection, logoName);
					MoreCNLogoSpriteTranslate.GetComponent<tk2dSprite>().SetSprite(loadedCollection, logoName);
					foreach (Transform translateSpriteObject in translateSprites) {
						translateSpriteObject.gameObject.GetComponent<tk2dSprite>().SetSprite(loadedCollection, translateSpriteObject.gameObject.GetComponent<tk2dSprite>().CurrentSprite.name);
					}
				}
				
				// Frees assets that are no longer referenced now that the sprites point at the
				// loaded collection.
				Resources.UnloadUnusedAssets();
			}
				
				// A nonzero Game_Progress_Chapter_Dirty holds a chapter number. It is cleared, the
				// title is skipped and the scroller opens at page index chapter minus one, e.g.
				// chapter 3 opens page 2.
				if(PlayerPrefs.GetInt("Game_Progress_Chapter_Dirty") != 0){
					int previousChapter = PlayerPrefs.GetInt("Game_Progress_Chapter_Dirty");
					PlayerPrefs.SetInt("Game_Progress_Chapter_Dirty", 0);
					titleScreen.SetActive(false);
					scroller.SetActive(true);
					chapterLabel.SetActive(true);
					scroller.GetComponent<Scroller>().ScrollToPage((previousChapter-1));
				}
				Debug.Log ("Finish start menu");
		}
	}

	// Update is called once per frame
	void Update () {
	}
	
	public void ShowLoading(){
		// Hides the chapter label while the loading screen is shown.
		chapterLabel.SetActive(false);
		loadingScreen.SetActive(true);
	}
	

	
	void LateUpdate()
	{
		
	}
	
}
