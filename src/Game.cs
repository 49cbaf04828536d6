using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayHaven;

public class Game : MonoBehaviour
{
	public enum MessageBoxType
	{
		MessageBoxCancelConfirm,
		MessageBoxCancelGetMoreCoins,
		MessageBoxConfirm,
		MessageBoxConfirmUnlockAllChars,
		MessageBoxConfirmUnlockAllCostumes
	}
	
	public static Game game;
	public static event Action<bool> OnPause;
	
	public bool inMainMenu;
	
	public GameObject cameraObject;
	public GameObject greenPortalPrefab;
	public GameObject achievementBanner;
	public GameObject almostThereScreen;
	public GameObject controlsUI;
	public GameObject gameUI;
	public GameObject gameOverScreen;
	public GameObject shopInGame;
	public GameObject iapScreen;
	public GameObject loadingScreen;
	public GameObject pauseScreen;
	public GameObject popsBoxScreen;
	public GameObject resultsScreen;
	public GameObject settingsScreen;
	public GameObject stageClearScreen;
	public GameObject shop;
	public GameObject shopMessageBox;
	public GameObject shopUpgrades;
	public GameObject shopPlayerScroller;
	public GameObject shopPlayerUpgrades;
	
	public static int HitPoints = 1;
	public static int TotalPortalsClosed;
	
	public static float lastScaleFactor = 1f;
	public static float lowVolume = 0.4f;
	public static float sfxVolume = 1f;
	
	public static bool paused;
	public static bool gameOver;
	public static bool gameWon;
	public static bool gameAlmostWon;
	public static bool pausingWithoutScreen;
	
	private bool didHideObjectsOnGameOverGameWon;
	private float lastPauseTime;
	private float lastDirectionTime;
	
	[HideInInspector]
	public int lastDirection;
	[HideInInspector]
	public bool didChangeDirection;
	[HideInInspector]
	public int targetDirection;
	private Vector3 lastStartDirectionPosition;
	
	[HideInInspector]
	public int portalsClosed;
	[HideInInspector]
	public int ghostsToasted;
	[HideInInspector]
	public int coinsCollected;
	
	private int lastPortalsClosed = -1;
	
	private GameObject portraitGroup;
	private tk2dSprite portraitSprite;
	private tk2dTextMesh portalLabel;
	private tk2dTextMesh coinsLabel;
	private tk2dTextMesh popsBoxLabel;
	
	private GameObject powerupShelfGroup;
	private GameObject powerUpKeyboard;
	private GameObject powerUpDoubleJumpFill;
	private GameObject powerUpDoubleJumpActivate;
	private GameObject powerUpGolfCartButtonFill;
	private GameObject powerUpKeyboardButtonFill;
	
	[HideInInspector]
	public GameObject shopNpc;
	
	private float powerUpKeyboardCooldown = 40.00f;
	private float powerUpGolfCartCooldown = 40.00f;
	private float powerupGolfCartDuration = 10.0f;
	
	[HideInInspector]
	public float lastPowerUpGolfCartUsed;
	
	private float lastPowerUpKeyboardUsed;
	private float lastPowerUpSpeed;
	private float lastPowerUpStrength;
	private float lastPowerUpShield;
	
	[HideInInspector]
	public bool playerAttributeStrengthIncrease;
	
	[HideInInspector]
	public bool playerAttributeSpeedIncrease;
	
	[HideInInspector]
	public bool playerAttributeShieldIncrease;
	
	[HideInInspector]
	public GameObject prefabPowerUpPickle;
	
	[HideInInspector]
	public GameObject prefabPowerUpSpeed;
	
	[HideInInspector]
	public GameObject prefabPowerUpStrength;
	
	private float lastIntroFinishedWaitTime = 1.00f;
	
	[HideInInspector]
	public bool activatedPowerUpGolfCart;
	
	[HideInInspector]
	public float lastGameOver;
	
	[HideInInspector]
	public float lastAlmostWon;
	
	[HideInInspector]
	public bool usingGolfCart;
	
	public List<Transform> playersInGame = new List<Transform>();
	public float distanceFromLeader = 15.00f;
	public float distanceFromOthers = 20.00f;
	public float sloshFactor = 6.00f;
	
	public int framesOffsetFromLeader = 5;
	public int framesOffsetFromOthers = 3;
	
	private float timeToReposition = 0.4f;
	private float timeToReposition_ = 0.4f;
	
	private float lastStartTime;
	private float lastHideTime;
	
	private float hideControlTime = 5.00f;
	public static bool hidingControls;
	
	public static bool showMove = false;
	public static bool showFire = false;
	public static bool showJump = false;
	public static bool gameIsFromRetry = false;
	
	private bool loweredControls = false;
	private bool startedHide = false;
	
	private bool glowMove = false;
	private bool glowFire = false;
	private bool glowJump = false;
	
	public static bool spawnedPlayer = false;
	
	private int controlsUsedCount = 0;
	
	private bool resultsShown = false;
	
	[HideInInspector]
	public bool resultsScreenStarted;
	
	public SpawnController spawnController;
	
	private bool controllerConnected;
	
	public GameObject titleScreenIntroBG;
	public GameObject titleScreenMordecaiRigbyAnimator;
	
	[HideInInspector]
	public bool followingLeaderFrames;
	private Vector3 followingLeaderStartPos;
	
	[HideInInspector]
	public bool resetDataDirty;
	
	[HideInInspector]
	public bool restorePurchasesDirty;
	
	[HideInInspector]
	public bool showIAPDirty;
	
	[HideInInspector]
	public bool purchaseIAPDirty;
	
	private bool finishedFirstFrame;
	
	[HideInInspector]
	public bool quitCurrentGameIsDirty;
	
	[HideInInspector]
	public bool retryCurrentGameIsDirty;
	
	[HideInInspector]
	public bool skipLevelIsDirty;
	
	private bool coinDoublerOn = false;
	
	public GameObject defaultLastCatchObject;

	public static float Volume {
		get { return game.GetComponent<AudioSource>().volume; }
		set { game.GetComponent<AudioSource>().volume = value;	}
	}

	public void PlayOneShotClip(AudioClip clip) {
		if (!SaveSystem.PrefsSfxOn()) return;
		SoundManager.PlaySFX(clip, sfxVolume);
	}
	
	public void PlaySoundClipOneShot(AudioClip clip) {
		PlayOneShotClip(clip);
	}
	
	public void PlayTutorialSuccess() {
		AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_tutorial_success");
		PlaySoundClipOneShot(audio);
	}
	
	public static bool isPaused() {
		if (Time.timeScale == 0.00f) return true;
		if (paused) return true;
		if (game != null) { // so this method can be called in awake
			if (game.pauseScreen != null && game.pauseScreen.activeSelf) return true;
			if (game.settingsScreen.activeSelf) return true;
			if (game.gameOverScreen != null && game.gameOverScreen.activeSelf) return true;
			if (game.shopInGame.activeSelf) return true;
			if (game.shopUpgrades.activeSelf) return true;
			if (game.shopPlayerUpgrades.activeSelf) return true;
			if (game.iapScreen.activeSelf) return true;
		}
		
		return false;
	}
	
	public static void PauseWithoutScreen() {
		Pause();
		pausingWithoutScreen = true;
	}
	
	public static void Pause() {
		if (!paused) {
			game.lastPauseTime = Time.time;
			paused = true;
			
			if (!game.inMainMenu) {
				iTween.Pause();
			}
			
			if (SaveSystem.PrefsMusicOn()) Volume = lowVolume;
			
			//stop all animations on characters and guns
			foreach(Transform t in game.playersInGame) {
				t.gameObject.GetComponent<Player>().playerAnimator.speed = 0;
				if(t.gameObject.GetComponent<Player>().gunObject != null){
					t.gameObject.GetComponent<Player>().gunObject.GetComponent<Animator>().speed = 0.0f;
				}
				
				if(t.gameObject.GetComponent<Player>().gunBehindObject != null){
					t.gameObject.GetComponent<Player>().gunBehindObject.GetComponent<Animator>().speed = 0.0f;
				}
			}
			
			if (OnPause != null) OnPause(true);
		}
	}
	
	public static void Resume() {
		if (paused && !pausingWithoutScreen) {
			paused = false;
			if (!game.inMainMenu) {
				iTween.Resume();
			}
			
			if (SaveSystem.PrefsMusicOn()) Volume = 1f;
			
			float tmpLastPauseLength = game.lastPauseTime - game.lastPowerUpSpeed;
			float tmpLastPauseShieldLength = game.lastPauseTime - game.lastPowerUpShield;
			float tmpLastPauseStrengthLength = game.lastPauseTime - game.lastPowerUpStrength;
			
			if (game.lastPowerUpSpeed != 0.0f)
				game.lastPowerUpSpeed = Time.time - tmpLastPauseLength;
			
			if (game.lastPowerUpShield != 0.0f)
				game.lastPowerUpShield = Time.time - tmpLastPauseShieldLength;
			
			if (game.lastPowerUpStrength != 0.0f)
				game.lastPowerUpStrength = Time.time - tmpLastPauseStrengthLength;
			
			foreach(Transform t in game.playersInGame) {
				t.gameObject.GetComponent<Player>().playerAnimator.speed = 1;
				if(t.gameObject.GetComponent<Player>().gunObject != null){
					t.gameObject.GetComponent<Player>().gunObject.GetComponent<Animator>().speed = 1.0f;
				}
				
				if(t.gameObject.GetComponent<Player>().gunBehindObject != null){
					t.gameObject.GetComponent<Player>().gunBehindObject.GetComponent<Animator>().speed = 1.0f;
				}
			}
			
			if (OnPause != null) OnPause(false);
		}
		
		//Update controls when when were in other menus
		if(!game.inMainMenu){
			if (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 1) {
				//Early Tutorial states
				if(Tutorial.currentStep < 4){
					game.controlsUI.GetComponent<GameComponent>().UpdateControls();
					game.controlsUI.GetComponent<GameComponent>().HideControls();
				}
				
				//Advance to jump and have message at same time
				if(Tutorial.currentStep == 4){
					game.controlsUI.GetComponent<GameComponent>().UpdateControls();
					game.controlsUI.GetComponent<GameComponent>().ShowJumpOnly();
				}
				
				//Advance to fire and have message at same time
				if(Tutorial.currentStep == 5){
					game.controlsUI.GetComponent<GameComponent>().UpdateControls();
					game.controlsUI.GetComponent<GameComponent>().ShowFireOnly();
				}
				
				//Later tutorial movements or normal game
				if(Tutorial.currentStep > 5){
					game.controlsUI.GetComponent<GameComponent>().UpdateControls();
				}
			}
			//Normal gameplay
			else{
				game.controlsUI.GetComponent<GameComponent>().UpdateControls();
			}
		}
		
	}

    void OnApplicationFocus(bool checkfocus)
    {
        if (!checkfocus)
        {
            Debug.Log(">>>>>>>>Application Ghost Toasters Lost Focus");
            SoundManager.Pause();
        }
        else
        {
            Debug.Log(">>>>>>>>Application Ghost Toasters Has Focus");
            if (PlayerPrefs.GetInt("Game_Launch") == 0)
            {
                SoundManager.UnPause();
            }
        }
    }

	void OnApplicationPause(bool checkpaused) {
		if (inMainMenu) {
            return;
        }
		
		if (checkpaused) {
            if (!isPaused()) //so androids home button doesnt freeze game
                ActivatePauseScreen();
        }
		else {
            SocialSystem.AuthenticateUser(false);
		}
	}
	
	//used by both android menu button and pause button
	public static void ActivatePauseScreen() {
		if(game == null){
			return;
		}
		
		if(game.inMainMenu){
			return;
		}
		
		if(gameOver || gameWon || game.shopInGame.activeSelf) {
			return;
		}
		
		Pause();
		game.HideGameGUI();
		game.pauseScreen.SetActive(true);
		game.gameUI.GetComponent<GameComponent>().gameUICenterGroup.SetActive(false);
	}
	
