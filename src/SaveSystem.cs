/*
 * Keeps the game's saved progress and settings in PlayerPrefs and CryptoPlayerPrefs under string
 * keys, and holds the fixed tables for store products, achievements, prices and coin rewards. One
 * component, reached through the static manager, sets first-run defaults in Start, listens to
 * IAP.OnProvideContent while enabled to credit deliveries, and starts the AGSClient service;
 * everything else is static, so any code can read or write progress through it without holding a
 * reference. Unlocking an achievement writes its flag and queues it for a banner through
 * OnUnlockAchievement. The Game_Send_Achievements_With_Banner pref decides whether SocialSystem
 * hears of it at unlock time or when the banner is dismissed. Counters for coins, power-ups and
 * characters raise events with the new value, and ResetData wipes progress while setting the
 * Game_Dirty flag that lets RestorePurchases re-credit bought items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SaveSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to whichever component awoke, so a later instance replaces an earlier one; the
    /// instance members RestorePurchases, SetupAmazonServices and AmazonHandlerReady are reached
    /// through it.
    /// </summary>
    public static SaveSystem manager;

    /// <summary>
    /// Filled in Start from Language.CurrentLanguage, falling back to English when the stored
    /// language reports NOTDEFINED.
    /// </summary>
    public static  LanguageCode currentLanguage;

    /// <summary>
    /// Coins credited per purchase of each of the four coin packs. OnProvideContent adds one pack's
    /// worth per delivery and RestorePurchases multiplies these by the stored purchase count, so
    /// changing a value here also changes what a restore re-credits.
    /// </summary>
    int coinpack1 = 2500;
    int coinpack2 = 7000;
    int coinpack3 = 15000;
    int coinpack4 = 99000;
    
    

    [HideInInspector]
    public bool AmazonServiceHandlerReady=true;
    /// <summary>
    /// Raised with an achievement id when the head of AchievementQueue should be shown; fired from
    /// UnlockAchievementId, RemoveFromAchievementQueue and CheckAchievementQueue.
    /// </summary>
    public static event Action<string> OnUnlockAchievement;
    /// <summary>
    /// Raised with the character name by UnlockCharacter, and only when that character's own flag
    /// changes from not 1 to 1.
    /// </summary>
    public static event Action<string> OnCharacterUnlockedEvent;
    /// <summary>
    /// Raised with the coin total read back after each add or subtract, so listeners get the new
    /// balance, not the amount that changed.
    /// </summary>
    public static event Action<int> OnLooseChangeEvent;
    /// <summary>
    /// Raised with the new count of the one power-up that changed; the power-up name is not passed,
    /// so listeners receive only the number.
    /// </summary>
    public static event Action<int> OnPowerUpEvent;
    /// <summary>
    /// Raised by ResetData with the value 1 after every progress key has been rewritten, so
    /// listeners read reset values.
    /// </summary>
    public static event Action<int> OnResetData;


    
    
    /// <summary>
    /// Selects the store path: when true, AmazonHandlerReady waits on the service flag and
    /// RestorePurchases skips IAP.RestorePurchases.
    /// </summary>
    public static bool AndroidAmazon = false;
    
    public static bool AndroidGoogle = true;
    
    public static string publicKey_Base64 = "YOUR_STORE_PUBLIC_KEY_BASE64";
    
    /// <summary>
    /// Store product identifiers. CheckPurchasedProduct and OnProvideContent compare against these
    /// values, while GetProductIAPIdentifierFromID and CheckProductConsumable take the field names
    /// as strings instead.
    /// </summary>
    public static string ProdID_Coin_Doubler = "com.examplepublisher.ghosttoasters.iapcoindoubler";
    public static string ProdID_Coin_Pack_1 = "com.examplepublisher.ghosttoasters.iapcoinpack1";
    public static string ProdID_Coin_Pack_2 = "com.examplepublisher.ghosttoasters.iapcoinpack2";
    public static string ProdID_Coin_Pack_3 = "com.examplepublisher.ghosttoasters.iapcoinpack3";
    public static string ProdID_Coin_Pack_4 = "com.examplepublisher.ghosttoasters.iapcoinpack4";
    public static string ProdID_Unlock_All_Characters = "com.examplepublisher.ghosttoasters.iapcharacters";
    public static string ProdID_Unlock_All_Costumes = "com.examplepublisher.ghosttoasters.iapcostumes";
    public static string ProdID_Unlock_All_Stages = "com.examplepublisher.ghosttoasters.iapstages";
    /// <summary>
    /// Maps a field name such as "ProdID_Coin_Pack_2" to that field's current value, so callers can
    /// hold the name rather than the store id. Any other string, null included, matches no branch
    /// and returns null.
    /// </summary>
    public static string GetProductIAPIdentifierFromID (string name)
    {
        if (name == "ProdID_Coin_Doubler") {


            return ProdID_Coin_Doubler;
        }
        if (name == "ProdID_Coin_Pack_1") {


            return ProdID_Coin_Pack_1;
        }     
        if (name == "ProdID_Coin_Pack_2") {


            return ProdID_Coin_Pack_2;
        }
        if (name == "ProdID_Coin_Pack_3") {


            return ProdID_Coin_Pack_3;
        }
        if (name == "ProdID_Coin_Pack_4") {


            return ProdID_Coin_Pack_4;
        }
        if (name == "ProdID_Unlock_All_Characters") {


            return ProdID_Unlock_All_Characters;
        }
        if (name == "ProdID_Unlock_All_Costumes") {


            return ProdID_Unlock_All_Costumes;
        }
        if (name == "ProdID_Unlock_All_Stages") {

            return ProdID_Unlock_All_Stages;
        }
        return null;
    }
    /// <summary>
    /// Keyed by the same field names as GetProductIAPIdentifierFromID, not by store ids. The four
    /// coin packs are consumable, the doubler and the three unlock-all products are not, and any
    /// unrecognised string falls through to true.
    /// </summary>
    public static bool CheckProductConsumable (string productId)
    {
        if (productId == "ProdID_Coin_Doubler") {


            return false;
        }
        if (productId == "ProdID_Coin_Pack_1") {


            return true;
        }
        if (productId == "ProdID_Coin_Pack_2") {


            return true;
        }
        if (productId == "ProdID_Coin_Pack_3") {


            return true;
        }
        if (productId == "ProdID_Coin_Pack_4") {


            return true;
        }
        if (productId == "ProdID_Unlock_All_Characters") {


            return false;
        }
        if (productId == "ProdID_Unlock_All_Costumes") {


            return false;
        }
        if (productId == "ProdID_Unlock_All_Stages") {

            return false;
        }
        return true;
    }
    /// <summary>
    /// Leaderboard identifiers, each string equal to its own field name.
    /// </summary>
    public static string RSGT_leaderboard_overallportalscore = "RSGT_leaderboard_overallportalscore";
    public static string RSGT_leaderboard_totalghoststoasted = "RSGT_leaderboard_totalghoststoasted";
    public static string RSGT_leaderboard_totalportalscollected = "RSGT_leaderboard_totalportalscollected";
    
    public static string RSGT_leaderboard_chapter1endlessscore = "RSGT_leaderboard_chapter1endlessscore";
    public static string RSGT_leaderboard_chapter2endlessscore = "RSGT_leaderboard_chapter2endlessscore";
    public static string RSGT_leaderboard_chapter3endlessscore = "RSGT_leaderboard_chapter3endlessscore";
    public static string RSGT_leaderboard_chapter4endlessscore = "RSGT_leaderboard_chapter4endlessscore";
    public static string RSGT_leaderboard_chapter5endlessscore = "RSGT_leaderboard_chapter5endlessscore";
    
    public static string RSGT_jollygoodshow = "RSGT_jollygoodshow";     //You've unlocked a new character.
    public static string RSGT_thepower = "RSGT_thepower";             //Use the magic keyboard
    public static string RSGT_extremecartin = "RSGT_extremecartin";       //Use the golf cart
    public static string RSGT_sweetkicks = "RSGT_sweetkicks";          //use the extra jump
    public static string RSGT_whoyagonnacall = "RSGT_whoyagonnacall";    //toast 100 Ghosts
    public static string RSGT_strangesausage = "RSGT_strangesausage";    // purchase boost from the weird hotdog guy
    public static string RSGT_strongjohns = "RSGT_strongjohns";        //  upgrade a character
    public static string RSGT_dascoolest = "RSGT_dascoolest";            //Equip a character costume.
    public static string RSGT_terrortales = "RSGT_terrortales";          //unlock chapter 1 endless.
    public static string RSGT_houserules = "RSGT_houserules";           //unlock chapter 2
    public static string RSGT_poltergeistpad = "RSGT_poltergeistpad";     //unlock chapter 2 endless
    public static string RSGT_paddleboatparty = "RSGT_paddleboatparty";    //unlock chapter 3
    public static string RSGT_lakemonstermash = "RSGT_lakemonstermash";    //Unlock chapter 3 endless
    public static string RSGT_foreveryoung = "RSGT_foreveryoung";       //unlock chapter 4
    public static string RSGT_fistsofjustice = "RSGT_fistsofjustice";     //Unlock chapter 4 endless
    public static string RSGT_yeeeaayuh = "RSGT_yeeeaayuh";           //fully upgrade a character
    public static string RSGT_bigwinner = "RSGT_bigwinner";           //Get 120 stars
    public static string RSGT_imeggscellent = "RSGT_imeggscellent";      //Get a 50 score on endless without purple portals
    public static string RSGT_butterscotchdelight = "RSGT_butterscotchdelight";  //Get 50 lollipops from popbox
    public static string RSGT_theseghostsaretoast = "RSGT_theseghostsaretoast";  //Get a 150 portal score on any endless stage
    public static string RSGT_jebediahsinthehouse = "RSGT_jebediahsinthehouse";  //unlock chapter 5
    public static string RSGT_tothemax = "RSGT_tothemax";            //unlock endless chapter 5
    public static string RSGT_happyhalloweenhomies = "RSGT_happyhalloweenhomies";    //toast jebediah townhouse
    public static string RSGT_pickleprotection = "RSGT_pickleprotection";        //Wear 10 pickle shields as Skips
    public static string RSGT_fastfives = "RSGT_fastfives";              //Use 10 speed boosts with high five ghost
    public static string RSGT_doubledead = "RSGT_doubledead";            //toast 800 ghosts with death

    
    /// <summary>
    /// Each achievement row holds six strings in fixed positions: id, English title, English
    /// description, icon name, localisation key for the title and localisation key for the
    /// description. The accessors below read positions 0, 3, 4 and 5, so any new row must keep this
    /// order and be added to AchievementDataForId and ResetAllAchievements as well.
    /// </summary>
    public static string[] AchievementData1 = new string[]{RSGT_jollygoodshow, "Jolly Good Show!",  "Unlock a character",            "achievements_jollygoodshow",      "Achievements_JollyGoodShow",      "AchievDesc_UnlockNewCharacter"};
    public static string[] AchievementData2 = new string[]{RSGT_thepower,       "The Power",        "Use the magic keyboard",        "achievements_thepower",           "Achievements_ThePower",           "AchievDesc_ActivateKeyboard"};
    public static string[] AchievementData3 = new string[]{RSGT_extremecartin,  "Extreme Cartin'",  "Use the golf cart",             "achievements_extremecartin",      "Achievements_ExtremeCartin",      "AchievDesc_ActivateGolfCart"};
    public static string[] AchievementData4 = new string[]{RSGT_sweetkicks,      "Sweet Kicks",      "use the extra jump",            "achievements_sweetkicks",         "Achievements_SweetKicks",         "AchievDesc_ActivateExtraJump"};
    public static string[] AchievementData5 = new string[]{RSGT_whoyagonnacall, "Who Ya Gonna Call","Toast 100 Ghosts",                  "achievements_whoyagonnacall",     "Achievements_WhoYaGonnaCall",     "AchievDesc_100Ghosts"};
    public static string[] AchievementData6 = new string[]{RSGT_strangesausage, "Strange Sausage",  "Purchase a boost from the weird hot dog guy",     "achievements_strangesausage",     "Achievements_StrangeSausage",     "AchievDesc_PurchaseBoost"};
    public static string[] AchievementData7 = new string[]{RSGT_strongjohns,    "Strong Johns",     "Upgrade a character",            "achievements_strongjohns",        "Achievements_StrongJohns",        "AchievDesc_UpgradeCharacter"};
    public static string[] AchievementData8 = new string[]{RSGT_dascoolest,     "Das Coolest",      "Equip a character costume",      "achievements_dascoolest",         "Achievements_DasCoolest",         "AchievDesc_EquipCostume"};
    public static string[] AchievementData9 = new string[]{RSGT_terrortales,    "Terror Tales",     "Unlock Chapter 1 Endless",      "achievements_terrortales",        "Achievements_TerrorTales",        "AchievDesc_UnlockChapter1Endless"};
    public static string[] AchievementData10 = new string[]{RSGT_houserules,    "House Rules",      "Unlock Chapter 2",              "achievements_houserules",         "Achievements_HouseRules",         "AchievDesc_UnlockChapter2"};
    public static string[] AchievementData11 = new string[]{RSGT_poltergeistpad, "Poltergeist Pad", "Unlock Chapter 2 Endless",           "achievements_poltergeistpad",     "Achievements_PoltergeistPad",     "AchievDesc_UnlockChapter2Endless"};
    public static string[] AchievementData12 = new string[]{RSGT_paddleboatparty,"Paddleboat Party","Unlock Chapter 3",                   "achievements_paddleboatparty",    "Achievements_PaddleboatParty",    "AchievDesc_UnlockChapter3"};
    public static string[] AchievementData13 = new string[]{RSGT_lakemonstermash,"Lake Monster Mash","Unlock Chapter 3 Endless",           "achievements_lakemonstermash",    "Achievements_LakeMonsterMash",    "AchievDesc_UnlockChapter3Endless"};
    public static string[] AchievementData14 = new string[]{RSGT_foreveryoung,  "Forever Young",    "Unlock Chapter 4",              "achievements_foreveryoung",       "Achievements_ForeverYoung",       "AchievDesc_UnlockChapter4"};
    public static string[] AchievementData15 = new string[]{RSGT_fistsofjustice,"Fists of Justice", "Unlock Chapter 4 Endless",           "achievements_fistsofjustice",     "Achievements_FistsOfJustice",     "AchievDesc_UnlockChapter4Endless"};
    public static string[] AchievementData16 = new string[]{RSGT_yeeeaayuh,     "Yeeeaayuh!",       "Fully upgrade a character",      "achievements_yeeeaayuh",          "Achievements_Yeeeaayuh",          "AchievDesc_FullyUpgradeCharacter"};
    public static string[] AchievementData17 = new string[]{RSGT_bigwinner,     "Big Winner",       "Get 120 stars",                  "achievements_bigwinner",          "Achievements_BigWinner",          "AchievDesc_Earn120Stars"};
    public static string[] AchievementData18 = new string[]{RSGT_imeggscellent, "I'm Eggscellent",  "Score 50 in endless with no purple portals","achievements_imeggscellent",      "Achievements_ImEggscellent",      "AchievDesc_50NoPurplePortals"};
    public static string[] AchievementData19 = new string[]{RSGT_butterscotchdelight,"Butterscotch Delight","Collect 50 lollipops from Pops' Surprise Boxes","achievements_butterscotchdelight","Achievements_Butterscotch",    "AchievDesc_50Lollipops"};
    public static string[] AchievementData20 = new string[]{RSGT_theseghostsaretoast,"These Ghosts Are Toast","Get a 150 portal score on any endless stage","achievements_theseghostsaretoast","Achievements_TheseGhostsAreToast","AchievDesc_150PortalScore"};
    public static string[] AchievementData21 = new string[]{RSGT_jebediahsinthehouse,"Jebediah's In The House","Unlock Chapter 5","achievement_jebediahsinthehouse","Achievements_JebediahsInTheHouse","AchievDesc_JebediahsInTheHouse"};
    public static string[] AchievementData22 = new string[]{RSGT_tothemax,"To The Max","Unlock the Chapter 5 Endless Stage","achievement_tothemax","Achievements_ToTheMax","AchievDesc_ToTheMax"};
    public static string[] AchievementData23 = new string[]{RSGT_happyhalloweenhomies, "Happy Halloween, Homies!", "Toast Jebediah Townhouse", "achievement_happyhalloweenhomies", "Achievements_HappyHalloweenHomies", "AchievDesc_HappyHalloweenHomies"};
    public static string[] AchievementData24 = new string[]{RSGT_pickleprotection, "Pickle Protection", "Wear 10 pickle shields as Skips", "achievement_pickleprotection", "Achievements_PickleProtection", "AchievDesc_PickleProtection"};
    public static string[] AchievementData25 = new string[]{RSGT_fastfives, "Fast Fives", "Activate 10 speed boosts with High Five Ghost", "achievement_fastfives", "Achievements_FastFives", "AchievDesc_FastFives"};
    public static string[] AchievementData26 = new string[]{RSGT_doubledead, "Double Dead", "Toast 800 ghosts with Death", "achievement_doubledead", "Achievements_DoubleDead", "AchievDesc_DoubleDead"};

    /// <summary>
    /// Linear lookup from achievement id to its row by string equality. An id not listed returns
    /// null, which UnlockAchievementId uses to ignore unknown ids.
    /// </summary>
    public static string[] AchievementDataForId(string achievementId)
    {
        if (achievementId == RSGT_jollygoodshow)        {            return AchievementData1;        }
        if (achievementId == RSGT_thepower)             {            return AchievementData2;        }
        if (achievementId == RSGT_extremecartin)        {            return AchievementData3;        }
        if (achievementId == RSGT_sweetkicks)           {            return AchievementData4;        }
        if (achievementId == RSGT_whoyagonnacall)       {            return AchievementData5;        }
        if (achievementId == RSGT_strangesausage)       {            return AchievementData6;        }
        if (achievementId == RSGT_strongjohns)          {            return AchievementData7;        }
        if (achievementId == RSGT_dascoolest)           {            return AchievementData8;        }
        if (achievementId == RSGT_terrortales)          {            return AchievementData9;        }
        if (achievementId == RSGT_houserules)           {            return AchievementData10;       }
        if (achievementId == RSGT_poltergeistpad)       {            return AchievementData11;       }
        if (achievementId == RSGT_paddleboatparty)      {            return AchievementData12;       }
        if (achievementId == RSGT_lakemonstermash)      {            return AchievementData13;       }
        if (achievementId == RSGT_foreveryoung)         {            return AchievementData14;       }
        if (achievementId == RSGT_fistsofjustice)       {            return AchievementData15;       }
        if (achievementId == RSGT_yeeeaayuh)            {            return AchievementData16;       }
        if (achievementId == RSGT_bigwinner)            {            return AchievementData17;       }
        if (achievementId == RSGT_imeggscellent)        {            return AchievementData18;       }
        if (achievementId == RSGT_butterscotchdelight)  {            return AchievementData19;       }
        if (achievementId == RSGT_theseghostsaretoast)  {            return AchievementData20;       }
        if (achievementId == RSGT_jebediahsinthehouse)  {            return AchievementData21;       }
        if (achievementId == RSGT_tothemax)             {            return AchievementData22;       }
        if (achievementId == RSGT_happyhalloweenhomies) {            return AchievementData23;       }
        if (achievementId == RSGT_pickleprotection)     {            return AchievementData24;       }
        if (achievementId == RSGT_fastfives)            {            return AchievementData25;       }
        if (achievementId == RSGT_doubledead)           {            return AchievementData26;       }
        return null;
    }
    /// <summary>
    /// Session guards kept in memory, not in prefs: once set they stop the two matching
    /// achievements from being processed again until the app restarts, however often the triggering
    /// code runs.
    /// </summary>
    private static bool AlreadyUnlockedAchievementRSGT_whoyagonnacall = false;
    private static bool AlreadyUnlockedAchievementRSGT_jollygoodshow = false;

    /// <summary>
    /// Ids unlocked but not yet dismissed from the banner, in unlock order; entry 0 is the one
    /// being shown. UnlockAchievementId adds an id only if it is absent, so the list holds no
    /// duplicates.
    /// </summary>
    private static List<string> AchievementQueue = new List<string>();

    /// <summary>
    /// Callers must pass a listed id; for any other the row lookup returns null and indexing it
    /// throws.
    /// </summary>
    public static string AchievementNameForId(string achievementId)
    {
        return AchievementDataForId(achievementId)[0];
    }
    
    public static string AchievementTitleForId(string achievementId)
    {
        // Looks the title up through Language.Get with the key in position 4, so the text follows
        // the current language rather than the English text in position 1.
        return Language.Get(AchievementDataForId(achievementId)[4]);
    }
    public static string AchievementTextForId(string achievementId)
    {
        // Same pattern with the description key in position 5.
        return Language.Get(AchievementDataForId(achievementId)[5]);
    }
    public static string AchievementIconForId(string achievementId)
    {
        // Position 3 holds the icon name used for the banner image.
        return AchievementDataForId(achievementId)[3];
    }
    
    public static int AchievementQueueCount()
    {
        return AchievementQueue.Count;
    }
    
    /// <summary>
    /// Called when a banner is dismissed: drops the id, then announces the new head so banners
    /// appear one after another. Example: with the queue [A, B], removing A leaves [B] and raises
    /// the event for B; removing B then leaves an empty queue and raises nothing. The id is removed
    /// only if present, so a second call for the same id just re-announces the head.
    /// </summary>
    public static void RemoveFromAchievementQueue(string achievementId)
    {
        if (AchievementQueue.Contains(achievementId))
        {
            AchievementQueue.Remove(achievementId);
        }
        if (AchievementQueue.Count > 0)
        {
            OnUnlockAchievement(AchievementQueue[0]);
        }
        // With the banner pref set to 1 the report to SocialSystem happens here, after the player
        // has seen the banner, instead of inside UnlockAchievementId.
        if (PlayerPrefs.GetInt("Game_Send_Achievements_With_Banner")==1){
            SocialSystem.ReportAchievementComplete(achievementId);
        }
    }
    
    /// <summary>
    /// Re-announces the head of the queue without removing it, for a screen that wants to show a
    /// pending banner; an empty queue does nothing.
    /// </summary>
    public static void CheckAchievementQueue()
    {
        if (AchievementQueue.Count > 0)
        {
            OnUnlockAchievement(AchievementQueue[0]);
        }
    }

    /// <summary>
    /// Preset coin reward sizes, from 50 up to 1000.
    /// </summary>
    public static int smallCoinReward = 50;
    public static int mediumCoinReward = 100;
    public static int largeCoinReward = 300;
    public static int hugeCoinReward = 1000;
    
    /// <summary>
    /// Starts from the tk2d platform multiplier, 1 unless the platform is "2x" or "4x", and for
    /// some widths scales it by the screen width in platform units against a 568-unit reference.
    /// Example: "2x" at 1136 pixels gives 2 × (568 / 568) = 2; any other platform at 1024 pixels
    /// gives 1 × 1024 / 568 ≈ 1.80.
    /// </summary>
    public static float DeviceScale()
    {
        // check for device type

        float scaleFactor = 1;

        if (tk2dSystem.CurrentPlatform == "2x")
        {
            scaleFactor = 2;
        }

        if (tk2dSystem.CurrentPlatform == "4x")
        {
            scaleFactor = 4;
        }

        // Screen width divided by the platform multiplier, so a "2x" screen 1136 pixels wide
        // measures 568 units, matching the reference.
        float screenWidth = Screen.width / scaleFactor;
        float standardScreen = 568;


        // Widths from 700 to 1920 inclusive scale by width; below 700 the platform multiplier is
        // returned unchanged.
        if (Screen.width >= 700 && Screen.width <= 1920)
        {
            scaleFactor *= (screenWidth / standardScreen);
        }


        // Between 1920 and 2048, both exclusive, the factor is cut to 85 percent instead. A width
        // of exactly 2048 matches none of the three branches and keeps the plain platform
        // multiplier.
        if (Screen.width > 1920 && Screen.width < 2048)
        {
            scaleFactor *= .85f;
        }

        // Wider screens scale by width again: "4x" at 2272 pixels gives 568 units and 4 × 1 = 4.
        if (Screen.width > 2048)
        {
            scaleFactor *= (screenWidth / standardScreen);
        }

        return scaleFactor;
    }
    
    /// <summary>
    /// Unlock flow: the id must have a row, its stored pref must not already be 1, and some
    /// listener must be attached before it is queued. If the queue is empty and the banner pref is
    /// 0 the event fires at once; otherwise the id waits for CheckAchievementQueue or
    /// RemoveFromAchievementQueue. The pref is written even with no listener, so such an unlock is
    /// saved but never queued or shown.
    /// </summary>
    public static void UnlockAchievementId(string achievementId)
    {
        // The character-unlock achievement is handled once per session through the static guard,
        // because UnlockCharacter calls this for each newly unlocked character, including every
        // one when the unlock-all product is provided.
        if (AlreadyUnlockedAchievementRSGT_jollygoodshow && achievementId == RSGT_jollygoodshow)
        {
            return;
        }
        if (!AlreadyUnlockedAchievementRSGT_jollygoodshow && achievementId == RSGT_jollygoodshow)
        {
            AlreadyUnlockedAchievementRSGT_jollygoodshow = true;
        }

        // An unknown id gives null here and the call ends without writing anything.
        string[] characterAchievement = AchievementDataForId(achievementId);
        if (characterAchievement != null)
        {
            // Prefs keyed by the achievement id itself hold 1 once unlocked; ResetAllAchievements
            // writes 0 to the same keys, which makes them unlockable again.
            if (PlayerPrefs.GetInt(achievementId) != 1)
            {
                PlayerPrefs.SetInt(achievementId, 1);
                if (OnUnlockAchievement != null)
                {
                    if (AchievementQueue.Contains(achievementId) != true)
                    {
                        
                        // The event fires immediately only when nothing else is showing; the id is
                        // added to the queue either way, so it stays at the head until its banner
                        // is dismissed through RemoveFromAchievementQueue.
                        if (AchievementQueue.Count == 0 && PlayerPrefs.GetInt("Game_Send_Achievements_With_Banner")==0)
                        {
                            OnUnlockAchievement(achievementId);
                        }
                        AchievementQueue.Add(achievementId);
                    }
                }
            }
            // With the banner pref 0 the report is sent on every call for a listed id, even when
            // the pref was already 1; with the pref at 1 it is sent from
            // RemoveFromAchievementQueue instead.
            if (PlayerPrefs.GetInt("Game_Send_Achievements_With_Banner") == 0)
            {
                SocialSystem.ReportAchievementComplete(achievementId);
            }
        }
    }
    
    /// <summary>
    /// Reports whether store and service work may proceed: off the AndroidAmazon path it always
    /// returns true.
    /// </summary>
    public bool AmazonHandlerReady()
    {
        if (AndroidAmazon)
        {
            return AmazonServiceHandlerReady;
        }
        return true;
    }
    private void serviceNotReadyHandler(string error)
    {
        Debug.Log("Service is not ready");
    }

    /// <summary>
    /// Runs when AGSClient reports ready: hides its pop-ups, clears the check-dirty flag that
    /// SetupAmazonServices set, asks PlayHavenManager for launch or menu content, then marks the
    /// handler ready and lets IAP deliver pending products.
    /// </summary>
    private void serviceReadyHandler()
    {
        Debug.Log("----------Amazon Service is ready----------");
        AGSClient.SetPopUpEnabled(false);
        PlayerPrefs.SetInt("Game_AGS_Service_Check_Dirty", 0);
        // Game_Launch is consumed here: the first ready after it is 1 requests launch content and
        // writes 0, so later ready events request menu content.
        if (PlayerPrefs.GetInt("Game_Launch") == 1)
        {
            PlayerPrefs.SetInt("Game_Launch", 0);
            PlayHaven.PlayHavenManager.instance.ContentRequest("game_launch");            
        }
        else
        {
            PlayHaven.PlayHavenManager.instance.ContentRequest("game_menu");
        }
        // The ready flag is set before IAP.CheckProductsToProvide, so any code run from that call
        // sees AmazonHandlerReady as true.
        AmazonServiceHandlerReady = true;
        IAP.CheckProductsToProvide();
        
    }

    /// <summary>
    /// Starts the AGSClient service with both pop-up options true and no proxy, then turns pop-ups
    /// off and subscribes the two handlers. Game_AGS_Service_Check_Dirty stays 1 from here until
    /// serviceReadyHandler writes 0.
    /// </summary>
    public void SetupAmazonServices()
    {
        bool postAchievementPopUps = true;
        bool postHighScorePopUp = true;
        bool popUpProxySet = false;

        AGSClient.Init(postAchievementPopUps, postHighScorePopUp, popUpProxySet);

        AGSClient.SetPopUpEnabled(false);
        
        AGSClient.ServiceReadyEvent += serviceReadyHandler;
        AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
        Debug.Log("services check dirty");
        PlayerPrefs.SetInt("Game_AGS_Service_Check_Dirty", 1);
    }

    //--Awake---
    void Awake()
    {
        // assign a persistent instance var  
        manager = this;
        
    }

    
    // Use this for initialization
    void Start()
    {
        

        // The salt is set before the CryptoPlayerPrefs reads and writes that follow in Start.
        CryptoPlayerPrefs.setSalt(111333666);

        // First-run defaults. ResetData does not clear _Initial_Values_Setup_, so these are
        // written once per install: three of each of the three power-ups, music and sound on,
        // normal jump on, and control type 1.
        if (PlayerPrefs.GetInt("_Initial_Values_Setup_") == 0)
        {
            PlayerPrefs.SetInt("_Initial_Values_Setup_", 1);
            AddToPowerup(3, "Keyboard");
            AddToPowerup(3, "GolfCart");
            AddToPowerup(3, "DoubleJump");
            SettingsPrefsMusicOn();
            SettingsPrefsSfxOn();
            SettingsControlTypePref(1);
            SettingsNormalJumpOn();
            // Screens wider than 600 pixels replace control type 1 with 3.
            if (Screen.width>600)
            {
                SettingsControlTypePref(3);
            }
        }

        // Adopts the saved language, or switches to English when none is defined, so Language.Get
        // has a language before any achievement title is looked up.
        currentLanguage = Language.CurrentLanguage();
        if (currentLanguage == LanguageCode.NOTDEFINED)
        {
            currentLanguage = LanguageCode.EN;
            Language.SwitchLanguage(LanguageCode.EN);
        }

        Debug.Log("Current language " + currentLanguage);
        // The two starter characters are unlocked on every start, so they are always available
        // whatever their flags held before.
        CryptoPlayerPrefs.SetInt("Character_Mordecai_Unlocked", 1);
        CryptoPlayerPrefs.SetInt("Character_Rigby_Unlocked", 1);


        // Overwrites any stored control setup name on every start.
        PlayerPrefs.SetString("Control_Setup_Type", "ControlSetup3");

    }

    //----Update---  
    void Update()
    {
    }

    /// <summary>
    /// Locks the screen to the landscape side the device reports. For the listed device models the
    /// mapping is mirrored, so device LandscapeLeft gives screen LandscapeRight and the reverse;
    /// all other devices map straight across. Portrait, face-up and other readings leave the
    /// orientation as it is.
    /// </summary>
    void SetupScreen()
    {
        if (SystemInfo.deviceModel == "Amazon KFAPWA" || SystemInfo.deviceModel == "Amazon KFAPWI" || SystemInfo.deviceModel == "Amazon KFTHWA" || SystemInfo.deviceModel == "Amazon KFTHWI" || SystemInfo.deviceModel == "Amazon KFSOWI")
        {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            }
            else
            {
                if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
            }
        }
        else
        {
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
            else
            {
                if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                {

                    Screen.orientation = ScreenOrientation.LandscapeRight;
                }
            }
        }
    }

    /// <summary>
    /// OnProvideContent is subscribed only while the component is enabled; OnDisable removes it so
    /// a disabled or destroyed component is not called.
    /// </summary>
    void OnEnable()
    {
        IAP.OnProvideContent += OnProvideContent;
    }

    void OnDisable()
    {
        IAP.OnProvideContent -= OnProvideContent;
    }

    /// <summary>
    /// True only when the stored flag is exactly 1; a missing key reads as the default 0. The three
    /// functions below follow the same rule for their flags.
    /// </summary>
    public static bool CoinDoublerOn()
    {
        if (CryptoPlayerPrefs.GetInt("IAP_Unlocked_Coin_Doubler", 0)==1)
        {
            return true;
        }
        else
        {
            return false;
        }
    
    }
    
    public static bool UnlockedAllCharacters()
    {
        if (CryptoPlayerPrefs.GetInt("IAP_Unlocked_All_Characters", 0) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    
    public static bool UnlockedAllCostumes()
    {
        if (CryptoPlayerPrefs.GetInt("IAP_Unlocked_All_Costumes", 0) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    
    public static bool UnlockedAllStages()
    {
        if (CryptoPlayerPrefs.GetInt("IAP_Unlocked_All_Stages", 0) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    
    /// <summary>
    /// Takes a store id value, not a field name. Only the four one-time products can return true,
    /// each when its unlocked flag is 1; coin packs and unknown ids give false.
    /// </summary>
    public static bool CheckPurchasedProduct(string productIdentifier)
    {
        if (productIdentifier == ProdID_Coin_Doubler && CryptoPlayerPrefs.GetInt("IAP_Unlocked_Coin_Doubler", 0) == 1)
        {
            return true;   
        }
        if (productIdentifier == ProdID_Unlock_All_Characters && CryptoPlayerPrefs.GetInt("IAP_Unlocked_All_Characters", 0) == 1)
        {
            return true;
        }
        if (productIdentifier == ProdID_Unlock_All_Costumes && CryptoPlayerPrefs.GetInt("IAP_Unlocked_All_Costumes", 0) == 1)
        {
            return true;
        }
        if (productIdentifier == ProdID_Unlock_All_Stages && CryptoPlayerPrefs.GetInt("IAP_Unlocked_All_Stages", 0) == 1)
        {
            return true;
        }
        return false;
    
    }

    /// <summary>
    /// Credits one delivered product. One-time products set a purchased flag, which
    /// RestorePurchases reads, and an unlocked flag, which the game checks; coin packs bump a
    /// per-pack purchase count and add their coins. After the product branches every call, even for
    /// an unknown id, unlocks costume 4 for the two starter characters, plays the purchase sound
    /// when a Game exists, and sets IAP_Purchased for AfterIAP.
    /// </summary>
    public void OnProvideContent(string productIdentifier)
    {
        bool coinPack = false;
        if (productIdentifier == ProdID_Coin_Doubler)
        {
            //The coin doubler can only be bought once, so when it is found, set it up in our aync sand box:
            CryptoPlayerPrefs.SetInt("IAP_Purchased_Coin_Doubler", 1);
            // The unlocked flag is what CoinDoublerOn and CheckPurchasedProduct read; the
            // purchased flag is kept so RestorePurchases can rebuild it after ResetAllPurchases.
            CryptoPlayerPrefs.SetInt("IAP_Unlocked_Coin_Doubler", 1);
            
        }
        if (productIdentifier == ProdID_Coin_Pack_1)
        {
            //The coin pack can be bought multiple times, so count how many they have now:
            int count = CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_1", 0);
            // Example: a second purchase of pack 1 moves the count from 1 to 2 and adds 2500
            // coins; a later RestorePurchases after a reset would re-credit 2500 × 2 = 5000.
            CryptoPlayerPrefs.SetInt("IAP_Purchased_Coin_Pack_1", count + 1);
            AddToTotalLooseChange(coinpack1);
            coinPack = true;
        }
        if (productIdentifier == ProdID_Coin_Pack_2)
        {
            //The coin pack can be bought multiple times, so count how many they have now:
            int count = CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_2", 0);
            CryptoPlayerPrefs.SetInt("IAP_Purchased_Coin_Pack_2", count + 1);
            // Each pack adds its own amount from the coinpack fields and raises OnLooseChangeEvent
            // through AddToTotalLooseChange.
            AddToTotalLooseChange(coinpack2);
            coinPack = true;
        }
        
        if (productIdentifier == ProdID_Coin_Pack_3)
        {
            //The coin pack can be bought multiple times, so count how many they have now:
            int count = CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_3", 0);
            CryptoPlayerPrefs.SetInt("IAP_Purchased_Coin_Pack_3", count + 1);
            AddToTotalLooseChange(coinpack3);
            coinPack = true;
        }
        if (productIdentifier == ProdID_Coin_Pack_4)
        {
            //The coin pack can be bought multiple times, so count how many they have now:
            int count = CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_4", 0);
            CryptoPlayerPrefs.SetInt("IAP_Purchased_Coin_Pack_4", count + 1);
            AddToTotalLooseChange(coinpack4);
            coinPack = true;
        }
        if (productIdentifier == ProdID_Unlock_All_Characters)
        {
            //The unlock all characters can only be bought once
            CryptoPlayerPrefs.SetInt("IAP_Purchased_Unlock_All_Characters", 1);
            CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Characters", 1);
            // UnlockCharacter is called for each name so the per-character flags, the
            // character-unlock achievement and OnCharacterUnlockedEvent all take effect, not only
            // the unlock-all flag.
            for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++)
            {
                UnlockCharacter(ScoreSystem.CharacterNames[i]);
            }
        }
        if (productIdentifier == ProdID_Unlock_All_Costumes)
        {
            //The unlock all costumes can only be bought once
            CryptoPlayerPrefs.SetInt("IAP_Purchased_Unlock_All_Costumes", 1);
            CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Costumes", 1);
            for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++)
            {
                // Costumes are unlocked from 1 up to each character's maximum from
                // GetMaxCostumesForCharacter: four for the starters, three for the other listed
                // names.
                for (int y = 1; y <= GetMaxCostumesForCharacter(ScoreSystem.CharacterNames[i]); y++)
                {
                    UnlockCharacterCostume(ScoreSystem.CharacterNames[i], y);
                }
            }
            PlayerUpgrade.isDirty = true;
        }
        if (productIdentifier == ProdID_Unlock_All_Stages)
        {
            //The unlock all stages can only be bought once
            CryptoPlayerPrefs.SetInt("IAP_Purchased_Unlock_All_Stages", 1);
            CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Stages", 1);
            // The stages purchase grants the chapter and endless unlock achievements; the
            // per-level unlock keys that ResetAllLevels clears are not written here.
            UnlockAchievementId(RSGT_terrortales);
            UnlockAchievementId(RSGT_houserules);
            UnlockAchievementId(RSGT_poltergeistpad);
            UnlockAchievementId(RSGT_paddleboatparty);            UnlockAchievementId(RSGT_lakemonstermash);
            UnlockAchievementId(RSGT_foreveryoung);
            UnlockAchievementId(RSGT_fistsofjustice);
            UnlockAchievementId(RSGT_jebediahsinthehouse);
            UnlockAchievementId(RSGT_tothemax);
        }

        // Any of the four coin-pack branches sets this, and it only drives the log line.
        if (coinPack)
        {
            Debug.Log("Coin Pack Purchased");
        }

        UnlockCharacterCostume("Mordecai", 4);
        UnlockCharacterCostume("Rigby", 4);
        // Game.game can be null when no game scene object exists, and the purchase sound is then
        // skipped.
        if(Game.game!= null){
            AudioClip ac = (AudioClip)Resources.Load("Audio/sfx_menus_iappurchased");
            Game.game.PlayOneShotClip(ac);
        }

        // Set once on the first delivery; later deliveries find it already 1 and leave it.
        if (CryptoPlayerPrefs.GetInt("IAP_Purchased" ) != 1)
        {
            CryptoPlayerPrefs.SetInt("IAP_Purchased", 1);
        }
    }

    /// <summary>
    /// True once any product has been delivered through OnProvideContent, since that sets
    /// IAP_Purchased; neither ResetAllPurchases nor ResetData clears it.
    /// </summary>
    public static bool AfterIAP()
    {
        bool afterFlag = false;
        if (CryptoPlayerPrefs.GetInt("IAP_Purchased", 0) == 1)
        {
            afterFlag = true;
        }
        return afterFlag;
    }

    /// <summary>
    /// Runs the store restore unless on the AndroidAmazon path, then rebuilds local state when
    /// Game_Dirty is 1, which ResetAllPurchases sets. Unlock flags are re-derived from purchased
    /// flags, and coins are re-credited from stored purchase counts on top of the current balance.
    /// Example: pack 3 bought twice adds 15000 × 2 = 30000 coins.
    /// </summary>
    public void RestorePurchases()
    {
        if ( !AndroidAmazon ) IAP.RestorePurchases();



        if ( PlayerPrefs.GetInt("Game_Dirty" ) == 1 )
        {
            // The flag is cleared before the credits, so the coin re-credit happens once per reset
            // rather than on every restore.
            PlayerPrefs.SetInt("Game_Dirty", 0);
            if ( CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Doubler", 0 ) == 1 )
            {
                CryptoPlayerPrefs.SetInt("IAP_Unlocked_Coin_Doubler", 1);
            }
            if ( CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_1", 0 ) > 0 )
            {
                int count = CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_1", 0);
                // The count is the number of deliveries recorded by OnProvideContent, which
                // ResetData never clears, so every pack ever bought is paid out again after each
                // reset.
                AddToTotalLooseChange( coinpack1 * count );
            }
            if ( CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_2", 0 ) > 0 )
            {
                int count = CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_2", 0);
                AddToTotalLooseChange( coinpack2 * count );
            }
            if ( CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_3", 0 ) > 0 )
            {
                int count = CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_3", 0);
                AddToTotalLooseChange( coinpack3 * count );
            }
            if ( CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_4", 0 ) > 0 )
            {
                int count = CryptoPlayerPrefs.GetInt("IAP_Purchased_Coin_Pack_4", 0);
                AddToTotalLooseChange( coinpack4 * count );
            }
            // Each one-time product is restored only when its purchased flag is exactly 1.
            if ( CryptoPlayerPrefs.GetInt("IAP_Purchased_Unlock_All_Costumes", 0 ) == 1 )
            {
                CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Costumes", 1);
            }
            if ( CryptoPlayerPrefs.GetInt("IAP_Purchased_Unlock_All_Characters", 0 ) == 1 )
            {
                CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Characters", 1);
            }
            if ( CryptoPlayerPrefs.GetInt("IAP_Purchased_Unlock_All_Stages", 0 ) == 1 )
            {
                CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Stages", 1);
            }
        }
    }

    /// <summary>
    /// Writes 0 to the flag of all 26 achievements so UnlockAchievementId treats them as new again,
    /// plus three progress totals kept in plain PlayerPrefs.
    /// </summary>
    public static void ResetAllAchievements()
    {
        //set each achievement to 0
        PlayerPrefs.SetInt(RSGT_jollygoodshow, 0);
        PlayerPrefs.SetInt(RSGT_thepower, 0);
        PlayerPrefs.SetInt(RSGT_extremecartin, 0);
        PlayerPrefs.SetInt(RSGT_sweetkicks, 0);
        PlayerPrefs.SetInt(RSGT_whoyagonnacall, 0);
        PlayerPrefs.SetInt(RSGT_strangesausage, 0);
        PlayerPrefs.SetInt(RSGT_strongjohns, 0);
        PlayerPrefs.SetInt(RSGT_dascoolest, 0);
        PlayerPrefs.SetInt(RSGT_terrortales, 0);
        PlayerPrefs.SetInt(RSGT_houserules, 0);
        PlayerPrefs.SetInt(RSGT_poltergeistpad, 0);
        PlayerPrefs.SetInt(RSGT_paddleboatparty, 0);
        PlayerPrefs.SetInt(RSGT_lakemonstermash, 0);
        PlayerPrefs.SetInt(RSGT_foreveryoung, 0);
        PlayerPrefs.SetInt(RSGT_fistsofjustice, 0);
        PlayerPrefs.SetInt(RSGT_yeeeaayuh, 0);
        PlayerPrefs.SetInt(RSGT_bigwinner, 0);
        PlayerPrefs.SetInt(RSGT_imeggscellent, 0);
        PlayerPrefs.SetInt(RSGT_butterscotchdelight, 0);
        PlayerPrefs.SetInt(RSGT_theseghostsaretoast, 0);
        PlayerPrefs.SetInt(RSGT_jebediahsinthehouse, 0);
        PlayerPrefs.SetInt(RSGT_tothemax, 0);
        PlayerPrefs.SetInt(RSGT_happyhalloweenhomies, 0);
        PlayerPrefs.SetInt(RSGT_pickleprotection, 0);
        PlayerPrefs.SetInt(RSGT_fastfives, 0);
        PlayerPrefs.SetInt(RSGT_doubledead, 0);

        PlayerPrefs.SetInt("Game_HighFive_Total_Speed", 0);
        PlayerPrefs.SetInt("Game_Skips_Total_Shields", 0);
        PlayerPrefs.SetInt("Game_Death_Total_Toasted", 0);
    }

    /// <summary>
    /// Clears only the unlocked flags of the four one-time products; the purchased flags and
    /// coin-pack counts are kept, and Game_Dirty is set so the next RestorePurchases rebuilds from
    /// them.
    /// </summary>
    public static void ResetAllPurchases()
    {
        //set everything to 0
        CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Stages", 0);
        CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Costumes", 0);
        CryptoPlayerPrefs.SetInt("IAP_Unlocked_All_Characters", 0);
        CryptoPlayerPrefs.SetInt("IAP_Unlocked_Coin_Doubler", 0);
        PlayerPrefs.SetInt("Game_Dirty", 1);
    }

    /// <summary>
    /// Wipes progress in a fixed order: empty the banner queue, zero the three power-ups, lock
    /// every character, run the reset helpers, then re-unlock the two starters and zero the totals.
    /// The starter unlock has to come after the loop that locks all characters or they would stay
    /// locked. OnResetData fires last, and only when someone listens.
    /// </summary>
    public static void ResetData()
    {
        AchievementQueue.Clear();
        CryptoPlayerPrefs.SetInt("Powerup_Keyboard_Total", 0);
        CryptoPlayerPrefs.SetInt("Powerup_GolfCart_Total", 0);
        CryptoPlayerPrefs.SetInt("Powerup_DoubleJump_Total", 0);

        PlayerPrefs.SetInt("Game_Setup_Done", 0);
        // Uses the same Character_<name>_Unlocked key that CheckCharacterUnlocked and
        // UnlockCharacter read.
        for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++)
        {
            CryptoPlayerPrefs.SetInt("Character_" + ScoreSystem.CharacterNames[i] + "_Unlocked", 0);
        }

        ResetAllRankings();
        ResetAllLevels();
        ResetAllUpgrades();
        ResetAllCostumes();
        // Sets Game_Dirty, so the coin balance zeroed below can be re-credited by RestorePurchases
        // from the stored pack counts.
        ResetAllPurchases();
        ResetAllAchievements();
        ResetTotalPrizesCollected();
        ResetTotalPortalsClosedForCurrentPrize();
        ResetTotalLollipopsCollected();
        CryptoPlayerPrefs.SetInt("Character_Mordecai_Unlocked", 1);
        CryptoPlayerPrefs.SetInt("Character_Rigby_Unlocked", 1);
        CryptoPlayerPrefs.SetInt("Total_Portals_Closed", 0);
        // Coins are zeroed directly, without raising OnLooseChangeEvent; OnResetData is the signal
        // listeners get.
        CryptoPlayerPrefs.SetInt("Total_Loose_Change", 0);
        CryptoPlayerPrefs.SetInt("Total_Ghosts_Toasted", 0);
        CryptoPlayerPrefs.SetInt("Total_PopsBox", 0);
        PlayerPrefs.SetInt("Game_Progress_Chapter_Dirty", 0);
        if (OnResetData != null)
        {
            OnResetData(1);
        }
    }

    /// <summary>
    /// For each chapter from 1 to ScoreSystem.MaxChapter and each level from 1 to MaxLevels, zeroes
    /// the score key, the ghost-toasted key and three star-award flags whose keys are built from
    /// the score key plus a suffix.
    /// </summary>
    public static void ResetAllRankings()
    {
        for (int a = 1; a <= ScoreSystem.MaxChapter; a++)
        {
            for (int b = 1; b <= ScoreSystem.MaxLevels; b++)
            {
                PlayerPrefs.SetInt(ScoreSystem.GetChapterLevelScoreString(a, b), 0);
                PlayerPrefs.SetInt(ScoreSystem.GetChapterLevelGhostToastedString(a, b), 0);
                // The star flags share the score key as a prefix, so renaming the score key
                // pattern in ScoreSystem also moves these flags.
                PlayerPrefs.SetInt(ScoreSystem.GetChapterLevelScoreString(a, b) + "_Previously_Awarded_Star_1", 0);
                PlayerPrefs.SetInt(ScoreSystem.GetChapterLevelScoreString(a, b) + "_Previously_Awarded_Star_2", 0);
                PlayerPrefs.SetInt(ScoreSystem.GetChapterLevelScoreString(a, b) + "_Previously_Awarded_Star_3", 0);

            }
        }
    }
    /// <summary>
    /// Locks every level except chapter 1 level 1, whose key is skipped so the first level keeps
    /// its stored value, then lets ScoreSystem clear its completion records.
    /// </summary>
    public static void ResetAllLevels()
    {
        for (int a = 1; a <= ScoreSystem.MaxChapter; a++)
        {
            for (int b = 1; b <= ScoreSystem.MaxLevels; b++)
            {
                if (a == 1 && b == 1) continue;
                CryptoPlayerPrefs.SetInt(("Unlocked_Chapter_" + a + "_Level_" + b), 0);
            }
        }
        ScoreSystem.ResetAllCompletedLevels();
    }
    /// <summary>
    /// Zeroes upgrade slots 1 to each character's maximum, under the same key pattern
    /// GetLevelUpgrade reads and UnlockLevelUpgrade writes.
    /// </summary>
    public static void ResetAllUpgrades()
    {
        for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++)
        {
            for (int x = 1; x <= GetMaxUpgradeLevelForCharacter(ScoreSystem.CharacterNames[i]); x++)
            {
                PlayerPrefs.SetInt(ScoreSystem.CharacterNames[i] + "_Upgrade_" + x + "_Level", 0);
            }
        }
    }

    /// <summary>
    /// Clears the unlock and has-equipped flags of each costume and equips costume 1, which
    /// CheckCharacterCostumeUnlocked always treats as unlocked, so no character is left wearing a
    /// locked costume.
    /// </summary>
    public static void ResetAllCostumes()
    {
        for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++)
        {
            for (int x = 1; x <= GetMaxCostumesForCharacter(ScoreSystem.CharacterNames[i]); x++)
            {
                PlayerPrefs.SetInt(("Character_" + ScoreSystem.CharacterNames[i] + "_Unlocked_Costume_" + x.ToString()), 0);
                PlayerPrefs.SetInt(("Character_" + ScoreSystem.CharacterNames[i] + "_Has_Equipped_Costume_" + x.ToString()), 0);
            }
            SetCostumeEquipped(ScoreSystem.CharacterNames[i], 1);
        }
    }

    //Preferences for music and sfx on/off
    public static Boolean PrefsMusicOn()
    {
        // Only a stored 1 counts as on; a missing key reads 0 and gives false. The first-run block
        // in Start writes 1 for music and sound.
        if (PlayerPrefs.GetInt("Settings_Music_On") == 1)
        {
            return true;

        }
        return false;

    }

    public static Boolean PrefsSfxOn()
    {
        if (PlayerPrefs.GetInt("Settings_Sfx_On") == 1)
        {
            return true;
        }
        return false;

    }

    /// <summary>
    /// The first-run block writes 1, so this is true unless turned off.
    /// </summary>
    public static Boolean PrefsNormalJumpOn()
    {
        if (PlayerPrefs.GetInt("Settings_Normal_Jump_On") == 1)
        {
            return true;
        }
        return false;

    }

    public static void SettingsPrefsMusicOn()
    {
        PlayerPrefs.SetInt("Settings_Music_On", 1);
    }
    public static void SettingsPrefsMusicOff()
    {
        PlayerPrefs.SetInt("Settings_Music_On", 0);
    }
    public static void SettingsPrefsSfxOn()
    {
        PlayerPrefs.SetInt("Settings_Sfx_On", 1);
    }
    public static void SettingsPrefsSfxOff()
    {
        PlayerPrefs.SetInt("Settings_Sfx_On", 0);

    }

    public static void SettingsNormalJumpOn()
    {
        PlayerPrefs.SetInt("Settings_Normal_Jump_On", 1);
    }
    public static void SettingsNormalJumpOff()
    {
        PlayerPrefs.SetInt("Settings_Normal_Jump_On", 0);
    }
    
    /// <summary>
    /// Any stored value of 1 or more turns music off; anything else, a missing key included, turns
    /// it on.
    /// </summary>
    public static void Settings_Toggle_Music_On()
    {
        int val = PlayerPrefs.GetInt("Settings_Music_On");
        if (val >= 1)
        {
            PlayerPrefs.SetInt("Settings_Music_On", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Settings_Music_On", 1);
        }
    }

    /// <summary>
    /// Same toggle rule for sound effects.
    /// </summary>
    public static void Settings_Toggle_Sfx_On()
    {
        int val = PlayerPrefs.GetInt("Settings_Sfx_On");
        if (val >= 1)
        {
            PlayerPrefs.SetInt("Settings_Sfx_On", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Settings_Sfx_On", 1);
        }
    }

    // change control layout (1 button / 3 buttons)
    public static int GetControlMovementPrefNumber()
    {
        return PlayerPrefs.GetInt("Settings_Control_Movement_Pref");
    }
    /// <summary>
    /// Stores the number as given; no range check is made here.
    /// </summary>
    public static void SettingsControlMovementPref(int number)
    {
        PlayerPrefs.SetInt("Settings_Control_Movement_Pref", number);
    }

    // change control layout (relative / fixed)
    public static int GetControlTypePrefNumber()
    {
        return PlayerPrefs.GetInt("Settings_Control_Type_Pref");
    }
    /// <summary>
    /// Start writes 1, then 3 on screens wider than 600 pixels; the value is stored as given.
    /// </summary>
    public static void SettingsControlTypePref(int number)
    {
        PlayerPrefs.SetInt("Settings_Control_Type_Pref", number);
    }

    //-------------------Pick ups, power ups
    //GET COUNT
    public static int GetCountForPowerUp(string name)
    {
        // Counts live under Powerup_<name>_Total, e.g. Powerup_Keyboard_Total, the same key
        // ResetData zeroes.
        int count = CryptoPlayerPrefs.GetInt("Powerup_" + name + "_Total");
        return count;
    }

    /// <summary>
    /// Spends one unit. A stored value of zero or below returns false and writes nothing;
    /// otherwise, e.g. 3 becomes 2, the event carries 2 and the call returns true.
    /// </summary>
    public static bool UsePowerUp(string name)
    {
        int count = GetCountForPowerUp(name);
        if(count < 0 )
        {
            count = 0;
        }
        if (count <= 0)
        {
                return false;
        }
        CryptoPlayerPrefs.SetInt("Powerup_" + name + "_Total", Mathf.Max(0, count - 1));

        if (OnPowerUpEvent != null)
        {
            OnPowerUpEvent(GetCountForPowerUp(name));
        }

        return true;
    }

    /// <summary>
    /// Adds the amount and floors the result at zero, so a negative total removes units: 2 plus -5
    /// stores 0. The event fires even when the stored count does not change.
    /// </summary>
    public static void AddToPowerup(int total, string name)
    {
        //GET COUNT
        int count = GetCountForPowerUp(name);
        CryptoPlayerPrefs.SetInt("Powerup_" + name + "_Total", Mathf.Max(0, count + total));

        if (OnPowerUpEvent != null)
        {
            OnPowerUpEvent(GetCountForPowerUp(name));
        }
    }

    //------------------Characters-----------------
    public static bool CheckCharacterUnlocked(string name)
    {
        // The unlock-all purchase overrides the per-character flag, so every name, listed or not,
        // reports unlocked once it is set.
        if (UnlockedAllCharacters() == true) { return true; }
        
        int val = CryptoPlayerPrefs.GetInt("Character_" + name + "_Unlocked");
        if (val == 1)
        {
            //already unlocked
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only a character whose own flag is not 1 is unlocked, so repeated calls fire the achievement
    /// and the event once per character. The unlock-all flag is not consulted, so this still
    /// unlocks characters already covered by that purchase.
    /// </summary>
    public static void UnlockCharacter(string name)
    {
        //check if locked, else dont do anyting
        int val = CryptoPlayerPrefs.GetInt("Character_" + name + "_Unlocked");
        if (val != 1)
        {
            UnlockAchievementId(RSGT_jollygoodshow);
            CryptoPlayerPrefs.SetInt("Character_" + name + "_Unlocked", 1);

            if (OnCharacterUnlockedEvent != null) OnCharacterUnlockedEvent(name);
        }
    }

    /// <summary>
    /// Scans only positions 2 to 7 of ScoreSystem.CharacterNames and returns the first one still
    /// locked. When all six are unlocked, or the unlock-all flag is set, it returns "None".
    /// </summary>
    public static string GetNextCharacterToUnlockName()
    {
        for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++) {
            if (i > 1 && i < 8 && CheckCharacterUnlocked(ScoreSystem.CharacterNames[i]) == false)
            {
                return ScoreSystem.CharacterNames[i];
            }
        }

        return "None";
    }

    /// <summary>
    /// Costume 1 is always available and the unlock-all costumes flag covers the rest. Costume
    /// flags live in plain PlayerPrefs, unlike character flags in CryptoPlayerPrefs, so anything
    /// reading or writing them must use the matching store.
    /// </summary>
    public static bool CheckCharacterCostumeUnlocked(string name, int costumeNumber)
    {
        if (costumeNumber == 1) return true;

        if (UnlockedAllCostumes() == true) { return true; }
        
        int val = PlayerPrefs.GetInt("Character_" + name + "_Unlocked_Costume_" + costumeNumber);
        if (val == 1)
        {
            //already unlocked
            return true;
        }
        return false;
    }

    //this method does not deduct coins, costs should be done elsewhere
    public static void UnlockCharacterCostume(string name, int costumeNumber)
    {
        //check if locked, else dont do anything
        int val = PlayerPrefs.GetInt("Character_" + name + "_Unlocked_Costume_" + costumeNumber);
        if (val != 1)
        {
            PlayerPrefs.SetInt("Character_" + name + "_Unlocked_Costume_" + costumeNumber, 1);
        }
    }

    //CHARACTER LOGIC AND COSTS-----------------------------
    public static string GetMysteryCharacterCostumeToPurchase()
    {
        // Collects characters that are unlocked but whose costume 3 flag is still 0 in
        // PlayerPrefs; the unlock-all costumes flag is not consulted here.
        List<string> foundCharacters = new List<string>();
        for (int i = 0; i < ScoreSystem.CharacterNames.Length; i++)
        {
            if (PlayerPrefs.GetInt("Character_" + ScoreSystem.CharacterNames[i] + "_Unlocked_Costume_3") == 0 && CheckCharacterUnlocked(ScoreSystem.CharacterNames[i]) == true)
            {
                foundCharacters.Add(ScoreSystem.CharacterNames[i]);
            }
        }

        if (foundCharacters.Count > 0)
        {
            // Range with int bounds excludes the upper one, so a count of 3 draws 1 to 3 and the
            // index becomes 0 to 2.
            int tChar = UnityEngine.Random.Range(1,foundCharacters.Count + 1);
            return foundCharacters[Mathf.Max(0,tChar - 1)];
        }

        return "None";
    }

    /// <summary>
    /// Flat price, whatever the level being skipped.
    /// </summary>
    public static int GetCostForLevelSkip()
    {
        return 300;
    }

    /// <summary>
    /// Coin prices by item name; the three power-ups come in packs of 3, 15 and 50 at 250, 1000 and
    /// 3000. Unknown item names cost 999.
    /// </summary>
    public static int GetCostForItem(string itemName)
    {
        switch (itemName)
        {
            case "SpeedIncrease":
                return 25;
                break;
            case "StrengthIncrease":
                return 25;
                break;
            case "PickleShieldIncrease":
                return 25;
                break;
            case "PopsBoxPurchase":
                return 50;
                break;
            case "PopsBoxRePurchase":
                return 100;
                break;
            case "PurchasePowerUpKeyboard3x":
                return 250;
            case "PurchasePowerUpKeyboard15x":
                return 1000;
            case "PurchasePowerUpKeyboard50x":
                return 3000;
            case "PurchasePowerUpGolfCart3x":
                return 250;
            case "PurchasePowerUpGolfCart15x":
                return 1000;
            case "PurchasePowerUpGolfCart50x":
                return 3000;
            case "PurchasePowerUpDoubleJump3x":
                return 250;
            case "PurchasePowerUpDoubleJump15x":
                return 1000;
            case "PurchasePowerUpDoubleJump50x":
                return 3000;
            default:
                return 999;
                break;
        }
    }

    /// <summary>
    /// Coin prices by character name; names not listed cost 333.
    /// </summary>
    public static int GetCostForCharacter(string itemName)
    {
        switch (itemName)
        {
            case "Pops":
                return 200;
            case "MuscleMan":
                return 1500;
            case "BabyDucks":
                return 200;
            case "Margaret":
                return 999;
            case "Eileen":
                return 999;
            case "Benson":
                return 2000;
            case "Thomas":
                return 999;
            case "Skips":
                return 999;
            case "Guardian":
                return 3000;
            case "Gary":
                return 4000;
            case "Techmo":
                return 6000;
            case "HighFiveGhost":
                return 6000;
            case "Death":
                return 6500;
            default:
                return 333;
        }
    }

    /// <summary>
    /// True only for the seven names listed, false for every other string; CheckCharacterUnlocked
    /// and UnlockCharacter do not consult it.
    /// </summary>
    public static Boolean CharacterUnlockedThroughPurchase(string characterName)
    {
        switch (characterName)
        {
            case "MuscleMan":
                return true;
            case "Benson":
                return true;
            case "Guardian":
                return true;
            case "Gary":
                return true;
            case "Techmo":
                return true;
            case "HighFiveGhost":
                return true;
            case "Death":
                return true;
            default:
                return false;
        }
    }

    //---COSTUMES-----------------------
    //GET/SET EQUIPPED COSTUMES & Number of costumes for that character
    //Has unlocked (purchased) costume

    public static int GetCostumeEquipped(string characterName)
    {
        // Clamps the stored number into 1 to the character's costume maximum, so a missing key (0)
        // gives 1 and a name not in GetMaxCostumesForCharacter always gives 1.
        return Mathf.Max(1, Mathf.Min(GetMaxCostumesForCharacter(characterName), PlayerPrefs.GetInt("Character_" + characterName + "_Equipped_Costume")));
    }

    //Determines if this costume graphic has been equipped previously
    public static Boolean GetHasEquippedCostume(string characterName, int costumeNumber)
    {
        if (PlayerPrefs.GetInt("Character_" + characterName + "_Has_Equipped_Costume_" + costumeNumber.ToString()) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Marks a costume as worn at least once; ResetAllCostumes writes 0 to the same key.
    /// </summary>
    public static void SetHasEquippedCostume(string characterName, int costumeNumber)
    {
        PlayerPrefs.SetInt("Character_" + characterName + "_Has_Equipped_Costume_" + costumeNumber.ToString(), 1);
    }

    /// <summary>
    /// Stores the clamped number: 7 for a three-costume character is saved as 3, and 0 is saved as
    /// 1.
    /// </summary>
    public static void SetCostumeEquipped(string characterName, int costumeNumber)
    {
        PlayerPrefs.SetInt(("Character_" + characterName + "_Equipped_Costume"), Mathf.Max(1, Mathf.Min(GetMaxCostumesForCharacter(characterName), costumeNumber)));
    }

    //------TRACK BEST ROUND OF GAMEPLAY
    public static int GetBestPortalsForCurrent()
    {
        // The key comes from ScoreSystem for the current chapter and level, and is the same score
        // key that OverallPortalScore sums and ResetAllRankings zeroes.
        return PlayerPrefs.GetInt((ScoreSystem.GetChapterLevelScoreStringForCurrent()));
    }

    public static void SetBestPortalsForCurrent(int number)
    {
        // Overwrites the stored value; no comparison with the previous best is made here.
        PlayerPrefs.SetInt((ScoreSystem.GetChapterLevelScoreStringForCurrent()), number);
    }

    public static int GetBestGhostToastedForCurrent()
    {
        return PlayerPrefs.GetInt((ScoreSystem.GetChapterLevelGhostToastedStringForCurrent()));
    }

    public static void SetBestGhostToastedForCurrent(int number)
    {
        // Same unconditional overwrite for the ghost-toasted key of the current level.
        PlayerPrefs.SetInt((ScoreSystem.GetChapterLevelGhostToastedStringForCurrent()), number);
    }

    //Get total pops boxes
    public static int TotalPopsBox()
    {
        int total = CryptoPlayerPrefs.GetInt("Total_PopsBox", 0);
        return total;
    }

    //Add to pops boxes
    public static void AddToTotalPopsBox(int number)
    {
        int total = TotalPopsBox();
        // Adds without a ceiling or event.
        CryptoPlayerPrefs.SetInt("Total_PopsBox", (total + number));
    }

    //Subtract from pops boxes
    public static void SubtractFromPopsBox(int number)
    {
        int total = TotalPopsBox();
        // Floors at zero: 2 minus 5 stores 0.
        CryptoPlayerPrefs.SetInt("Total_PopsBox", (Mathf.Max(0, total - number)));
    }
    
    //-------TOTALS----------------
    public static void SetTotalPortalsClosedCurrentPrizeName(string prizeName)
    {
        // Pairs a prize name with the counter below; ResetData zeroes the counter but leaves this
        // name as it is.
        CryptoPlayerPrefs.SetString("Total_Portals_Closed_Current_Prize", prizeName);
    }

    public static string GetTotalPortalsClosedCurrentPrizeName()
    {
        return CryptoPlayerPrefs.GetString("Total_Portals_Closed_Current_Prize", string.Empty);
    }

    public static int TotalPortalsClosedForCurrentPrize()
    {
        int total = CryptoPlayerPrefs.GetInt("Total_Portals_Closed_For_Current_Prize", 0);
        return total;
    }

    public static void AddToTotalPortalsClosedForCurrentPrize(int number)
    {
        int total = TotalPortalsClosedForCurrentPrize();
        // Adds without a ceiling or event; ResetTotalPortalsClosedForCurrentPrize sets it back to
        // 0.
        CryptoPlayerPrefs.SetInt("Total_Portals_Closed_For_Current_Prize", total + number);
    }

    public static void ResetTotalPortalsClosedForCurrentPrize()
    {
        CryptoPlayerPrefs.SetInt("Total_Portals_Closed_For_Current_Prize", 0);
    }

    //Get Total number of Prizes Collected
    public static int TotalPrizesCollected()
    {
        int total = CryptoPlayerPrefs.GetInt("Total_Prizes_Collected", 0);
        return total;
    }

    //Add to Total number of Prizes Collected
    public static void AddToTotalPrizesCollected(int number)
    {
        int total = TotalPrizesCollected();
        // Adds without a ceiling or event.
        CryptoPlayerPrefs.SetInt("Total_Prizes_Collected", (total + number));
    }
    public static void ResetTotalPrizesCollected()
    {
        CryptoPlayerPrefs.SetInt("Total_Prizes_Collected", 0);
    }

    //Get Total number of Lollipops Collected
    public static int TotalLolliPopsCollected()
    {

        int total = CryptoPlayerPrefs.GetInt("Total_Lollipops_Collected", 0);
        return total;
    }

    //Add to Total number of Lollipops Collected
    public static void AddToTotalLollipopsCollected(int number)
    {
        int total = TotalLolliPopsCollected();

        // Writes first, then re-reads the stored total for the achievement check that follows.
        CryptoPlayerPrefs.SetInt("Total_Lollipops_Collected", (total + number));
        // The add that reaches 50 or passes it, for example from 48 by 5, unlocks it, once.
        if (total < 50 && TotalLolliPopsCollected() >= 50)
        {
            UnlockAchievementId(RSGT_butterscotchdelight);
        }
    }

    public static void ResetTotalLollipopsCollected()
    {
        CryptoPlayerPrefs.SetInt("Total_Lollipops_Collected", 0);
    }

    //Get Overall Portal Score, recalc each time because its only done once per play through
    public static int OverallPortalScore()
    {
        // Recomputed from every chapter and level score key on each call, MaxChapter × MaxLevels
        // reads in all; nothing is cached, so a changed best score shows up at once.
        int score = 0;
        for (int a = 1; a <= ScoreSystem.MaxChapter; a++)
        {
            for (int b = 1; b <= ScoreSystem.MaxLevels; b++)
            {
                score = score +PlayerPrefs.GetInt(ScoreSystem.GetChapterLevelScoreString(a, b));
            }
        }
        return score;
    }

    //Get Total portals closed
    public static int TotalPortalsClosed()
    {
        int total = CryptoPlayerPrefs.GetInt("Total_Portals_Closed", 0);
        return total;
    }

    //Add to Total portals closed
    public static void AddToTotalPortalsClosed(int number)
    {
        int total = TotalPortalsClosed();

        // Adds without a ceiling or event; ResetData writes 0 to this key.
        CryptoPlayerPrefs.SetInt("Total_Portals_Closed", (total + number));
    }
    
    //Get Total ghosts toasted
    public static int TotalGhostsToasted()
    {
        int total = CryptoPlayerPrefs.GetInt("Total_Ghosts_Toasted", 0);
        return total;
    }
        
    //Add to total ghosts toasted
    public static void AddToTotalGhostsToasted(int number)
    {
        int total = TotalGhostsToasted();

        // The check reads the total before this call's amount is added. With 98 stored and 5 added
        // nothing unlocks yet; the next call sees 103 and unlocks. The static guard then keeps
        // later calls in the session from reaching UnlockAchievementId.
        if ( total >= 100 && !AlreadyUnlockedAchievementRSGT_whoyagonnacall )
        {
            AlreadyUnlockedAchievementRSGT_whoyagonnacall = true;
            UnlockAchievementId( RSGT_whoyagonnacall );
        }

        CryptoPlayerPrefs.SetInt("Total_Ghosts_Toasted", (total + number));
    }

    //Get Total loose change
    public static int TotalLooseChange()
    {
        int total = CryptoPlayerPrefs.GetInt("Total_Loose_Change", 0);
        return total;
    }

    //Add to Total Loose Change
    public static void AddToTotalLooseChange(int number)
    {
        // Adds without a ceiling and raises the event with the re-read total, e.g. 1200 plus 2500
        // sends 3700.
        int total = TotalLooseChange();
        CryptoPlayerPrefs.SetInt("Total_Loose_Change", (total + number));
        if (OnLooseChangeEvent != null)
        {
            OnLooseChangeEvent(TotalLooseChange());
        }
    }

    //Subtract from Total Loose Change
    public static void SubtractFromLooseChange(int number)
    {
        int total = TotalLooseChange();
        // Floors at zero, e.g. 100 minus 250 stores 0, and raises the event with that new total.
        CryptoPlayerPrefs.SetInt("Total_Loose_Change", (Mathf.Max(0, total - number)));
        if (OnLooseChangeEvent != null)
        {
            OnLooseChangeEvent(TotalLooseChange());
        }
    }

    //-----CHARACTER UPGRADES

    public static int GetLevelUpgrade(string characterName, int upgradeNumber)
    {
        // Each upgrade slot is a flag clamped to 0 or 1, so a stored 3 still reads as 1 and a
        // negative value as 0.
        return Mathf.Min(1, Mathf.Max(0, PlayerPrefs.GetInt(characterName + "_Upgrade_" + upgradeNumber + "_Level")));
    }

    public static void UnlockLevelUpgrade(string characterName, int upgradeNumber)
    {
        // Sets one slot; slots can be set in any order, and GetLevelFor only counts them.
        PlayerPrefs.SetInt(characterName + "_Upgrade_" + upgradeNumber + "_Level", 1);
    }

    /// <summary>
    /// Counts how many slots from 1 to the maximum are set: slots 1, 2 and 4 set gives 3.
    /// </summary>
    public static int GetLevelFor(string characterName)
    {
        int totalUpgrades = 0;
        for (int i = 1; i <= GetMaxUpgradeLevelForCharacter(characterName); i++)
        {
            if (GetLevelUpgrade(characterName, i)==1)
            {
                totalUpgrades++;
            }
        }
        return totalUpgrades;
    }

    // Get max number of costumes and upgrade levels for this character
    public static int GetMaxCostumesForCharacter(string characterName)
    {
        // Number of costumes per character: 4 for the two starters, 3 for the other listed names,
        // and 1 for any name not listed, which also caps GetCostumeEquipped and
        // SetCostumeEquipped.
        switch (characterName)
        {
            case "Mordecai":
                return 4;
            case "Rigby":
                return 4;
            case "Pops":
                return 3;
            case "MuscleMan":
                return 3;
            case "BabyDucks":
                return 3;
            case "Margaret":
                return 3;
            case "Eileen":
                return 3 ;
            case "Benson":
                return 3 ;
            case "Thomas":
                return 3 ;
            case "Skips":
                return 3;
            case "Guardian":
                return 3;
            case "Gary":
                return 3;
            case "HighFiveGhost":
                return 3;
            case "Death":
                return 3;
            case "Techmo":
                return 3;
            default:
                return 1;
        }

    }
    
    public static int GetMaxUpgradeLevelForCharacter(string characterName)
    {
        // Every listed name and the default give 5, so all characters share five upgrade slots.
        switch (characterName)
        {
            case "Mordecai":
                return 5;
            case "Rigby":
                return 5; 
            case "Pops":
                return 5;
            case "MuscleMan":
                return 5;
            case "BabyDucks":
                return 5;
            case "Margaret":
                return 5;
            case "Eileen":
                return 5 ;
            case "Benson":
                return 5 ;
            case "Thomas":
                return 5 ;
            case "Skips":
                return 5;
            case "Guardian":
                return 5;
            case "Gary":
                return 5;
            case "HighFiveGhost":
                return 5;
            case "Death":
                return 5;
            case "Techmo":
                return 5;
            default:
                return 5;
        }
    }

    //---BUY COSTUMES----
    //Costumes get purchased when you wear them
    private static int GetCostumePurchased(string characterName, int costumeNumber)
    {
        // Purchase flags use their own key pattern without the Character_ prefix, live in
        // CryptoPlayerPrefs and are clamped to 0 or 1.
        return Mathf.Min(1, Mathf.Max(0, CryptoPlayerPrefs.GetInt(characterName + "_Costume_" + costumeNumber + "_Purchased", 0)));

    }
    private static void SetCostumePurchased(string characterName, int costumeNumber)
    {
        CryptoPlayerPrefs.SetInt(characterName + "_Costume_" + costumeNumber + "_Purchased", 1);

    }

    //------COSTS FOR COSTUMES--------------------
    public static int GetCostumeCostFor(string characterName, int costumenumber)
    {
        // Prices are indexed directly by costume number, so costume 1 reads position 1, 1000 in
        // every table, and any number above 6 reads the last entry, 10000. Names not listed cost
        // 0.
        switch (characterName)
        {
            case "Mordecai":
                int[] tMordecai = new int[] { 500, 1000, 2000, 3000, 6000, 10000, 10000 };
                return tMordecai[Mathf.Min(tMordecai.Length - 1, costumenumber)];
                break;
            case "Rigby":
                int[] tRigby = new int[] { 500, 1000, 2000, 3000, 6000, 10000, 10000 };
                return tRigby[Mathf.Min(tRigby.Length - 1, costumenumber)];
                break;
            case "Pops":
                int[] tPops = new int[] { 500, 1000, 2000, 3000, 6000, 10000, 10000 };
                return tPops[Mathf.Min(tPops.Length - 1, costumenumber)];
                break;
            case "MuscleMan":
                // Some tables price position 2 at 3000 instead of 2000; the rest of each table is
                // the same.
                int[] tMM = new int[] { 500, 1000, 3000, 3000, 6000, 10000, 10000 };
                return tMM[Mathf.Min(tMM.Length - 1, costumenumber)];
                break;
            case "BabyDucks":
                int[] tBD = new int[] { 500, 1000, 2000, 3000, 6000, 10000, 10000 };
                return tBD[Mathf.Min(tBD.Length - 1, costumenumber)];
                break;
            case "Margaret":
                int[] tMarg = new int[] { 500, 1000, 2000, 3000, 6000, 10000, 10000 };
                return tMarg[Mathf.Min(tMarg.Length - 1, costumenumber)];
                break;
            case "Eileen":
                int[] tEil = new int[] { 500, 1000, 2000, 3000, 6000, 10000, 10000 };
                return tEil[Mathf.Min(tEil.Length - 1, costumenumber)];
                break;
            case "Benson":
                int[] tBenson = new int[] { 500, 1000, 3000, 3000, 6000, 10000, 10000 };
                return tBenson[Mathf.Min(tBenson.Length - 1, costumenumber)];
                break;
            case "Thomas":
                int[] tThomas = new int[] { 500, 1000, 2000, 3000, 6000, 10000, 10000 };
                return tThomas[Mathf.Min(tThomas.Length - 1, costumenumber)];
                break;
            case "Skips":
                int[] tSkips = new int[] { 500, 1000, 3000, 3000, 6000, 10000, 10000 };
                return tSkips[Mathf.Min(tSkips.Length - 1, costumenumber)];
                break;
            case "Guardian":
                int[] tGuardian = new int[] { 500, 1000, 2000, 3000, 6000, 10000, 10000 };
                return tGuardian[Mathf.Min(tGuardian.Length - 1, costumenumber)];
                break;
            case "Gary":
                int[] tGary = new int[] { 500, 1000, 3000, 3000, 6000, 10000, 10000 };
                return tGary[Mathf.Min(tGary.Length - 1, costumenumber)];
                break;
            case "HighFiveGhost":
                int[] tHighFiveGhost = new int[] { 500, 1000, 3000, 3000, 6000, 10000, 10000 };
                return tHighFiveGhost[Mathf.Min(tHighFiveGhost.Length - 1, costumenumber)];
                break;
            case "Death":
                int[] tDeath = new int[] { 500, 1000, 3000, 3000, 6000, 10000, 10000 };
                return tDeath[Mathf.Min(tDeath.Length - 1, costumenumber)];
                break;
            case "Techmo":
                int[] tTech = new int[] { 500, 1000, 3000, 3000, 6000, 10000, 10000 };
                return tTech[Mathf.Min(tTech.Length - 1, costumenumber)];
                break;
            default:
                return 0;
                
        }
    }

    public static int GetUpgradeCostFor(string characterName, int level)
    {
        // Level is clamped to 0 up to the character's maximum, then to at most 4, the last index
        // of the five-entry tables, so levels 4, 5 and above all read the final price. Example:
        // level 7 for a five-slot character becomes 5, then 4.
        level= Mathf.Max(0, Mathf.Min(GetMaxUpgradeLevelForCharacter( characterName ), level));
        if ( level > 4 ) level = 4;
        // Names not listed cost 0 at any level.
        switch (characterName)
        {
            case "Mordecai":
                int[] tMordecai = new int[] { 100, 250, 350, 500, 1000 };
                return tMordecai[level];
                break;
            case "Rigby":
                int[] tRigby = new int[] { 100, 250, 350, 500, 1000 };
                return tRigby[level];
                break;
            case "Pops":
                int[] tPops = new int[] { 200, 300, 400, 600, 1500 };
                return tPops[level];
                break;
            case "MuscleMan":
                int[] tMM = new int[] { 300, 400, 500, 600, 1500 };
                return tMM[level];
                break;
            case "BabyDucks":
                int[] tBD = new int[] { 200, 300, 400, 600, 1500 };
                return tBD[level];
                break;
            case "Margaret":
                int[] tMarg = new int[] { 200, 300, 400, 600, 1500 };
                return tMarg[level];
                break;
            case "Eileen":
                int[] tEil = new int[] { 200, 300, 400, 600, 1500 };
                return tEil[level];
                break;
            case "Benson":
                int[] tBenson = new int[] { 200, 400, 500, 600, 1500 };
                return tBenson[level];
                break;
            case "Thomas":
                int[] tThomas = new int[] { 200, 300, 400, 600, 1500 };
                return tThomas[level];
                break;
            case "Skips":
                int[] tSkips = new int[] { 300, 400, 500, 600, 1500 };
                return tSkips[level];
                break;
            case "Guardian":
                int[] tGuardian = new int[] { 400, 500, 600, 750, 2000};
                return tGuardian[level];
                break;
            case "Gary":
                int[] tGary = new int[] { 400, 500, 600, 750, 2000};
                return tGary[level];
                break;
            case "HighFiveGhost":
                int[] tHighFiveGhost = new int[] { 500, 600, 700, 800, 2500};
                return tHighFiveGhost[level];
                break;
            case "Death":
                int[] tDeath = new int[] { 500, 600, 700, 800, 2500};
                return tDeath[level];
                break;
            case "Techmo":
                int[] tTech = new int[] { 500, 600, 700, 800, 2500};
                return tTech[level];
                break;

            default:
                return 0;
        }
    }



    /// <summary>
    /// Returns three reward values for the given chapter and level; chapters 1 to 5 and levels 1 to
    /// 10 have entries, and each call builds a new array, so callers may change the one they get.
    /// </summary>
    public static int[] GetCoinRewardLevel(int chapterNumber, int levelNumber)
    {
        //Chapter 1 Stages:------------------------------------------------
        if (chapterNumber == 1)
        {
            if (levelNumber == 1)
            {

                return new int[] { 25, 25, 50 };
            }

            if (levelNumber == 2)
            {

                return new int[] { 25, 25, 50 };
            }

            if (levelNumber == 3)
            {

                return new int[] { 25, 25, 50 };
            }

            if (levelNumber == 4)
            {

                return new int[] { 25, 25, 50 };
            }

            if (levelNumber == 5)
            {

                return new int[] { 25, 25, 50 };
            }

            if (levelNumber == 6)
            {

                return new int[] { 25, 25, 50 };
            }
            
            if (levelNumber == 7)
            {

                return new int[] { 25, 25, 50 };
            }
            if (levelNumber == 8)
            {

                return new int[] { 25, 50, 75 };
            }

            if (levelNumber == 9)
            {

                return new int[] { 25, 50, 75 };
            }

            if (levelNumber == 10)
            {

                // The tenth level of each chapter carries the largest values of that chapter.
                return new int[] { 50, 150, 250 };
            }


        }

        //Chapter 2 Stages:------------------------------------------------
        if (chapterNumber == 2)
        {
            if (levelNumber == 1)
            {

                return new int[] { 50, 50, 100 };
            }

            if (levelNumber == 2)
            {

                return new int[] { 50, 50, 100 };
            }

            if (levelNumber == 3)
            {

                return new int[] { 50, 50, 100 };
            }

            if (levelNumber == 4)
            {

                return new int[] { 50, 50, 100 };
            }

            if (levelNumber == 5)
            {

                return new int[] { 50, 50, 100 };
            }

            if (levelNumber == 6)
            {

                return new int[] { 50, 50, 100 };
            }

            if (levelNumber == 7)
            {

                return new int[] { 50, 50, 100 };
            }
            if (levelNumber == 8)
            {

                return new int[] { 50, 50, 100 };
            }

            if (levelNumber == 9)
            {

                return new int[] { 50, 100, 150 };
            }

            if (levelNumber == 10)
            {

                return new int[] { 50, 200, 300 };
            }


        }

        //Chapter 3 Stages:------------------------------------------------
        if (chapterNumber == 3)
        {
            if (levelNumber == 1)
            {

                return new int[] { 50, 100, 150 };
            }
            if (levelNumber == 2)
            {

                return new int[] { 50, 100, 150 };
            }
            if (levelNumber == 3)
            {

                return new int[] { 50, 100, 150 };
            }
            if (levelNumber == 4)
            {

                return new int[] { 50, 100, 150 };
            }
            if (levelNumber == 5)
            {

                return new int[] { 50, 100, 150 };
            }
            if (levelNumber == 6)
            {

                return new int[] { 50, 100, 150 };
            }
            if (levelNumber == 7)
            {

                return new int[] { 50, 100, 150 };
            }
            if (levelNumber == 8)
            {

                return new int[] { 50, 100, 150 };
            }
            if (levelNumber == 9)
            {

                return new int[] { 50, 125, 175 };
            }

            if (levelNumber == 10)
            {

                return new int[] { 50, 200, 350 };
            }


        }

        //Chapter 4 Stages:------------------------------------------------
        if (chapterNumber == 4)
        {
            if (levelNumber == 1)
            {

                return new int[] { 50, 125, 175 };
            }

            if (levelNumber == 2)
            {

                return new int[] { 50, 125, 175 };
            }

            if (levelNumber == 3)
            {

                return new int[] { 50, 125, 175 };
            }

            if (levelNumber == 4)
            {

                return new int[] { 50, 125, 175 };
            }

            if (levelNumber == 5)
            {

                return new int[] { 50, 125, 175 };
            }

            if (levelNumber == 6)
            {

                return new int[] { 50, 125, 175 };
            }

            if (levelNumber == 7)
            {

                return new int[] { 50, 125, 175 };
            }
            if (levelNumber == 8)
            {

                return new int[] { 50, 125, 175 };
            }

            if (levelNumber == 9)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 10)
            {

                // From chapter 4 on, the first value of level 10 also rises, to 100.
                return new int[] { 100, 250, 400 };
            }


        }

        //Chapter 5 Stages:------------------------------------------------
        if (chapterNumber == 5)
        {
            if (levelNumber == 1)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 2)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 3)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 4)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 5)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 6)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 7)
            {

                return new int[] { 50, 150, 200 };
            }
            if (levelNumber == 8)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 9)
            {

                return new int[] { 50, 150, 200 };
            }

            if (levelNumber == 10)
            {

                return new int[] { 100, 300, 450 };
            }


        }

        // Fallback for any chapter or level not matched above, 0 and negative numbers included.
        return new int[] { 999, 999, 999 };

    }
}