	public static void ClosePauseScreen() {
		if(game.inMainMenu){
			return;
		}
		
		if(gameOver || gameWon || game.shopInGame.activeSelf) {
			return;
		}
		
		Resume();
		game.ShowGameGUI();
		game.pauseScreen.SetActive(false);
		game.settingsScreen.SetActive(false);
		
		game.gameUI.GetComponent<GameComponent>().gameUICenterGroup.SetActive(true);
	}
	
	private void OnUnlockAchievement(string achievementId) {
		GameObject banner = Instantiate(achievementBanner) as GameObject;
		banner.GetComponent<AchievementBanner>().updateForAchievementId(achievementId);
		banner.SetActive(true);
		int bumpZ = SaveSystem.AchievementQueueCount();
		banner.transform.position = banner.transform.position + new Vector3(0.00f, 0.00f, (-14.00f * bumpZ));
		AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_achievementbanner");
		game.PlayOneShotClip(audio);
	}
	
	private void OnAchievementsUnavailable(bool available) {
		if(SaveSystem.AndroidGoogle){
			ActivateMessageBox(Language.Get("Achievements_Unavailable_Header"), Language.Get("Achievements_Unavailable_Android_GooglePlay"), 0, Game.MessageBoxType.MessageBoxConfirm);
		}else{
			ActivateMessageBox(Language.Get("Achievements_Unavailable_Header"), Language.Get("Achievements_Unavailable"), 0, Game.MessageBoxType.MessageBoxConfirm);
		}
	}
	
	private void OnLeaderboardsUnavailable(bool available) {
		if(SaveSystem.AndroidGoogle){
			ActivateMessageBox(Language.Get("CN_Menu_LeaderboardsUnavailable"), Language.Get("Leaderboards_Unavailable_Android_GooglePlay"), 0, Game.MessageBoxType.MessageBoxConfirm);
		}else{
			ActivateMessageBox(Language.Get("CN_Menu_LeaderboardsUnavailable"), Language.Get("Leaderboards_Unavailable"), 0, Game.MessageBoxType.MessageBoxConfirm);
		}
	}
	
	private void OnCNMoreGamesUnavailable(bool available) {
		ActivateMessageBox(Language.Get("No_Internet_Connection_Header"), Language.Get("InternetConnection_Required"), 0, Game.MessageBoxType.MessageBoxConfirm);
	}
	
	private void OnEnable() {
		SaveSystem.OnUnlockAchievement += OnUnlockAchievement;
		IAP.OnFailedTransaction += this.OnFailedTransaction;
		IAP.OnProvideContent += this.OnProvideContent;
		SocialSystem.OnDisplayAchievementsUnavailable += this.OnAchievementsUnavailable;
		SocialSystem.OnDisplayLeaderboardsUnavailable += this.OnLeaderboardsUnavailable;
		SocialSystem.OnDisplayCNMoreGamesUnavailable += this.OnCNMoreGamesUnavailable;
		AmazonIAPManager.purchaseFailedEvent += this.purchaseFailedEvent;
	}
	
	private void OnDisable() {
		SaveSystem.OnUnlockAchievement -= OnUnlockAchievement;
		IAP.OnFailedTransaction -= this.OnFailedTransaction;
		IAP.OnProvideContent -= this.OnProvideContent;
		SocialSystem.OnDisplayAchievementsUnavailable -= this.OnAchievementsUnavailable;
		SocialSystem.OnDisplayLeaderboardsUnavailable -= this.OnLeaderboardsUnavailable;
		SocialSystem.OnDisplayCNMoreGamesUnavailable -= this.OnCNMoreGamesUnavailable;
		AmazonIAPManager.purchaseFailedEvent -= this.purchaseFailedEvent;
	}
	
	public void FinishedRestoreMessage()
	{
		if(SaveSystem.AndroidAmazon){
			ActivateMessageBox(Language.Get("PauseSettings_RestorePurchases"), Language.Get("RestorePurchase_Description"), 0, Game.MessageBoxType.MessageBoxConfirm);
		} else {
			ActivateMessageBox(Language.Get("PauseSettings_RestorePurchases"), Language.Get("RestorePurchase_Description"), 0, Game.MessageBoxType.MessageBoxConfirm);
		}
	}

	public void OnProvideContent(string productIdentifier)
	{
		if(game.restorePurchasesDirty){
			game.restorePurchasesDirty = false;
			FinishedRestoreMessage();
		}
		if(game.purchaseIAPDirty){
			game.purchaseIAPDirty = false;
			if(SaveSystem.AndroidGoogle){
				if(IAP.purchaseRestored){
					IAP.purchaseRestored = false;
					ActivateMessageBox("purchase restored", "your previous purchase was restored.", 0, Game.MessageBoxType.MessageBoxConfirm);
				}else{
					ActivateMessageBox("purchase successful", "your purchase was successful.", 0, Game.MessageBoxType.MessageBoxConfirm);
				}
			}else{
				ActivateMessageBox("purchase successful", "your purchase was successful.", 0, Game.MessageBoxType.MessageBoxConfirm);
			}
		}
	}

	public void OnFailedTransaction(string productIdentifier) {
		if(game.restorePurchasesDirty){
			game.restorePurchasesDirty = false;
			ActivateMessageBox(Language.Get("PauseSettings_RestorePurchases"), Language.Get("RestorePurchase_Description"), 0, Game.MessageBoxType.MessageBoxConfirm);
		}
		
		if(game.purchaseIAPDirty){
			game.purchaseIAPDirty = false;
			//only valid for ios
			if(!SaveSystem.AndroidAmazon){
				ActivateMessageBox(Language.Get("PurchaseFailed_Header"), Language.Get("PurchaseFailed_Description"), 0, Game.MessageBoxType.MessageBoxConfirm);
			}
		}
	}

	public void purchaseFailedEvent(string reason){
		if(game.restorePurchasesDirty){
			game.restorePurchasesDirty = false;
		}
	}
	
	void Awake() {
		game = this;
		finishedFirstFrame = false;
		spawnedPlayer = false;
		
		if(!inMainMenu){
			lastPowerUpKeyboardUsed = Time.time - powerUpKeyboardCooldown;
			lastPowerUpGolfCartUsed = Time.time - powerUpGolfCartCooldown;
			Player.doubleJumpActivated = false;
		}
		
		Application.targetFrameRate = 60;
		Time.timeScale = 1.00f;

		float scaleFactorToAdd = 1.00f;
		if(scaleFactorToAdd == 1.00f){
			scaleFactorToAdd = 1.00f;
		}
		
		if(!inMainMenu){
			#region REtina Override Scale Factor
			if(tk2dSystem.CurrentPlatform == "1x"){
			}
			if(tk2dSystem.CurrentPlatform == "2x"){		
				scaleFactorToAdd = 2.00f;		
			}
			if(tk2dSystem.CurrentPlatform == "4x"){
				scaleFactorToAdd = 4.00f;
			}
			#endregion
		}
		
		if(!game.inMainMenu){
			#region Camera Scale Factor Based off Screen
			float tmpCameraScale = Camera.main.orthographicSize;
			float tmpShortest = Screen.height / scaleFactorToAdd;
			float tmpLongest = Screen.width / scaleFactorToAdd;
			float tmpShortBase = 320.00f;
			float tmpLongBase = 568.00f;
			
			Debug.Log("PLATFORM CHECK Game " + tk2dSystem.CurrentPlatform);
			Debug.Log("Screen width height " + Screen.width + "," + Screen.height);
			
			float tmpFactor1 = (tmpShortest / tmpShortBase) * tmpCameraScale;
			if(Screen.width >= 700 && Screen.width <= 1920){
				tmpFactor1 = (tmpLongest / tmpLongBase) * tmpCameraScale;
				//need to make fonts oversized
				scaleFactorToAdd = scaleFactorToAdd * (tmpLongest / tmpLongBase);
			}
			if(Screen.width > 1920 && Screen.width < 2048){
				tmpFactor1 = tmpCameraScale * 0.85f;
				//need to make fonts oversized
				scaleFactorToAdd = scaleFactorToAdd * (0.85f);
			}
			if(Screen.width > 2048){
				tmpFactor1 = (tmpLongest / tmpLongBase) * tmpCameraScale;
				//need to make fonts oversized
				scaleFactorToAdd = scaleFactorToAdd * (tmpLongest / tmpLongBase);
			}
			
			Camera.main.orthographicSize = tmpFactor1;	

			tk2dCameraResolutionOverride tmpResOverride = cameraObject.GetComponent<tk2dCamera>().resolutionOverride[0];
			
			tmpResOverride.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.None;
			tmpResOverride.width = Screen.width;
			tmpResOverride.height = Screen.height;
			tmpResOverride.scale = scaleFactorToAdd;
			
			lastScaleFactor = scaleFactorToAdd;
			#endregion
			
			playersInGame[0].gameObject.GetComponent<Player>().playerModel.SetActive(false);
		}
		
	}
	
	protected IEnumerator CoroutinePlayMovie() {
		#if UNITY_IPHONE || UNITY_ANDROID
			Handheld.PlayFullScreenMovie("intro_hd.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput,FullScreenMovieScalingMode.AspectFill);
		#endif
		yield return new WaitForSeconds(0.5f);
		Debug.Log("Finished movie");
		yield return new WaitForEndOfFrame();
	}
	
	// Use this for initialization
	void Start() {
		coinDoublerOn = SaveSystem.CoinDoublerOn();
		finishedFirstFrame = false;
		lastStartTime = Time.time;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if(!inMainMenu){
			updateHitPoints();
			portalsClosed = 0;
			ghostsToasted = 0;
			lastPortalsClosed = -1;
			gameOver = false;
			gameWon = false;
			gameAlmostWon = false;
			lastPowerUpSpeed = 0.0f;
			lastPowerUpShield = 0.0f;
			lastPowerUpStrength = 0.0f;
			pausingWithoutScreen = false;
			Resume(); // reset battery stuff...
			iTween.Resume(); // just to be safe if they quit the game while paused.
			
			portraitGroup = gameUI.GetComponent<GameComponent>().gameUIPortraitGroup;
			portraitSprite = gameUI.GetComponent<GameComponent>().gameUIPortraitSprite;
			portalLabel = gameUI.GetComponent<GameComponent>().gameUIPortalLabel;
			coinsLabel = gameUI.GetComponent<GameComponent>().gameUICoinsLabel;
			popsBoxLabel = gameUI.GetComponent<GameComponent>().gameUIPopsBoxLabel;

			updatePopsBoxTotal();
		}
		if(!inMainMenu){
			coinsLabel.text = string.Empty + SaveSystem.TotalLooseChange();
			coinsLabel.Commit();
			
			PlayerPrefs.SetInt("Game_Last_Played_Chapter_Dirty", 1);
			PlayerPrefs.SetInt("Game_Last_Played_Chapter", ScoreSystem.CurrentChapter);
			PlayerPrefs.SetInt("Total_Previous_Rank", ScoreSystem.RankTotal());
		}
		PlayerPrefs.SetInt("Game_Send_Achievements_With_Banner", 0);
		
		Debug.Log("Start " + (Time.time - lastStartTime));
		
		if(inMainMenu){
			shopMessageBox.SetActive(true);
			shopMessageBox.SetActive(false);
		}
		
		if(PlayerPrefs.GetInt("_BootUp_Dirty_") == 1){
			SoundManager.Pause();
		} else {
			SoundManager.Load("sfx_character_criticalhit");
			SoundManager.Load("sfx_item_portal_close");
			SoundManager.Load("sfx_item_coin_gold");
			SoundManager.Load("sfx_item_portalpurple_appear");
			SoundManager.Load("sfx_item_portalpurple_close");
			SoundManager.Load("sfx_npc_smallghost_death1");
			SoundManager.Load("sfx_npc_smallghost_death2");
			SoundManager.Load("sfx_npc_smallghost_death3");
			
			//set music and sound on off
			if(SaveSystem.PrefsMusicOn()){
				SoundManager.MuteMusic(false);
			} else {
				SoundManager.MuteMusic(true);
			}
			
			if(SaveSystem.PrefsSfxOn()){
				SoundManager.MuteSFX(false);
			} else {
				SoundManager.MuteSFX(true);
			}
		}
		
		if(!inMainMenu){
			GameObject tmpPlayerSpawnObject = (GameObject)GameObject.Find("PlayerSpawn");
			playersInGame[0].position = tmpPlayerSpawnObject.transform.position;
		}
		
		//Entered from Game
		if(inMainMenu && PlayerPrefs.GetInt("Game_MainMenu_From_Game_Dirty") == 1 ){
			PlayerPrefs.SetInt("Game_MainMenu_From_Game_Dirty", 0);
			MainMenu.menu.titleScreen.SetActive(false);
			MainMenu.menu.scroller.SetActive(true);
			MainMenu.menu.chapterLabel.SetActive(true);
			if(SaveSystem.AndroidAmazon){
				SaveSystem.CheckAchievementQueue();
			}
		}
	}
	
	public static void GameOver() {
		game.lastGameOver = Time.time;
		gameOver = true;
		gameWon = false;
		
		Reset();
		iTween.Pause();
		
		AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_stage_lose");
		game.PlayOneShotClip(audio);
	}
	
	public static void GameWon() {
		game.lastGameOver = Time.time;
		gameOver = false;
		gameWon = true;
		
		if (game.stageClearScreen != null) {
			game.stageClearScreen.SetActive(true);
			
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_stage_clear");
			game.PlayOneShotClip(audio);
		}
		Reset();
	}
	
	public static void GameAlmostWon() {
		if (!gameAlmostWon) {
			//tutorial special case
			if (ScoreSystem.CurrentLevel == 1 && ScoreSystem.CurrentChapter == 1) {
				if (Tutorial.TutorialOn()) {
					if (Tutorial.currentStep < 9) {
						//tutorial special case, set to last wave, sorta jump ahead.
						game.spawnController.levelTimer = (game.spawnController.levels[SpawnController.currentLevel].length - 10f);
					} else {
						game.lastAlmostWon = Time.time;
						gameAlmostWon = true;
						game.PlayAlmostThere();
					}
				}	
			} else {
				game.lastAlmostWon = Time.time;
				gameAlmostWon = true;
				game.PlayAlmostThere();
			}
		}
	}
	public static void ShowGameOverScreen() {
		int tmpPopsBoxCount = SaveSystem.TotalPopsBox();
		if (tmpPopsBoxCount > 0) {
			game.popsBoxScreen.SetActive(true);
			SoundManager.PlayConnection("popsbox");
			
			//play intro sound
			string[] randomSounds = {"sfx_popsbox_intro1", "sfx_popsbox_intro2", "sfx_popsbox_intro3", "sfx_popsbox_intro4"};
			string randomSound = randomSounds[UnityEngine.Random.Range(0,randomSounds.Length)];
			AudioClip audio = (AudioClip)Resources.Load("Audio/" + randomSound);
			game.PlayOneShotClip(audio);
		}
		else {
			game.gameOverScreen.SetActive(true);
			SoundManager.PlayConnection("results");
		}
	}
	
	public static void ShowResultsScreen() {
		if(ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 7 && PlayerPrefs.GetInt("Game_Setup_Done") == 0 ){
			PlayerPrefs.SetInt("Game_Setup_Done", 1);
			if(Tutorial.currentStep == 14){
				SaveSystem.AddToTotalPopsBox(1);
				Tutorial.AdvanceStep();
				PauseWithoutScreen();
				return;
			}
		}
		
		int tmpPopsBoxCount = SaveSystem.TotalPopsBox();
		if (tmpPopsBoxCount > 0) {
			game.popsBoxScreen.SetActive(true);
			SoundManager.PlayConnection("popsbox");
			
			string[] randomSounds = {"sfx_popsbox_intro1", "sfx_popsbox_intro2", "sfx_popsbox_intro3"};
			string randomSound = randomSounds[UnityEngine.Random.Range(0,randomSounds.Length)];
			AudioClip audio = (AudioClip)Resources.Load("Audio/" + randomSound);
			game.PlayOneShotClip(audio);
		}
		else {
			game.resultsScreen.SetActive(true);
			game.resultsScreenStarted = true;
			SoundManager.PlayConnection("results");
		}
	}
	public void FinishResultsScreenIntro() {
		
	}
	 
	private void LowerControlSprites(){
		if(!startedHide) {
			startedHide = true;
			lastHideTime = Time.time;
			//dumb race condition
			controlsUI.GetComponent<GameComponent>().StartControlsHide();
		}
		if (Time.time - lastHideTime > 0.8f) { // after the sprites hide 
			loweredControls = true;
			controlsUI.GetComponent<GameComponent>().FinishControlsHide();
		}
	}
	
	public void ChangeToLoweredSprites(){
		if (!loweredControls) {
			loweredControls = true; //this will stop them from lowering
			controlsUI.GetComponent<GameComponent>().ChangeToLoweredControls();
		}
	}
	
	public void GlowMoveSprite(){
		if (!glowMove) {
			glowMove = true;
			controlsUsedCount++;
		}
		
		if (loweredControls && !controlsUI.GetComponent<GameComponent>().glowingMove) {
			controlsUI.GetComponent<GameComponent>().GlowMoveSprite();
		}
	}
	
	public void GlowFireSprite(){
		if (!glowFire) {
			glowFire = true;
			controlsUsedCount++;
		}
		
		if (loweredControls && !controlsUI.GetComponent<GameComponent>().glowingFire) {
			controlsUI.GetComponent<GameComponent>().GlowFireSprite();
		}
	}
	
	public void GlowJumpSprite(){
		if (!glowJump) {
			glowJump = true;
			controlsUsedCount++;
		}
		
		if (loweredControls && !controlsUI.GetComponent<GameComponent>().glowingJump) {
			controlsUI.GetComponent<GameComponent>().GlowJumpSprite();
		}
	}
	
	public void EndGlowMoveSprite() {
		glowMove = false;
		if (loweredControls && controlsUI.GetComponent<GameComponent>().glowingMove) { // whether or not this was triggered by the animation or something else.
			controlsUI.GetComponent<GameComponent>().EndGlowMoveSprite();
		}
	}
	
	public void EndGlowFireSprite() {
		glowFire = false;
		if (loweredControls && controlsUI.GetComponent<GameComponent>().glowingFire) { // whether or not this was triggered by the animation or something else.
			controlsUI.GetComponent<GameComponent>().EndGlowFireSprite();
		}
	}
	
	public void EndGlowJumpSprite() {
		glowJump = false;
		if (loweredControls && controlsUI.GetComponent<GameComponent>().glowingJump) { // whether or not this was triggered by the animation or something else.
			controlsUI.GetComponent<GameComponent>().EndGlowJumpSprite();
		}
	}

	void LateUpdate () {
		if (inMainMenu) {
			return;
		}
		
		//for all players in game
		if(Time.time - lastStartTime > 0.0167f && !spawnedPlayer){
			Resources.UnloadUnusedAssets();
			
			//set gui components
			powerupShelfGroup = gameUI.GetComponent<GameComponent>().gameUIPowerUpShelfGroup;
			powerUpKeyboard = gameUI.GetComponent<GameComponent>().gameUIPowerUpKeyboard;
			powerUpDoubleJumpFill = gameUI.GetComponent<GameComponent>().gameUIPowerUpDoubleJumpFill;
			powerUpDoubleJumpActivate = gameUI.GetComponent<GameComponent>().gameUIPowerUpDoubleJumpActivate;
			powerUpGolfCartButtonFill = gameUI.GetComponent<GameComponent>().gameUIPowerUpGolfCartButtonFill;
			powerUpKeyboardButtonFill = gameUI.GetComponent<GameComponent>().gameUIPowerUpKeyboardButtonFill;

			if(!SaveSystem.CheckCharacterUnlocked(Player.TypeToName(spawnController.levels[SpawnController.currentLevel].playerType))){
				spawnController.levels[SpawnController.currentLevel].playerType = Player.Type.Mordecai;
			}
			
			spawnedPlayer = true;
			updatePortraitTo(Player.TypeToName(spawnController.levels[SpawnController.currentLevel].playerType));
			greenPortalPrefab.GetComponent<Portal>().MoveToPosition(playersInGame[0].position);
			greenPortalPrefab.GetComponent<Portal>().ActivatePortalWithPlayerType(spawnController.levels[SpawnController.currentLevel].playerType, playersInGame[0]);
			
			//if first level of chapter 1 load special case
			if(ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 2){
				ShowPortraitGroup();
				ShowPortalCount();
				controlsUI.GetComponent<GameComponent>().ShowControls();
			}
			
			if(gameIsFromRetry){
				gameIsFromRetry = false;
				//If repoen game and past second level show controls and not in tutorial, come back to movement and jump
				if(ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 1 && Tutorial.currentStep < 7){
					Tutorial.currentStep = 6;
					controlsUI.GetComponent<GameComponent>().ShowControls();
				}
			}
			
			//load normal level
			if(!(ScoreSystem.CurrentChapter == 1) || (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel > 2)){
				showMove = true;
				showFire = true;
				showJump = true;
				controlsUI.GetComponent<GameComponent>().ShowControls();
				
				//powerup level?
				if(!(ScoreSystem.CurrentChapter == 1) || (ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel > 3)){
					ShowPowerUpShelfGroup();
				}
				
				ShowPortraitGroup();
				ShowPortalCount();
			}
			
			//dumb chapter 1 stuff for checking lower controls
			if(ScoreSystem.CurrentChapter == 1){
				if(ScoreSystem.CurrentLevel == 3 || ScoreSystem.CurrentLevel == 4 || ScoreSystem.CurrentLevel == 5 || ScoreSystem.CurrentLevel == 6){
					controlsUI.GetComponent<GameComponent>().ChangeToLoweredControls();
				}
			}
			
			SaveSystem.CheckAchievementQueue();
		}
		
		if(usingGolfCart){
			foreach(Transform t in playersInGame){
				if(t != playersInGame[0]){
					t.gameObject.SetActive(false);
					t.gameObject.GetComponent<Player>().playerModel.SetActive(false);
				}
			}

			if(Time.time - lastPowerUpGolfCartUsed > powerupGolfCartDuration){
				usingGolfCart = false;
				activatedPowerUpGolfCart = false;
				
				Vector3 tmpLastPos = playersInGame[0].position;
				playersInGame[0].transform.gameObject.GetComponent<Player>().ClearFrames();
				foreach(Transform t in playersInGame){
					if(t != playersInGame[0]){
						t.position = tmpLastPos;
						t.gameObject.GetComponent<Player>().lastFollowerPosition = tmpLastPos;
						t.gameObject.GetComponent<Player>().ClearFrames();
						t.gameObject.SetActive(true);
						t.gameObject.GetComponent<Player>().playerModel.SetActive(true);
					}
				}
				
				greenPortalPrefab.GetComponent<Portal>().EndGolfCart();
				playersInGame[0].gameObject.GetComponent<Player>().UnHittable();
				playersInGame[0].gameObject.GetComponent<Player>().transform.position = tmpLastPos;
				playersInGame[0].gameObject.GetComponent<Player>().lastFollowerPosition = tmpLastPos;
			}	
		}
		
		
		if (!loweredControls && !hidingControls) {
			if (controlsUsedCount > 10 || Time.time - lastStartTime > hideControlTime) {
				LowerControlSprites();
			}
		}
		
		//play leader
		if(playersInGame.Count > 0){
			HitPoints = playersInGame.Count;
			for (int i = 0; i < playersInGame.Count; ++i) {
				GameObject tmpPlayer = playersInGame[i].gameObject;
				if ((bool)tmpPlayer) {
					if (i == 0) {
						Player p0 = playersInGame[0].GetComponent<Player>();
						p0.playerArrow.SetActive(true);
						p0.followerNumber = 0;
						p0.leader = true;
						p0.playerModelOffset = new Vector3(p0.playerModelOffset.x, p0.playerModelOffset.y, 1.00f);
						Camera.main.GetComponent<CameraFollow>().player = playersInGame[0].gameObject;
						p0.transform.gameObject.GetComponent<Rigidbody>().isKinematic = false;
					}
					else {
						Player pn = playersInGame[i].GetComponent<Player>();
						Player p0 = playersInGame[0].GetComponent<Player>();
						pn.leader = false;
						pn.followerNumber = i;
						pn.playerArrow.SetActive(false);
						int currentDirection = p0.playerFacingLeft ? 1 : -1;
						
						bool followLeader = true;
						if(pn.type == Player.Type.Skips && pn.forceShoot){
							followLeader = false;
						}
						
						if(followLeader){
							int numFramesToBack = (framesOffsetFromLeader) + (i * framesOffsetFromOthers);
							
							if(currentDirection == -1){
								if (lastDirection != currentDirection) {
									lastDirectionTime = 0.0f;
									didChangeDirection = true;
									lastStartDirectionPosition = pn.transform.position;
									timeToReposition = timeToReposition_;
								}
								lastDirection = currentDirection;
								
								float targetOffsetX = (-distanceFromLeader - (Mathf.Max(0, i - 1) * distanceFromOthers));
								if (!p0.playerAnimator.GetBool("Jump") || p0.touchingLeftWall || p0.touchingRightWall){
									targetOffsetX = Mathf.Max(p0.ledgeDistance, targetOffsetX);
								}
								
								pn.targetOffset =  new Vector3(targetOffsetX, 0.00f, 0.00f);
							} 
							else {
								if (lastDirection != currentDirection) {
									lastDirectionTime = 0.0f;
									didChangeDirection = true;
									lastStartDirectionPosition = pn.transform.position;
									timeToReposition = timeToReposition_;
								}
								lastDirection = currentDirection;
								
								float targetOffsetX = (distanceFromLeader + (Mathf.Max(0, i - 1) * distanceFromOthers));
								if (!p0.playerAnimator.GetBool("Jump") ||
										p0.touchingLeftWall || p0.touchingRightWall) //only restrict if were not jumping or we hit a wall
										targetOffsetX = Mathf.Min(p0.ledgeDistance, targetOffsetX);
								
								pn.targetOffset =  new Vector3(targetOffsetX, 0.00f, 0.00f);
							}
							pn.playerModelOffset = new Vector3(pn.playerModelOffset.x, pn.playerModelOffset.y, 10.00f + i*7.00f);
							Vector3 startPoint = pn.transform.position;
							
							//tween to new position at the start of walking to fix teleport on turn
							if (lastDirectionTime >= 0.3f || startPoint == (p0.transform.position + pn.targetOffset )) {
								didChangeDirection = false;
							}
							
							if (didChangeDirection) {
								//Get direction set for mordy overridee
								lastDirectionTime += Time.deltaTime;
								startPoint = lastStartDirectionPosition;
							}
							
							if(pn.transform.position.x < p0.transform.position.x){
								targetDirection = 1;
							}
							if(pn.transform.position.x > p0.transform.position.x){
								targetDirection = -1;
							}
							
							if (p0.playerAnimator.GetBool("Jump") || p0.playerAnimator.GetBool("Run")) {
								if (pn.lastFollowedIndex <= p0.formerPositions.Count) {
									if(!followingLeaderFrames){
										followingLeaderFrames = true;
										lastDirectionTime = 0.00f;
									}
									
									lastDirectionTime += Time.deltaTime * 0.33f;
									pn.transform.position = Vector3.Lerp(pn.transform.position, p0.GetFollowerPosition(numFramesToBack), lastDirectionTime);
									pn.lastFollowerPosition = new Vector3(pn.transform.position.x, pn.transform.position.y, 0.00f);
									
									int direction = p0.GetFormerDirection(numFramesToBack);
									if(direction == -1){
										pn.forceRight = true;
										pn.forceLeft = false;
									} else if(direction != 0) {
										pn.forceLeft = true;
										pn.forceRight = false;
									}
									
									pn.playerAnimator.SetBool("Jump", p0.GetFollowerJump(numFramesToBack));
									pn.playerAnimator.SetBool("Run", p0.GetFollowerRun(numFramesToBack));
									
									//Next player starts from this index
									pn.lastFollowedIndex = numFramesToBack;
									pn.transform.gameObject.GetComponent<Rigidbody>().isKinematic = true;
									continue;
								}
							}
							//All other actions 
							followingLeaderFrames = false;
							if (pn.lastFollowedIndex - 1 >= 0) {
								pn.lastFollowedIndex = pn.lastFollowedIndex - 1;
								pn.transform.position = Vector3.Lerp(pn.transform.position, p0.GetFollowerPosition(pn.lastFollowedIndex), lastDirectionTime);
								pn.lastFollowerPosition = new Vector3(pn.transform.position.x, pn.transform.position.y, 0.00f);
								
								int direction = p0.GetFormerDirection(pn.lastFollowedIndex);
								if(direction == 1){
									pn.forceLeft = true;
									pn.forceRight = false;
								} else if(direction != 0) {
									pn.forceLeft = false;
									pn.forceRight = true;
								}
								
								pn.playerAnimator.SetBool("Jump", p0.GetFollowerJump(pn.lastFollowedIndex));
								pn.playerAnimator.SetBool("Run", p0.GetFollowerRun(pn.lastFollowedIndex));
								timeToReposition = timeToReposition_;
							} else {
								timeToReposition -= Time.deltaTime;
								if (timeToReposition > 0.0f) {
									//Play slosh animation	
									pn.lastFollowedIndex = 0;
									lastDirectionTime = 0.0f;
									
									float slosh =  1.0f / sloshFactor;
									float sloshy =  1.0f / sloshFactor;
									float xx = pn.lastFollowerPosition.x + ((p0.transform.position + pn.targetOffset).x - pn.lastFollowerPosition.x) * slosh;
									float yy = pn.lastFollowerPosition.y + ((p0.transform.position + pn.targetOffset).y - pn.lastFollowerPosition.y) * sloshy;
									pn.transform.position = new Vector3(xx, yy, pn.transform.position.z);
									pn.lastFollowerPosition = new Vector3(xx, yy, 0.00f);
									
									pn.playerAnimator.SetBool("Run", true);
									if(p0.playerFacingLeft){
										pn.forceLeft = true;
										pn.forceRight = false;
									} else {
										pn.forceLeft = false;
										pn.forceRight = true;
									}
								} else {
									lastDirectionTime += Time.deltaTime * 0.33f;
									pn.transform.position = Vector3.Lerp(pn.transform.position,(p0.transform.position + pn.targetOffset), lastDirectionTime);
									pn.lastFollowerPosition = pn.transform.position;
									
									pn.playerAnimator.SetBool("Jump", false);
									pn.playerAnimator.SetBool("Run", false);
									
									if(p0.playerFacingLeft){
										pn.forceLeft = true;
										pn.forceRight = false;
									} else {
										pn.forceLeft = false;
										pn.forceRight = true;
									}
									
									//Cleanup frames
									if(p0.formerPositions.Count > 0 && i == playersInGame.Count - 1){
										p0.ClearFrames();
									}
								}
							}
							
							//Set Positions
							//Cant be kenimatic gotta work on shots bouncing off ground
							pn.transform.gameObject.GetComponent<Rigidbody>().isKinematic = true;
						} 
						//Special Case Fire Only Moves by itself
						else {
							pn.transform.gameObject.GetComponent<Rigidbody>().isKinematic = false;
						}
					}
				}
			}
			if(prefabPowerUpPickle != null && prefabPowerUpPickle.activeSelf){
				prefabPowerUpPickle.transform.position = playersInGame[0].gameObject.GetComponent<Player>().powerUpShield.transform.position;
				playersInGame[0].gameObject.GetComponent<Player>().particleGreenSwitch.SetActive(false);
				if(Time.time - lastPowerUpShield >= 10.00f){
					FinishPowerUpShield();
				}
			}
			
			if(prefabPowerUpStrength != null && prefabPowerUpStrength.activeSelf){
				prefabPowerUpStrength.transform.position = playersInGame[0].gameObject.GetComponent<Player>().powerUpStrength.transform.position;
				playersInGame[0].gameObject.GetComponent<Player>().particleGreenSwitch.SetActive(false);
				if(Time.time - lastPowerUpStrength >= 10.00f){
					lastPowerUpStrength = 0.0f;
					prefabPowerUpStrength.SetActive(false);
					playerAttributeStrengthIncrease = false;
					playersInGame[0].gameObject.GetComponent<Player>().particleGreenSwitch.SetActive(true);
				}
			}
			
			if(prefabPowerUpSpeed != null && prefabPowerUpSpeed.activeSelf){
				prefabPowerUpSpeed.transform.position = playersInGame[0].gameObject.GetComponent<Player>().powerUpSpeed.transform.position;
				playersInGame[0].gameObject.GetComponent<Player>().particleGreenSwitch.SetActive(false);
				if(Time.time - lastPowerUpSpeed >= 10.00f){
					lastPowerUpSpeed = 0.0f;
					prefabPowerUpSpeed.SetActive(false);
					playerAttributeSpeedIncrease = false;
					playersInGame[0].gameObject.GetComponent<Player>().particleGreenSwitch.SetActive(true);
				}
			}
		}
		if(!gameOver && !isPaused()) {
			if(powerUpKeyboardButtonFill != null){
				//hack to allows keyboard to fill at beginning of chpater 1, since hack clear the lastPowerUpKeyboardUsed time
				if (ScoreSystem.CurrentChapter == 1){
					if(ScoreSystem.CurrentLevel == 4 || ScoreSystem.CurrentLevel == 5){
						lastPowerUpKeyboardUsed = Time.time;
					}
				}
				
				Rect tmpRect = powerUpKeyboardButtonFill.GetComponent<tk2dClippedSprite>().ClipRect;
				tmpRect.height = (Mathf.Min(1.00f, (Time.time - lastPowerUpKeyboardUsed) / powerUpKeyboardCooldown));
				powerUpKeyboardButtonFill.GetComponent<tk2dClippedSprite>().ClipRect = tmpRect;
			}
			if(powerUpGolfCartButtonFill != null){
				if (ScoreSystem.CurrentChapter == 1){
					if(ScoreSystem.CurrentLevel == 3 || ScoreSystem.CurrentLevel == 5){
						lastPowerUpGolfCartUsed = Time.time;
					}
				}
				
				Rect tmpRect = powerUpGolfCartButtonFill.GetComponent<tk2dClippedSprite>().ClipRect;
				tmpRect.height = (Mathf.Min(1.00f, (Time.time - lastPowerUpGolfCartUsed) / powerUpGolfCartCooldown));
				powerUpGolfCartButtonFill.GetComponent<tk2dClippedSprite>().ClipRect = tmpRect;
			}
			if(powerUpDoubleJumpFill != null) {
				//double jump tutorial, lock double jump
				if(ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 3 || ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 4){
					Rect tmpRect = powerUpDoubleJumpFill.GetComponent<tk2dClippedSprite>().ClipRect;
					tmpRect.height = 0.00f;
					powerUpDoubleJumpFill.GetComponent<tk2dClippedSprite>().ClipRect = tmpRect;
				} else if (Player.doubleJumpActivated) {
					Rect tmpRect = powerUpDoubleJumpFill.GetComponent<tk2dClippedSprite>().ClipRect;
					tmpRect.height = 0.00f;
					powerUpDoubleJumpFill.GetComponent<tk2dClippedSprite>().ClipRect = tmpRect;
				} else {
					Rect tmpRect = powerUpDoubleJumpFill.GetComponent<tk2dClippedSprite>().ClipRect;
					tmpRect.height = 1.00f;
					powerUpDoubleJumpFill.GetComponent<tk2dClippedSprite>().ClipRect = tmpRect;
				}
			}
		}
		
		if(GameController.UsingController()){
			if(!controllerConnected){
				controllerConnected = true;
			}
		}else{
			if(controllerConnected){
				controllerConnected = false;
			}
		}
		
		if(gameOver || gameWon){
			if(!didHideObjectsOnGameOverGameWon){
				didHideObjectsOnGameOverGameWon = true;
				
				HidePowerUpShelfGroup();
				portraitGroup.SetActive(false);
				controlsUI.GetComponent<GameComponent>().HideControls();
				gameUI.GetComponent<GameComponent>().gameUICenterGroup.SetActive(false);
				
				almostThereScreen.SetActive(false);
				
				shopInGame.SetActive(false);
				//tutorial Messages
				Tutorial.HideTutorial();
				
				//Powerups
				if(prefabPowerUpStrength != null){
					prefabPowerUpStrength.SetActive(false);
				}
				
				if(prefabPowerUpSpeed != null){
					prefabPowerUpSpeed.SetActive(false);
				}
				
				if(prefabPowerUpPickle != null){
					prefabPowerUpPickle.SetActive(false);
				}
				
			}
		}
	}
	
	public void FinishPowerUpShield(){
		lastPowerUpShield = 0.0f;
		prefabPowerUpPickle.SetActive(false);
		playerAttributeShieldIncrease = false;
		playersInGame[0].gameObject.GetComponent<Player>().particleGreenSwitch.SetActive(true);
	}
	
	//Since we cant call coroutines from start just wrap in another method
	void StartMovie(){
		StartCoroutine(CoroutinePlayMovie());
	}
	
	void FixedUpdate() {
		//Only play once
		//Give time to load everything	
		if(inMainMenu && PlayerPrefs.GetInt("_BootUp_Dirty_") == 1 && Time.time - lastStartTime > 0.001f){
			PlayerPrefs.SetInt("_BootUp_Dirty_", 0);
			Debug.Log("Start movie " + (Time.time - lastStartTime));
			//fade out main menu
			SoundManager.Pause();
			titleScreenMordecaiRigbyAnimator.SetActive(false);
		
			if(SaveSystem.AndroidAmazon){
				PlayerPrefs.SetInt("Game_Send_Achievements_With_Banner", 1);
				IAP.LoadProducts();
			}
		
			//launching movie w/ start screen
			StartMovie();
			
			return;
		}
	}
	
	void Update () {
		if(inMainMenu){
			//The the intro is started
			//Ready to start playing main menu
			float tmpDelay = 0.1f;
			if(SaveSystem.AndroidAmazon){
				tmpDelay = 0.3f;
			}
			if(SaveSystem.AndroidGoogle){
				tmpDelay = 0.1f;
			}

			if(finishedFirstFrame == false && (Time.time - lastStartTime) > tmpDelay){
				finishedFirstFrame = true;
				Debug.Log("Play fade out " + (Time.time - lastStartTime));
				titleScreenIntroBG.GetComponent<Animation>().Play("main_menu_fade_out_black");
				titleScreenMordecaiRigbyAnimator.SetActive(true);
				titleScreenMordecaiRigbyAnimator.GetComponent<Animator>().ForceStateNormalizedTime(0);
				SoundManager.UnPause();
				
				if(SaveSystem.AndroidAmazon){
					Debug.Log("Setup amazon service");
					SaveSystem.manager.SetupAmazonServices();
				}
			}
			
			if(PlayerPrefs.GetInt("Game_TitleScreenIntroFinished") == 1){
				lastIntroFinishedWaitTime -= Time.deltaTime;
				if(lastIntroFinishedWaitTime <= 0.00f && PlayerPrefs.GetInt("Game_Showed_IAP_Warning_Dirty") == 0){
					if(SaveSystem.manager.AmazonHandlerReady()){
						PlayerPrefs.SetInt("Game_TitleScreenIntroFinished", 0);
						
						if(PlayerPrefs.GetInt("Game_Launch") == 1){
							PlayerPrefs.SetInt("Game_Launch", 0);
							
							PlayHavenManager.instance.ContentRequest("game_launch");
						}else{
							PlayHavenManager.instance.ContentRequest("game_menu");
						}
					}
					
					//Show Google IAP message or check for items to provide
					if(SaveSystem.AndroidAmazon){
						IAP.CheckProductsToProvide();
					} else {
						SaveSystem.CheckAchievementQueue();	
					}
				}
			}
			
			return;
		}
		
		if(portalsClosed != lastPortalsClosed) { //update portal label if the portalsClosed changed.
			lastPortalsClosed = portalsClosed;
			if (portalLabel != null) { //labels are not on results screen...
				portalLabel.text = string.Empty + portalsClosed;
				portalLabel.Commit();
			}
		}
		
		if(gameOver && !resultsShown && (Time.time - lastGameOver) > 0.8f) {
			resultsShown = true;
			PlayerPrefs.SetInt("Total_Previous_Rank", ScoreSystem.RankTotal());
			if (SpawnController.endless) {
				if (SaveSystem.GetBestPortalsForCurrent() < portalsClosed) {
					SaveSystem.SetBestPortalsForCurrent(portalsClosed);
				}
				if (SaveSystem.GetBestGhostToastedForCurrent() < ghostsToasted) {
					SaveSystem.SetBestGhostToastedForCurrent(ghostsToasted);
				}
				SaveSystem.AddToTotalPortalsClosed(portalsClosed);
				//Added for tracking portalworldRanks every world
				SaveSystem.AddToTotalPortalsClosedForCurrentPrize(portalsClosed);
				PlayerPrefs.SetInt("Total_New_Rank", ScoreSystem.RankTotal());
				SocialSystem.ReportScore((long)SaveSystem.OverallPortalScore(), SaveSystem.RSGT_leaderboard_overallportalscore); 
				SocialSystem.ReportScore((long)SaveSystem.TotalPortalsClosed(), SaveSystem.RSGT_leaderboard_totalportalscollected); 
				SocialSystem.ReportScore((long)SaveSystem.TotalGhostsToasted(), SaveSystem.RSGT_leaderboard_totalghoststoasted); 
				if (ScoreSystem.CurrentLevel == 10) { // endless specific
					if (ScoreSystem.CurrentChapter == 1) {
						SocialSystem.ReportScore((long)portalsClosed, SaveSystem.RSGT_leaderboard_chapter1endlessscore);
					}

					if (ScoreSystem.CurrentChapter == 2) {
						SocialSystem.ReportScore((long)portalsClosed, SaveSystem.RSGT_leaderboard_chapter2endlessscore);
					}

					if (ScoreSystem.CurrentChapter == 3) {
						SocialSystem.ReportScore((long)portalsClosed, SaveSystem.RSGT_leaderboard_chapter3endlessscore);
					}

					if (ScoreSystem.CurrentChapter == 4) {
						SocialSystem.ReportScore((long)portalsClosed, SaveSystem.RSGT_leaderboard_chapter4endlessscore);
					}

					if (ScoreSystem.CurrentChapter == 5) {
						SocialSystem.ReportScore((long)portalsClosed, SaveSystem.RSGT_leaderboard_chapter5endlessscore);
					}
				}
				ShowResultsScreen();
			} else {
				ShowGameOverScreen();
			}
		}
		if(gameWon && !resultsShown) {
			resultsShown = true;
			PlayerPrefs.SetInt("Total_Previous_Rank", ScoreSystem.RankTotal());
			if (SaveSystem.GetBestPortalsForCurrent() < portalsClosed) {
				SaveSystem.SetBestPortalsForCurrent(portalsClosed);
			}
			if (SaveSystem.GetBestGhostToastedForCurrent() < ghostsToasted) {
				SaveSystem.SetBestGhostToastedForCurrent(ghostsToasted);
			}
			//save and unlock stuff
			ScoreSystem.CompleteLevel(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
			SaveSystem.AddToTotalPortalsClosed(portalsClosed);
			//Added for tracking portalworldRanks every world
			SaveSystem.AddToTotalPortalsClosedForCurrentPrize(portalsClosed);
			PlayerPrefs.SetInt("Total_New_Rank", ScoreSystem.RankTotal());
			
			SocialSystem.ReportScore((long)SaveSystem.OverallPortalScore(), SaveSystem.RSGT_leaderboard_overallportalscore); 
			SocialSystem.ReportScore((long)SaveSystem.TotalPortalsClosed(), SaveSystem.RSGT_leaderboard_totalportalscollected); 
			SocialSystem.ReportScore((long)SaveSystem.TotalGhostsToasted(), SaveSystem.RSGT_leaderboard_totalghoststoasted); 
			
			ScoreSystem.UnlockNextLevelFor(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
		}
	}
	
	public void AddToTotalGhostsToasted(int number) {
		ghostsToasted += number;
		SaveSystem.AddToTotalGhostsToasted(number);
	}
	
	//Turns off all displaying text and portraits
	public void HideGameGUI() {
		//Hide Portraits and portal counter
		if(portraitGroup != null){
			portraitGroup.SetActive(false);
		}
		
		//bugginess with freeze frame techinique that triggers this overhang were it doubles hence 3x for loops
		if(gameAlmostWon){
			foreach(Transform t in almostThereScreen.transform){
				foreach(Transform s in t.transform){
					if(s.gameObject.GetComponent<Animation>() != null){
						foreach(AnimationState anim in s.gameObject.GetComponent<Animation>()){
							anim.speed = 0.0f;
						}
					}
				}
			}
		}
		
		if(gameUI.GetComponent<GameComponent>().gameUICenterGroup != null){
			gameUI.GetComponent<GameComponent>().gameUICenterGroup.SetActive(false);
		}
	}
	
	//Turns back on all displaying text and portraits when resuming
	public void ShowGameGUI() {
		//bugginess with freeze frame techinique that triggers this overhang were it doubles
		if(gameAlmostWon){
			foreach(Transform t in almostThereScreen.transform){
				foreach(Transform s in t.transform){
					if(s.gameObject.GetComponent<Animation>() != null){
						foreach(AnimationState anim in s.gameObject.GetComponent<Animation>()){
							anim.speed = 1.0f;
						}
					}
				}
			}
		}
		
		//Show Portraits and portals
		if(portraitGroup != null){
			portraitGroup.SetActive(true);
			foreach(Transform t in portraitGroup.transform){
				if(t.gameObject.GetComponent<Animation>() != null){
					foreach(AnimationState anim in t.gameObject.GetComponent<Animation>()){
						anim.normalizedTime = 1;
					}
				}
			}
		}
		
		if(gameUI.GetComponent<GameComponent>().gameUICenterGroup != null){
			gameUI.GetComponent<GameComponent>().gameUICenterGroup.SetActive(true);
			foreach(Transform t in gameUI.GetComponent<GameComponent>().gameUICenterGroup.transform){
				if(t.gameObject.GetComponent<Animation>() != null){
					foreach(AnimationState anim in t.gameObject.GetComponent<Animation>()){
						anim.normalizedTime = 1;
					}
				}
			}
		}
	}
	
	//On first level
	public void ShowPowerUpShelfGroupLevel3() {
		powerupShelfGroup.SetActive(true);
	}
	
	public void ShowPowerUpShelfGroup() {
		powerupShelfGroup.SetActive(true);
	}
	
	public void HidePowerUpShelfGroup() {
		powerupShelfGroup.SetActive(false);
	}
	
	public void ShowPortraitGroup() {
		portraitGroup.SetActive(true);
	}
	
	//Shows two portrait items on left and right that was hidden on tutorial
	public void ShowPortalCount() {
		gameUI.GetComponent<GameComponent>().gameUICenterGroup.SetActive(true);
	}
	
	public void ActivatePowerUpKeyboard() {		
		if((isPaused() && !pausingWithoutScreen) || gameOver || gameWon) {
			return;
		}
		
		//Pauseing or Paused
		if(pauseScreen.activeSelf || settingsScreen.activeSelf) {
			return;
		}
		
		//Not a tutorial levell
		if(Tutorial.TutorialOn() && ScoreSystem.CurrentChapter == 1 &&
			(ScoreSystem.CurrentLevel == 4 || ScoreSystem.CurrentLevel == 5) ){
			return;
		}
		
		int tmpKeyboardCount = SaveSystem.GetCountForPowerUp("Keyboard");
		if (Time.time - lastPowerUpKeyboardUsed > powerUpKeyboardCooldown && tmpKeyboardCount > 0 && !shop.activeSelf) {
			//Tutorial use activated
			if(Tutorial.TutorialOn() && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 3 && Tutorial.currentStep == 11){
				Tutorial.AdvanceStep();
				
				if(pausingWithoutScreen){
					SpawnController.ResumeWave();
					pausingWithoutScreen = false;
					gameUI.GetComponent<GameComponent>().gameUIPowerUpKeyboardArrow.SetActive(false);
					Resume();
				}
			}
			//Re up cooldown
			lastPowerUpKeyboardUsed = Time.time;
			
			//Spawn itself
			GameObject tmpClone = Instantiate(powerUpKeyboard) as GameObject;
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_powerup_magickeyboard");
			PlayOneShotClip(audio);
			//Check if camerafollow is doing the trick
			float startX = 250.00f;
			float startY = 184.00f;
			if (Camera.main.transform.gameObject.GetComponent<CameraFollow>() != null) {
				startX = Camera.main.transform.position.x + Camera.main.transform.gameObject.GetComponent<CameraFollow>().screenExtents.width / 2.00f;
			}
			tmpClone.transform.position = new Vector3(startX, startY, -1.00f);
			tmpClone.SetActive(true);
			Destroy(tmpClone, 5.00f);
			SaveSystem.UsePowerUp("Keyboard");
			NPC.RemoveNPC();
			StartCoroutine(ClearRemoveNPC());
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_thepower);
		}
		else {
			OpenPowerUpShop();
		}
	}
	
	//the enemies present go in this frame's LateUpdate; later ones live
	IEnumerator ClearRemoveNPC() {
		yield return new WaitForEndOfFrame();
		NPC.RemoveFromGame = false;
	}
	
	private void OpenPowerUpShop(){ //messageBox needs to be shown
		Pause();
		shop.SetActive(true);
		if(!inMainMenu){
			portraitGroup.SetActive(false);
			gameUI.GetComponent<GameComponent>().gameUICenterGroup.SetActive(false);
		}	
		gameUI.GetComponent<GameComponent>().gameUIPowerUpShelfGroup.SetActive(true);
	}
	
	private void ClosePowerUpShop(){
		shop.SetActive(false);
		if(!inMainMenu){
			Resume();
			portraitGroup.SetActive(true);
			gameUI.GetComponent<GameComponent>().gameUICenterGroup.SetActive(true);
		}else{
			Resume();
			gameUI.GetComponent<GameComponent>().gameUIPowerUpShelfGroup.SetActive(false);
		}
	}
	
	public void ActivatePowerUpGolfCart() {
		if((isPaused() && !pausingWithoutScreen) || gameOver || gameWon) {
			return;
		}
		
		//Pauseing or Paused
		if(pauseScreen.activeSelf || settingsScreen.activeSelf) {
			return;
		}

		//Golf cart allready active
		if(usingGolfCart){
			return;
		}
		
		//Not a tutorial levell
		if(Tutorial.TutorialOn() && ScoreSystem.CurrentChapter == 1 &&
			(ScoreSystem.CurrentLevel == 3 || ScoreSystem.CurrentLevel == 5) ){
			return;
		}
		
		int tmpCartCount = SaveSystem.GetCountForPowerUp("GolfCart");
		if (Time.time - lastPowerUpGolfCartUsed > powerUpGolfCartCooldown && tmpCartCount > 0 && !shop.activeSelf) {
			//Tutorial use activated
			if(Tutorial.TutorialOn() && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 4 
				&& Tutorial.currentStep == 12){
				Tutorial.AdvanceStep();
				if(pausingWithoutScreen){
					pausingWithoutScreen = false;
					Resume();
					SpawnController.ResumeWave();
					game.gameUI.GetComponent<GameComponent>().gameUIPowerUpGolfCartArrow.SetActive(false);
				}
			}
			
			//Re up cooldown
			lastPowerUpGolfCartUsed = Time.time;
			activatedPowerUpGolfCart = true;
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_powerup_golfcart");
			PlayOneShotClip(audio);
			
			//Kick it off
			usingGolfCart = true;
			SaveSystem.UsePowerUp("GolfCart");
			greenPortalPrefab.GetComponent<Portal>().ActivateGolfCart();
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_extremecartin);
		}
		else {
            OpenPowerUpShop();
		}
	}
	
	public void ActivatePowerUpDoubleJump() {
		if((isPaused() && !pausingWithoutScreen) || gameOver || gameWon) {
			return;
		}
		
		//Pauseing or Paused
		if(pauseScreen.activeSelf || settingsScreen.activeSelf) {
			return;
		}
		
		//Not a tutorial levell
		if(Tutorial.TutorialOn() && ScoreSystem.CurrentChapter == 1 &&
			(ScoreSystem.CurrentLevel == 3 || ScoreSystem.CurrentLevel == 4) ){
			return;
		}
		
		int tmpDoubleJumpCount = SaveSystem.GetCountForPowerUp("DoubleJump");
		if (!Player.doubleJumpActivated && tmpDoubleJumpCount > 0 && !shop.activeSelf) {
			//Tutorial use activated
			if(Tutorial.TutorialOn() && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 5 && Tutorial.currentStep == 13){
				Tutorial.AdvanceStep();
				if(pausingWithoutScreen){
					pausingWithoutScreen = false;
					Resume();
					SpawnController.ResumeWave();
					game.gameUI.GetComponent<GameComponent>().gameUIPowerUpDoubleJumpArrow.SetActive(false);
				}
			}
			Player.doubleJumpActivated = true;
			SaveSystem.UsePowerUp("DoubleJump");
			SaveSystem.UnlockAchievementId(SaveSystem.RSGT_sweetkicks);
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_powerup_extrajump_initialactivation");
			SoundManager.PlaySFX(audio, sfxVolume);
			powerUpDoubleJumpActivate.SetActive(true);
			powerUpDoubleJumpActivate.GetComponent<Animation>().Rewind();
			powerUpDoubleJumpActivate.GetComponent<Animation>().Play("PowerUp_DoubleJump_Activate");
		}
		else {
            OpenPowerUpShop();
		}
	}
	
	public void ActivateMessageBox(string title, string message, int cost, MessageBoxType type) {
		shopMessageBox.SetActive(true);
		shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
		shopMessageBox.GetComponent<MessageBox>().powerUpPlaceHolder.SetActive(false);
		shopMessageBox.GetComponent<MessageBox>().RemoveTempPlayerModelPlaceHolder();
		shopMessageBox.GetComponent<MessageBox>().title.GetComponent<tk2dTextMesh>().text = title;
		shopMessageBox.GetComponent<MessageBox>().title.GetComponent<tk2dTextMesh>().Commit();
		shopMessageBox.GetComponent<MessageBox>().text.GetComponent<tk2dTextMesh>().text = message;
		shopMessageBox.GetComponent<MessageBox>().text.GetComponent<tk2dTextMesh>().Commit();
		shopMessageBox.GetComponent<MessageBox>().cost.GetComponent<tk2dTextMesh>().text = cost.ToString();
		shopMessageBox.GetComponent<MessageBox>().cost.GetComponent<tk2dTextMesh>().Commit();
		shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllCostumes.SetActive(false);

		if (type == MessageBoxType.MessageBoxCancelGetMoreCoins) {
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmCenter.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonCancel.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonGetMoreCoins.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmRight.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().cost.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().coinSprite.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllChars.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllCostumes.SetActive(false);
		}

		if (type == MessageBoxType.MessageBoxCancelConfirm) {
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmCenter.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonCancel.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonGetMoreCoins.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmRight.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().cost.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().coinSprite.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllChars.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllCostumes.SetActive(false);
		}

		if (type == MessageBoxType.MessageBoxConfirm) {
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmCenter.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonCancel.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonGetMoreCoins.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmRight.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().cost.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().coinSprite.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllChars.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllCostumes.SetActive(false);
		}

		if (type == MessageBoxType.MessageBoxConfirmUnlockAllChars) {
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmCenter.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonCancel.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonGetMoreCoins.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmRight.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllChars.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllCostumes.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().cost.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().coinSprite.SetActive(true);
		}

		if (type == MessageBoxType.MessageBoxConfirmUnlockAllCostumes) {
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmCenter.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonCancel.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().ButtonGetMoreCoins.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonConfirmRight.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllChars.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().ButtonUnlockAllCostumes.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().cost.SetActive(true);
			shopMessageBox.GetComponent<MessageBox>().coinSprite.SetActive(true);
		}

		//Always Turn off the cost if 0
		if(cost == 0){
			shopMessageBox.GetComponent<MessageBox>().cost.SetActive(false);
			shopMessageBox.GetComponent<MessageBox>().coinSprite.SetActive(false);
		}
		
		if(shopMessageBox.GetComponent<GameControllerSelection>() != null){
			shopMessageBox.GetComponent<GameControllerSelection>().FilterSelections();
		}
	}
	
	public void CloseMessageBox() {
		shopMessageBox.SetActive(false);
	}
	
	public void ShowNoInternetConnectionMessage() {
		ActivateMessageBox(Language.Get("No_Internet_Connection_Header"), Language.Get("InternetConnection_Required"), 0, MessageBoxType.MessageBoxConfirm);
	}
	
	public void ShowNoInternetConnectionMessageRestore() {
		ActivateMessageBox(Language.Get("No_Internet_Connection_Header"), Language.Get("InternetConnection_Required"), 0, MessageBoxType.MessageBoxConfirm);
	}
	
	public void OpenIAPWarning() {
		ActivateMessageBox("in-app purchases", "this app includes the option for adults to unlock or buy additional in-game items with real money to enhance game play. you may disable in-app purchases by adjusting your device settings.", 0, MessageBoxType.MessageBoxConfirm);
	}
	
	public void ActivateShop() {
		if (shopUpgrades == null) {
			Debug.Log("add the upgrade shop prefab to the scene");
			return;
		}
		if (gameOverScreen.activeSelf) {
			gameOverScreen.SetActive(false);
		}
		shopUpgrades.SetActive(true);
	}
	
	public void ActivateShopPlayerUpgrade() {
		if (shopPlayerUpgrades == null) {
			Debug.Log("add the upgrade shop prefab to the scene");
			return;
		}
		shopPlayerScroller.SetActive(false);
		shopPlayerUpgrades.SetActive(true);
	}
	
	public void ActivateInGameShop(GameObject npc) {
		if(shopInGame == null){
			Debug.Log("add the hotdog guy gui gameobject");
			return;
		}
		
		if(shopInGame.activeSelf){
			return;
		}
		
		if(gameOver || gameWon){
			return;
		}
		
		//tutorial 
		if(Tutorial.TutorialOn() && ScoreSystem.CurrentChapter == 1 && ScoreSystem.CurrentLevel == 6 && Tutorial.currentStep == 14){
			Tutorial.AdvanceStep();
			shopInGame.GetComponent<GUIScreen>().TutorialShop();
			SpawnController.ResumeWave();
		}
		
		Pause();
		HideGameGUI();
		shopInGame.SetActive(true);
		
		//Enable "Collision" with these taps
		shopInGame.GetComponent<GUIScreen>().hotDogGuyShopItem1.GetComponent<BoxCollider>().enabled = true;
		shopInGame.GetComponent<GUIScreen>().hotDogGuyShopItem2.GetComponent<BoxCollider>().enabled = true;
		shopInGame.GetComponent<GUIScreen>().hotDogGuyShopItem3.GetComponent<BoxCollider>().enabled = true;
		
		shopInGame.GetComponent<GUIScreen>().PlayIntro();	
		shopNpc = npc;
		AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_hotdogguy_storepopup");
		PlayOneShotClip(audio);
	}
	
	public void DisplayIAPScreen() {
		iapScreen.SetActive(true);
	}
	
	public void ActivateIAP() {
		ActivateMessageBox(Language.Get("CostumeBonusSlot_InAppPurchases"), Language.Get("CostumeBonusSlot_CostRealMoney"), 0, MessageBoxType.MessageBoxConfirm);
		shopMessageBox.GetComponent<MessageBox>().itemPlaceHolder.SetActive(false);
		showIAPDirty = true;
	}
	
	public void ActivatePowerUpSpeed() {
		lastPowerUpSpeed = Time.time;
		playerAttributeSpeedIncrease = true;
		prefabPowerUpSpeed.SetActive(true);
		foreach(Transform t in prefabPowerUpSpeed.transform){
			if(t.gameObject.name== "PowerUp_Speed"){
				t.gameObject.GetComponent<Animation>().Rewind();
				t.gameObject.GetComponent<Animation>().Play();
			}
		}
	}
	
	public void ActivatePowerUpStrength() {
		lastPowerUpStrength = Time.time;
		playerAttributeStrengthIncrease = true;
		prefabPowerUpStrength.SetActive(true);
		foreach(Transform t in prefabPowerUpStrength.transform){
			if(t.gameObject.name== "PowerUp_Strength"){
				t.gameObject.GetComponent<Animation>().Rewind();
				t.gameObject.GetComponent<Animation>().Play();
			}
		}
	}
	
	public void ActivatePowerUpShield() {
		lastPowerUpShield = Time.time;
		playerAttributeShieldIncrease = true;
		prefabPowerUpPickle.SetActive(true);
		foreach(Transform t in prefabPowerUpPickle.transform){
			if(t.gameObject.name== "PowerUp_Pickle"){
				t.gameObject.GetComponent<Animation>().Rewind();
				t.gameObject.GetComponent<Animation>().clip = t.gameObject.GetComponent<Animation>().GetClip("PowerUp_Pickle_Activation");
				t.gameObject.GetComponent<Animation>().Play();
			}
		}
	}
	
	//Buffer for faster player during purchase
	public void FinisedHotDogGuyOutroPurchased(){
		if(playerAttributeSpeedIncrease && !prefabPowerUpSpeed.activeSelf){
			ActivatePowerUpSpeed();
		}
		
		if(playerAttributeStrengthIncrease && !prefabPowerUpStrength.activeSelf){
			ActivatePowerUpStrength();
		}
		
		if(playerAttributeShieldIncrease && !prefabPowerUpPickle.activeSelf){
			ActivatePowerUpShield();
		}
	}
	
	private string[][] PopsBoxRewards() {
		//Probabilities Have To Add To 100
		//Prizes
		string[] lolliPop =	{"lolliPop", 	"23"};
		string[] small =	{"smallCoin", 	"22"};
		string[] med = 	{"medCoin", 	"18"};
		string[] large =	{"largeCoin", 	"8"};
		string[] huge =		{"hugeCoin", 	"3"};
		string[] powerup1x =	{"1xPowerup", 	"13"};
		string[] powerup3x =	{"3xPowerup", 	"10"};
		string[] costume =		{"costume", 	"3"};

		string[][] popsBoxLayersArray = {lolliPop, small, med, large, huge, powerup1x, powerup3x, costume};
		return popsBoxLayersArray;
	}
	
	public void RandomizePopsBoxRewardWithObject(GameObject prizeGameObject) {
		string[][] popsBoxLayersArray = PopsBoxRewards();
		int[] arry = new int[popsBoxLayersArray.Length];
		int c = 0;
		int total = 0;
		foreach(string[] s in popsBoxLayersArray) {
			int chance = Int32.Parse(s[1]);
			total += chance;
			arry[c] = chance;
			c++;
		}
		if (total != 100) {
			Debug.Log("PopsBoxRewards Chance Total Does Not Add To 100");
		}
		int r = BiasedRandom(arry);
		string[] choice = popsBoxLayersArray[r];

		//randomize prize
		if (choice[0] == "lolliPop") {
			popsBoxScreen.GetComponent<PopsBoxScreen>().lollipop.SetActive(true);
			popsBoxScreen.GetComponent<PopsBoxScreen>().lollipopText.SetActive(true);
			SaveSystem.AddToTotalLollipopsCollected(1);
		}
		if (choice[0] == "smallCoin") {
			popsBoxScreen.GetComponent<PopsBoxScreen>().smallCoin.SetActive(true);
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.SetActive(true);
			string coinText = Language.Get("SurpriseBox_Coins");
			coinText = coinText.Replace("#", SaveSystem.smallCoinReward.ToString());
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().text = coinText;
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().Commit();
			SaveSystem.AddToTotalLooseChange(SaveSystem.smallCoinReward);
		}
		if (choice[0] == "medCoin") {
			popsBoxScreen.GetComponent<PopsBoxScreen>().medCoin.SetActive(true);
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.SetActive(true);
			string coinText = Language.Get("SurpriseBox_Coins");
			coinText = coinText.Replace("#", SaveSystem.mediumCoinReward.ToString());
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().text = coinText;
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().Commit();
			SaveSystem.AddToTotalLooseChange(SaveSystem.mediumCoinReward);
		}
		if (choice[0] == "largeCoin") {
			popsBoxScreen.GetComponent<PopsBoxScreen>().largeCoin.SetActive(true);
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.SetActive(true);
			string coinText = Language.Get("SurpriseBox_Coins");
			coinText = coinText.Replace("#", SaveSystem.largeCoinReward.ToString());
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().text = coinText;
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().Commit();
			SaveSystem.AddToTotalLooseChange(SaveSystem.largeCoinReward);
		}
		if (choice[0] == "hugeCoin") {
			popsBoxScreen.GetComponent<PopsBoxScreen>().hugeCoin.SetActive(true);
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.SetActive(true);
			string coinText = Language.Get("SurpriseBox_Coins");
			coinText = coinText.Replace("#", SaveSystem.hugeCoinReward.ToString());
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().text = coinText;
			popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().Commit();
			SaveSystem.AddToTotalLooseChange(SaveSystem.hugeCoinReward);
		}
		if (choice[0] == "1xPowerup") {
			int randomPowerupIndex = UnityEngine.Random.Range(0, 3); //3rd not inclusinve
			if (randomPowerupIndex == 0) {
				popsBoxScreen.GetComponent<PopsBoxScreen>().golfCart.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().golfCart1x.SetActive(true);
				SaveSystem.AddToPowerup(1, "GolfCart");
			}
			if (randomPowerupIndex == 1) {
				popsBoxScreen.GetComponent<PopsBoxScreen>().doubleJump.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().doubleJump1x.SetActive(true);
				SaveSystem.AddToPowerup(1, "DoubleJump");
			}
			if (randomPowerupIndex == 2) {
				popsBoxScreen.GetComponent<PopsBoxScreen>().keyboard.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().keyboard1x.SetActive(true);
				SaveSystem.AddToPowerup(1, "Keyboard");
			}
		}
		if (choice[0] == "3xPowerup") {
			int randomPowerupIndex = UnityEngine.Random.Range(0, 3); //3rd not inclusinve
			if (randomPowerupIndex == 0) {
				popsBoxScreen.GetComponent<PopsBoxScreen>().golfCart.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().golfCart3x.SetActive(true);
				SaveSystem.AddToPowerup(3, "GolfCart");
			}
			if (randomPowerupIndex == 1) {
				popsBoxScreen.GetComponent<PopsBoxScreen>().doubleJump.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().doubleJump3x.SetActive(true);
				SaveSystem.AddToPowerup(3, "DoubleJump");
			}
			if (randomPowerupIndex == 2) {
				popsBoxScreen.GetComponent<PopsBoxScreen>().keyboard.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().keyboard3x.SetActive(true);
				SaveSystem.AddToPowerup(3, "Keyboard");
			}
		}
		if (choice[0] == "costume") {
			string prizeName = SaveSystem.GetMysteryCharacterCostumeToPurchase();
			//they already have all the costumes that they could get so just give em coins
			if (prizeName == "None") {
				popsBoxScreen.GetComponent<PopsBoxScreen>().hugeCoin.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.SetActive(true);
				string coinText = Language.Get("SurpriseBox_Coins");
				coinText = coinText.Replace("#", SaveSystem.hugeCoinReward.ToString());
				popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().text = coinText;
				popsBoxScreen.GetComponent<PopsBoxScreen>().coinRewardText.GetComponent<tk2dTextMesh>().Commit();
				SaveSystem.AddToTotalLooseChange(SaveSystem.hugeCoinReward);
			}
			else {
				popsBoxScreen.GetComponent<PopsBoxScreen>().costumeText.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().costume.SetActive(true);
				popsBoxScreen.GetComponent<PopsBoxScreen>().costumeHead.GetComponent<tk2dSprite>().SetSprite(string.Format("reward_costume_head_{0}",prizeName.ToLower()));
				SaveSystem.UnlockCharacterCostume(prizeName, 3);
			}
		}
		popsBoxScreen.GetComponent<PopsBoxScreen>().WillDisplay();
		popsBoxScreen.GetComponent<Animation>().Play("PopsBox_reward");
	}
	
	public void ActivateButton(ShopButton.Type type) {
		if (shopNpc) {
			shopNpc.GetComponent<NPC>().ActivateExplosionPrefab();
		}
		if (shopPlayerUpgrades.activeSelf) {
			shopPlayerScroller.SetActive(true);
		}
		shopPlayerUpgrades.SetActive(false);
		if (type == ShopButton.Type.CloseShopInGame) {
			ShowGameGUI();
		}
		if (type == ShopButton.Type.PowerUpKeyboard) {
			ActivatePowerUpKeyboard();
		}	
		if (type == ShopButton.Type.PowerUpGolfCart) {
			ActivatePowerUpGolfCart();
		}
		if (type == ShopButton.Type.PowerUpDoubleJump) {
			ActivatePowerUpDoubleJump();
		}
		if (type == ShopButton.Type.SpeedIncrease) {
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_hotdogguy_purchase_powerup");
			game.PlayOneShotClip(audio);
			lastPowerUpSpeed = Time.time;
			playerAttributeSpeedIncrease = true;
			shopInGame.GetComponent<GUIScreen>().PlayOutroPurchased();
			ShowGameGUI();
			coinsLabel.text = string.Empty + SaveSystem.TotalLooseChange();
			coinsLabel.Commit();
		}
		if (type == ShopButton.Type.StrengthIncrease) {
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_hotdogguy_purchase_powerup");
			game.PlayOneShotClip(audio);
			lastPowerUpStrength = Time.time;
			playerAttributeStrengthIncrease = true;
			shopInGame.GetComponent<GUIScreen>().PlayOutroPurchased();
			ShowGameGUI();
			coinsLabel.text = string.Empty + SaveSystem.TotalLooseChange();
			coinsLabel.Commit();
		}
		if (type == ShopButton.Type.PickleShieldIncrease) {
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_hotdogguy_purchase_powerup");
			game.PlayOneShotClip(audio);
			lastPowerUpShield = Time.time;
			playerAttributeShieldIncrease = true;
			shopInGame.GetComponent<GUIScreen>().PlayOutroPurchased();
			ShowGameGUI();
			coinsLabel.text = string.Empty + SaveSystem.TotalLooseChange();
			coinsLabel.Commit();
		}
		if (type == ShopButton.Type.PopsBox) {
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_hotdogguy_purchase_popsbox");
			game.PlayOneShotClip(audio);
			shopInGame.GetComponent<GUIScreen>().PlayOutroPurchased();
			SaveSystem.AddToTotalPopsBox(1);
			updatePopsBoxTotal();
			ShowGameGUI();
			coinsLabel.text = string.Empty + SaveSystem.TotalLooseChange();
			coinsLabel.Commit();
		}
		if (type == ShopButton.Type.CostumePurchase && shopInGame) {
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_hotdogguy_purchase_costume");
			game.PlayOneShotClip(audio);
			shopInGame.GetComponent<GUIScreen>().PlayOutroPurchased();
			ShowGameGUI();
			coinsLabel.text = string.Empty + SaveSystem.TotalLooseChange();
			coinsLabel.Commit();
		}
		if (type == ShopButton.Type.NextPopsBox) {
			popsBoxScreen.GetComponent<PopsBoxScreen>().ResetBox();
			AudioClip audio = (AudioClip)Resources.Load("Audio/sfx_popsbox_playagain1");
			game.PlayOneShotClip(audio);
		}
		if (type == ShopButton.Type.PopsBoxOpen) {
			SaveSystem.SubtractFromPopsBox(1);
			popsBoxScreen.GetComponent<PopsBoxScreen>().OpenPopsBox();
			string[] popsRandomChoices = {"sfx_popsbox_outro1", "sfx_popsbox_outro1"};
			string popsOutroName = popsRandomChoices[UnityEngine.Random.Range(0, popsRandomChoices.Length)];
			AudioClip audio = (AudioClip)Resources.Load("Audio/" + popsOutroName);
			game.PlayOneShotClip(audio);
		}
		//Main Menu
		if (type == ShopButton.Type.MainMenu) {
			QuitToMainMenu();
		}
		if (type == ShopButton.Type.Retry) {
			RetryLevel();
		}
		if (type == ShopButton.Type.Next) {
			string sceneToNavigateTo = ScoreSystem.UpdateLevelAndReturnSceneName();
			//Disable buttons to not allow call twice from tapping multiple times
			shopPlayerScroller.SetActive(false);
			loadingScreen.SetActive(true);
			Application.LoadLevelAsync(sceneToNavigateTo);
		}
		if (type == ShopButton.Type.Skip && !skipLevelIsDirty) {
			skipLevelIsDirty = true;
			if (SaveSystem.TotalLooseChange() < SaveSystem.GetCostForLevelSkip()) {
				skipLevelIsDirty = false;
				ActivateMessageBox(Language.Get("CostumeBonusSlot_NotEnoughCoins"), Language.Get("To_IAP_Screen_NotEnoughCoins"), SaveSystem.GetCostForLevelSkip(), MessageBoxType.MessageBoxCancelGetMoreCoins);
			} else {
				ActivateMessageBox(Language.Get("SkipLevel"), Language.Get("SkipLevel_Description"), SaveSystem.GetCostForLevelSkip(), MessageBoxType.MessageBoxCancelConfirm);
			}
		}
		if(type == ShopButton.Type.CloseIAP){
			iapScreen.GetComponent<GUIScreen>().animator.GetComponent<Animation>().Play("IAP_Outro");
			iapScreen.GetComponent<GUIScreen>().animator.GetComponent<Animation>().Rewind("IAP_Outro");
		}
		if(type == ShopButton.Type.OpenPowerUpShop){
			OpenPowerUpShop();
		}
		if(type == ShopButton.Type.ClosePowerUpShop){
			ClosePowerUpShop();
		}
		if(type == ShopButton.Type.OpenSettings){
			pauseScreen.SetActive(false);
			settingsScreen.SetActive(true);
		}
		if(type == ShopButton.Type.CloseSettings){
			settingsScreen.SetActive(false);
			if(pauseScreen != null && !pauseScreen.activeSelf){
				pauseScreen.SetActive(true);
			}
		}
		//End Results Screen
		if (type == ShopButton.Type.NextScreen) {
			//Next screen goes to popsbox if there are any or results and then gameover
			if(resultsScreen.activeSelf){
				if(resultsScreenStarted){
					resultsScreenStarted = false;
					resultsScreen.GetComponent<GUIScreen>().skipResultsScreenCountUp();
				}
				else{
					resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Play("results_outro");
					resultsScreen.GetComponent<GUIScreen>().resultsScreenStarReward1.SetActive(false);
					resultsScreen.GetComponent<GUIScreen>().resultsScreenStarReward2.SetActive(false);
					resultsScreen.GetComponent<GUIScreen>().resultsScreenStarReward3.SetActive(false);
				}
			}
			
			//Next from checking pops box
			if(popsBoxScreen.activeSelf){
				if(gameOver){
					if(SpawnController.endless){
						resultsScreen.SetActive(true);
						resultsScreenStarted = true;
					}
					else{
						gameOverScreen.SetActive(true);
					}
				}
				else{
					resultsScreen.SetActive(true);
					resultsScreenStarted = true;
				}
				
				popsBoxScreen.SetActive(false);
				
				//Cleanup for Pops Box To Results
				shopUpgrades.SetActive(false);
				SoundManager.PlayConnection("results");
			}
		}
		
		if (type == ShopButton.Type.Cancel) {
			CloseMessageBox();
			if(resetDataDirty){
				resetDataDirty = false;
			}
			
			if(retryCurrentGameIsDirty){
				retryCurrentGameIsDirty = false;
			}
			
			if(quitCurrentGameIsDirty){
				quitCurrentGameIsDirty = false;
			}
			
			if(skipLevelIsDirty){
				skipLevelIsDirty = false;
			}
		}
		if (type == ShopButton.Type.Confirm) {
			if(shopMessageBox.activeSelf){
				CloseMessageBox();	
			}	
			
			if(PlayerPrefs.GetInt("Game_Showed_IAP_Warning_Dirty")== 1){ //play iap
				PlayerPrefs.SetInt("Game_Showed_IAP_Warning_Dirty", 0);
			}
			if(resetDataDirty){
				resetDataDirty = false;
				SaveSystem.ResetData();
			}
			
			if(showIAPDirty){
				showIAPDirty = false;
				DisplayIAPScreen();
			}
			
			if(retryCurrentGameIsDirty){
				retryCurrentGameIsDirty = false;
				RetryLevel();
			}
			
			if(quitCurrentGameIsDirty){
				quitCurrentGameIsDirty = false;
				QuitToMainMenu();
			}
			
			if(skipLevelIsDirty){
				skipLevelIsDirty = false;
				SkipLevel();
			}
		}
	}
	
	private void SkipLevel() {
		if (SaveSystem.TotalLooseChange() >= SaveSystem.GetCostForLevelSkip()) {
			SaveSystem.SubtractFromLooseChange(SaveSystem.GetCostForLevelSkip());
			ScoreSystem.UnlockNextLevelFor(ScoreSystem.CurrentChapter, ScoreSystem.CurrentLevel);
			string sceneToNavigateTo = ScoreSystem.UpdateLevelAndReturnSceneName();
			loadingScreen.SetActive(true);
			Application.LoadLevelAsync(sceneToNavigateTo);
		}
	}
	
	private void RetryLevel() {
		gameIsFromRetry = true;
		loadingScreen.SetActive(true);
		Application.LoadLevelAsync(Application.loadedLevelName);
	}
	
	private void QuitToMainMenu() {
		//Disable button
		shopPlayerScroller.SetActive(false);
		loadingScreen.SetActive(true);
		PlayerPrefs.SetInt("Game_MainMenu_From_Game_Dirty", 1);
		Application.LoadLevelAsync("menu");
	}
	
	public void TriggerResultsScreenFinishFlagIcon() {
		resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Play("results_finish_icontrigger");
		resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Rewind();
	}
	
	public void TriggerResultsScreenPortalIcon() {
		resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Play("results_portals_icontrigger");
		resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Rewind();
	}
	
	public void TriggerResultsScreenGhostIcon() {
		resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Play("results_ghost_icontrigger");
		resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Rewind();
	}
	
	public void FinishedResultsScreenGhostCountUp() {
		resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Play("results_largePortal_countupintro");
		resultsScreen.GetComponent<GUIScreen>().startResultsPortalCountUp = true;
		resultsScreen.GetComponent<GUIScreen>().resultsScreenGhostCountUpText.transform.localScale = new Vector3(1.00f, 1.00f, 1.00f);
	}
	
	public void FinishedResultsScreenFinishIconTrigger() {
		if (resultsScreen.GetComponent<GUIScreen>().awardStar1) {
			resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Play("results_largeGhost_countupintro");
			resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Rewind();
			resultsScreen.GetComponent<GUIScreen>().startResultsGhostCountUp = true;
		}
	}
	
	public void FinishedResultsScreenGhostIconTrigger() {
		resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Play("results_largePortal_countupintro");
		resultsScreen.GetComponent<GUIScreen>().startResultsPortalCountUp = true;
		resultsScreen.GetComponent<GUIScreen>().resultsScreenGhostCountUpText.transform.localScale = new Vector3(1.00f, 1.00f, 1.00f);
	}
	
	public void FinishedResultsScreenPortalIconTrigger() {}
	
	public void FinishedResultsScreenPortalCountUp() {
		resultsScreen.GetComponent<GUIScreen>().resultsScreenPortalCountUpText.transform.localScale = new Vector3(1.00f, 1.00f, 1.00f);
	}
	
	public void FinishedResultsScreenPortalCountUpEndless() {
	}
	
	public void FinishedResultsScreenIntro() {
		if (!SpawnController.endless) {
			resultsScreen.GetComponent<GUIScreen>().startResults = true;
			TriggerResultsScreenFinishFlagIcon();
		}
		else {
			resultsScreen.GetComponent<GUIScreen>().startResults = true;
			resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Play("results_largePortal_countupintro");
			resultsScreen.GetComponent<GUIScreen>().animationObject.GetComponent<Animation>().Rewind();
			resultsScreen.GetComponent<GUIScreen>().startResultsPortalCountUpEndless = true;
		}
	}
	
	public void FinishedResultsScreenOutro() {
		resultsScreen.SetActive(false);
		shopUpgrades.SetActive(true);
	}
	
	public void FinishedIAPScreenOutro() {
		iapScreen.SetActive(false);
	}
	
	public void addPickupCoin() {
		coinsCollected++;
		int coinsToAdd = 1;
		if (coinDoublerOn) {
			coinsCollected++;
			coinsToAdd = 2;
		}
		SaveSystem.AddToTotalLooseChange(coinsToAdd);
		coinsLabel.text = string.Empty + SaveSystem.TotalLooseChange();
		coinsLabel.Commit();
	}
	
	public void updatePopsBoxTotal() {
		if (popsBoxLabel == null) {
			return;
		}
		int tmpPopsBox = SaveSystem.TotalPopsBox();
		if (tmpPopsBox > 0) {
			popsBoxLabel.transform.parent.gameObject.SetActive(true);
			popsBoxLabel.text = string.Empty + tmpPopsBox.ToString();
			popsBoxLabel.Commit();
		}
		else {
			popsBoxLabel.transform.parent.gameObject.SetActive(false);
		}
	}
	
	public void updateHitPoints() {
	}
	
	public void updatePortraitTo(string name) {
		if (portraitSprite != null) {
			portraitSprite.SetSprite("gui_portrait_" + name);
		}
	}
	
	public void PlayAlmostThere() {
		if (almostThereScreen != null) {
			almostThereScreen.SetActive(true);
		}
	}
	
	public static void Reset() {
		HitPoints = 1;
	}
	
	//IAP
	public void ProvideContent(string productIdentifier) {
		Debug.Log("providecontent " + productIdentifier);
		
	}
	
	public void FailedTransaction(string localizedDescription) {
		Debug.Log("failed transaction " + localizedDescription);
	}
	
	public static int Sum(params int[] values) {
		if (values.Length == 0) return 0;
		int total = 0;
		foreach (int i in values) {
			total += i;
		}
		return total;
	}
	public static int RandomRange(int min, int max) {
		if (min == max) return min;
		return UnityEngine.Random.Range(min, max + 1);
	}
	public static int BiasedRandom(params int[] chances) {
		int total = Sum(chances);
		int choice = RandomRange(0, total - 1);
		for (int i = 0; i < chances.Length - 1; i++) {
			if (choice < chances[i]) {
				return i;
			}
			choice -= chances[i];
		}
		return chances.Length - 1;
	}
}
