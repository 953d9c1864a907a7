/*
 * Builds analytics payloads from the current game state and hands each one to the EventManager
 * found through ServiceLocator. Each Send method fills a fresh AdjustCustomEventParams with keys
 * from the nested Param class and with values read from KitchenManager, KitchenManagerUtility,
 * gameManager's analytic data and this class's static fields. Methods outside the Adjust 2.0
 * region add wider snapshots of level and inventory but never set eventName. Every payload built
 * in the Adjust 2.0 region gets an eventName from AnalyticsEventType before it is propagated.
 * Awake fills the static session number and network status; before it runs they keep their initial
 * values. One-time and counted events keep flags and counters in PlayerPrefsEx, keyed by the event
 * type's name.
 */
using UnityEngine;
namespace LorviRa;
using System;
using LorviRa.Overlay;
using LorviRa.Overlay.Analytics;
using TelreTro;

/// <summary>
/// Every sender is static, so callers need no instance; the component only matters through Awake,
/// which fills the shared static state.
/// </summary>
public class AnalyticsManager : Base
{
    /// <summary>
    /// String constants for event names. The senders below take their names as AnalyticsEventType
    /// values, and only powerUp is read in this class, as a Debug.Log message.
    /// </summary>
    public static class Event
    {
        #region Scenes

        public static readonly string appOpen = "App_Open";
        public static readonly string appLoad = "App_Load";
        public static readonly string appClose = "App_Close";
        public static readonly string gameStart = "Game_Start";
        public static readonly string tutorial = "Tutorial";
        public static readonly string map = "Map";
        public static readonly string stage = "Stage";
        public static readonly string book = "Book";
        public static readonly string ad = "Ad";
        public static readonly string kitchen = "Kitchen";
        public static readonly string result = "Result";
        public static readonly string energy = "Energy";
        public static readonly string gold = "Gold";
        public static readonly string gem = "Gem";
        public static readonly string userSnapshot = "User_Snapshot";
        public static readonly string chefgram = "Chefgram";
        public static readonly string dinnerTable = "TableDinner";
        public static readonly string shop = "Shop";
        public static readonly string purchases = "Purchases";
        public static readonly string upgrade = "Upgrade";
        public static readonly string itemShop = "Item_Shop";
        public static readonly string resource = "Resource";
        public static readonly string powerUp = "PowerUp";
        public static readonly string levelUp = "LevelUp";
        public static readonly string lowEnergy = "LowEnergy";
        public static readonly string rateUs = "RateUs";
        public static readonly string setting = "Setting";
        public static readonly string pause = "Kitchen_Pause";
        public static readonly string dailyReward = "Daily reward";

        #endregion
    }

    /// <summary>
    /// Key names for payload entries. Several values match Event names ("Energy", "Gold", "Stage",
    /// "Result", "Ad"), but the two classes are used separately: these strings become keys inside a
    /// payload, not event names.
    /// </summary>
    public static class Param
    {
        #region Event Params

        public static readonly string session = "Session";
        public static readonly string sessionTime = "Session_Time";
        public static readonly string playerLevel = "Player_Level";
        public static readonly string stageNumber = "Stage_Number";
        public static readonly string xp = "Xp";
        public static readonly string type = "Type";
        public static readonly string type2 = "Type2";
        public static readonly string action = "Action";
        public static readonly string energy = "Energy";
        public static readonly string star = "Star";
        public static readonly string gold = "Gold";
        public static readonly string stage = "Stage";
        public static readonly string cost = "Cost";
        public static readonly string result = "Result";
        public static readonly string state = "State";
        public static readonly string installTimeDate = "Install_Time_Date";
        public static readonly string internetStatusParam = "Internet_Status";
        public static readonly string timeInShop = "Time_In_Shop";
        public static readonly string details = "detail";
        public static readonly string amount = "amount";
        public static readonly string reward = "Reward";
        public static readonly string matchId = "MatchID";
        public static readonly string ad = "Ad";
        public static readonly string timeInGame = "Time_In_Game";
        public static readonly string itemKitchen = "Item_Kitchen";
        public static readonly string amountPurchase = "Amount_Purchase";
        public static readonly string tutorialTime = "Tutorial_Time";
        public static readonly string stageLevel = "StageLevel";
        public static readonly string amountEnergy = "AmountEnergy";
        public static readonly string secondChance = "secondChance";
        public static readonly string source = "Source";
        public static readonly string item = "item";
        public static readonly string timeInPage = "time_in_page";
        public static readonly string dailyRewardFullIndex = "full_index";

        #endregion
    }

    /// <summary>
    /// Stays 0 until Awake runs, and becomes 1 or more once it has; SessionNumber() and the
    /// snapshot and low-energy senders read it.
    /// </summary>
    public static int sessionNumber = 0;
    public bool enableLog = false;
    /// <summary>
    /// Static copy of the inspector flag enableLog, so static code can see it; it is set only in
    /// Awake.
    /// </summary>
    static bool isLogEnabled = false;
    public static int tutorialLastStepId = 100;
    /// <summary>
    /// Starts as "no_data" and is overwritten in Awake; events sent before Awake report this value.
    /// </summary>
    public static string internetStatus = "no_data";

    /// <summary>
    /// Runs once per instance. A second instance would bump the persisted session counter again.
    /// </summary>
    void Awake()
    {
        // Copies the per-instance inspector value into the static flag.
        isLogEnabled = enableLog;
        
        // On first launch GetInt returns the default 0, so the session number becomes 1; a stored
        // value of 7 gives 8, which is written back at once so the next launch sees it.
        sessionNumber = PlayerPrefsEx.GetInt("dtd_session_number", 0) + 1;
        PlayerPrefsEx.SetInt("dtd_session_number", sessionNumber);
        
        // Reachability is read once here, so internetStatus reflects startup and does not follow
        // later network changes. A value outside the three cases leaves the previous status in
        // place.
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                internetStatus = "no_data";
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                internetStatus = "data";
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                internetStatus = "wifi";
                break;
        }
        
        Debug.Log("Internet Status: " + internetStatus);
    }

    /// <summary>
    /// Returns a new, empty params object on each call, so no entries carry over between events.
    /// </summary>
    static AdjustCustomEventParams EventParamsBase()
    {
        var e = new AdjustCustomEventParams();
        return e;
    }

    #region REL 1.1

    /// <summary>
    /// Attaches a snapshot of max played stage, XP, energy and gold_gem to the caller's type and
    /// state. eventName and paramAmount are not placed into the payload.
    /// </summary>
    public static void SendMainMenuEvent(string eventName, string paramType, string paramAmount = null,
        string paramState = "null")
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.stageNumber, KitchenManagerUtility.GetMaxPlayedLevelIndexStr());
        eventParams.AddParam(Param.xp, KitchenManagerUtility.GetXpInventory());
        eventParams.AddParam(Param.energy, Energy());
        eventParams.AddParam(Param.gold, GoldGem());
        // A null type becomes the literal string "null", matching paramState's default, so the
        // Type key always carries a non-null string.
        eventParams.AddParam(Param.type, paramType == null ? "null" : paramType);
        eventParams.AddParam(Param.state, paramState);
        eventParams.AddParam(Param.internetStatusParam, internetStatus);
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    //ads
    public static void SendAdEvent(string state, string type, string reward, string adNetwork)
    {
        // The Amount entry is the running ad-watch count from analyticData, not a value passed in.
        var eventParams = EventParamsBase();
        eventParams.AddParam("Amount", gameManager.analyticData.adWatched.ToString());
        eventParams.AddParam(Param.state, state);
        eventParams.AddParam(Param.type, type);
        eventParams.AddParam("Reward", reward);
        eventParams.AddParam("AdNetwork", adNetwork);
        // Sends the "null" string when no level is loaded; otherwise levelIndex and star joined by
        // "_", so level 4 with 2 stars gives "4_2".
        eventParams.AddParam(Param.stageLevel,
            KitchenManager.level == null
                ? "null"
                : KitchenManager.level.levelRef.levelIndex + "_" + KitchenManager.level.levelConfig.star);
        eventParams.AddParam(Param.internetStatusParam, internetStatus);
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Unlike SendTutorialEventAdjust, this adds player progress and falls back to "0" star and
    /// stage when no kitchen level is loaded.
    /// </summary>
    public static void SendTutorialEvent(int tutorialId, string tutorialTime)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.stageNumber, KitchenManagerUtility.GetMaxPlayedLevelIndexStr());
        eventParams.AddParam(Param.xp, KitchenManagerUtility.GetXpInventory());
        // This guard lets tutorial steps report outside a kitchen level; both Star and Stage get
        // "0" in that case.
        if (KitchenManager.level != null)
        {
            eventParams.AddParam(Param.star, KitchenManager.level.levelConfig.star);
            eventParams.AddParam(Param.stage, KitchenManager.level.levelRef.levelIndex.ToString());
        }
        else
        {
            eventParams.AddParam(Param.star, "0");
            eventParams.AddParam(Param.stage, "0");
        }

        eventParams.AddParam(Param.type, tutorialId.ToString());
        eventParams.AddParam(Param.tutorialTime, tutorialTime);
        eventParams.AddParam(Param.internetStatusParam, internetStatus);

        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    // Kitchen

    public static void SendKitchenEvent(string paramTimeInGame, string paramType, string paramStar, string action)
    {
        // Expects KitchenManager.level to be set, since the stage index is read without a null
        // check.
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.timeInGame, paramTimeInGame);
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.star, paramStar);
        eventParams.AddParam(Param.stage, KitchenManager.level.levelRef.levelIndex.ToString());
        eventParams.AddParam(Param.action, action);
        eventParams.AddParam(Param.matchId, gameManager.analyticData.matchId.ToString());
        eventParams.AddParam(Param.internetStatusParam, internetStatus);
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Also requires a loaded KitchenManager.level. Here the level index goes under Stage_Number,
    /// while SendKitchenEvent puts it under Stage.
    /// </summary>
    public static void SendResultEvent(string action, string paramStar, string secondChanceUsage, string paramTimeInKitchen,
        string paramReward, string paramType)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.secondChance, secondChanceUsage);
        eventParams.AddParam(Param.action, action);
        eventParams.AddParam(Param.star, paramStar);
        eventParams.AddParam(Param.stageNumber, KitchenManager.level.levelRef.levelIndex.ToString());
        eventParams.AddParam(Param.timeInGame, paramTimeInKitchen);
        eventParams.AddParam(Param.type, paramType);
        // Joins the match id with the inventory converter summary, so one value ties the result to
        // the kitchen setup in use.
        eventParams.AddParam(Param.matchId,
            gameManager.analyticData.matchId + "_" + gameManager.inventoryModel.GetAnalyticalConvertorDatas());
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    #endregion

    #region Parameters

    /// <summary>
    /// Time.time counts seconds since the app started, rounded up, so 12.3 seconds gives 13.
    /// </summary>
    public static double SessionDuration()
    {
        return Math.Ceiling(Time.time);
    }

    public static string StageNumber()
    {
        return KitchenManagerUtility.GetMaxPlayedLevelIndexStr();
    }

    public static string XP()
    {
        return KitchenManagerUtility.GetXpInventory();
    }

    public static string Energy()
    {
        return KitchenManagerUtility.GetEnergyInventory();
    }

    /// <summary>
    /// Joins two inventory values with "_", for example "150_7"; several senders below build the
    /// same string inline under the Gold key.
    /// </summary>
    public static string GoldGem()
    {
        return KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory();
    }

    public static string Gold()
    {
        return KitchenManagerUtility.GetGoldInventory();
    }

    public static string Gem()
    {
        return KitchenManagerUtility.GetGemInventory();
    }

    /// <summary>
    /// Reports numberFound of the first mega ingredient only, and "0" when the list is empty, so
    /// the index read cannot go out of range.
    /// </summary>
    public static string Salt()
    {
        if (gameManager.player.megaIngredients.Count > 0)
            return gameManager.player.megaIngredients[0].numberFound.ToString();
        return "0";
    }

    public static string MatchId()
    {
        return gameManager.analyticData.matchId.ToString();
    }

    public static string SessionNumber()
    {
        return sessionNumber.ToString();
    }

    /// <summary>
    /// String form of SessionDuration, for example "13" after 12.3 seconds.
    /// </summary>
    public static string SessionTime()
    {
        return Math.Ceiling(Time.time).ToString();
    }

    /// <summary>
    /// Builds a fuller profile than the other senders: session count, play time, player level,
    /// kitchen items, stars, match id, kitchen time and purchase count.
    /// </summary>
    public static void SendUserSnapshotEvent()
    {
        var eventParams = new AdjustCustomEventParams();
        eventParams.AddParam(Param.session, sessionNumber.ToString());
        // Combines the stored session time with the seconds elapsed since startup, rounded up.
        eventParams.AddParam(Param.sessionTime,
            (gameManager.analyticData.timeInSession + Math.Ceiling(Time.time)).ToString());
        eventParams.AddParam(Param.playerLevel, gameManager.player.level.ToString());
        eventParams.AddParam(Param.stageNumber, KitchenManagerUtility.GetMaxPlayedLevelIndexStr());
        eventParams.AddParam(Param.itemKitchen, gameManager.inventoryModel.GetAnalyticalConvertorDatas());
        eventParams.AddParam(Param.star, gameManager.analyticData.starsEarned.ToString());
        // The Stage key here carries the match id, not a level index.
        eventParams.AddParam(Param.stage, gameManager.analyticData.matchId.ToString());
        eventParams.AddParam(Param.timeInGame, gameManager.analyticData.timeInKitchen.ToString());
        eventParams.AddParam(Param.amountPurchase, gameManager.analyticData.amountPurchase.ToString());
        eventParams.AddParam(Param.internetStatusParam, internetStatus);

        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Reads star and level index straight from KitchenManager.level, so it must only be called
    /// while a level is loaded.
    /// </summary>
    public static void SendDinnerTableEvent(string paramCost, string paramType, string paramAction, string paramResult)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.cost, paramCost);
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.star, KitchenManager.level.levelConfig.star.ToString());
        eventParams.AddParam(Param.stageNumber, KitchenManager.level.levelRef.levelIndex.ToString());
        eventParams.AddParam(Param.action, paramAction);
        eventParams.AddParam(Param.result, paramResult);
        eventParams.AddParam(Param.internetStatusParam, internetStatus);

        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Each shop sender puts "maxStage_matchId" under Stage_Number and the time spent in the shop
    /// from State_Shop.ShopTimer under Time_In_Shop.
    /// </summary>
    public static void SendShopRoomEvent(string paramAction, string paramType)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.stageNumber,
            KitchenManagerUtility.GetMaxPlayedLevelIndexStr() + "_" + gameManager.analyticData.matchId);
        // ShopTimer is read at send time, so the value is the time spent in the shop up to this
        // call.
        eventParams.AddParam(Param.timeInShop, State_Shop.ShopTimer);
        eventParams.AddParam(Param.gold,
            KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory());
        eventParams.AddParam(Param.action, paramAction);
        eventParams.AddParam(Param.type, paramType);

        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Same shop snapshot as SendShopRoomEvent, plus cost, converter type and the item's upgrade
    /// level.
    /// </summary>
    public static void SendShopUpgradeEvent(string costParam, string paramAction, string paramConvertorType,
        int paramLevelUnitItem)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.stageNumber,
            KitchenManagerUtility.GetMaxPlayedLevelIndexStr() + "_" + gameManager.analyticData.matchId);
        eventParams.AddParam(Param.cost, costParam);
        eventParams.AddParam(Param.timeInShop, State_Shop.ShopTimer);
        eventParams.AddParam(Param.gold,
            KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory());
        eventParams.AddParam(Param.action, paramAction);
        eventParams.AddParam(Param.type, paramConvertorType);
        // The int level is turned into a string under the detail key.
        eventParams.AddParam(Param.details, paramLevelUnitItem.ToString());

        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Shares its layout with SendShopUpgradeEvent; here the detail key holds the caller's item
    /// type string.
    /// </summary>
    public static void SendShopItemEvent(string costParam, string paramAction, string paramConvertorType,
        string paramType)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.stageNumber,
            KitchenManagerUtility.GetMaxPlayedLevelIndexStr() + "_" + gameManager.analyticData.matchId);
        eventParams.AddParam(Param.cost, costParam);
        eventParams.AddParam(Param.timeInShop, State_Shop.ShopTimer);
        eventParams.AddParam(Param.gold,
            KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory());
        eventParams.AddParam(Param.action, paramAction);
        eventParams.AddParam(Param.type, paramConvertorType);
        eventParams.AddParam(Param.details, paramType);

        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Same shop snapshot again, with caller-supplied type and details for resource purchases.
    /// </summary>
    public static void SendShopResourceEvent(string costParam, string paramAction, string paramType,
        string paramDetails)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.stageNumber,
            KitchenManagerUtility.GetMaxPlayedLevelIndexStr() + "_" + gameManager.analyticData.matchId);
        eventParams.AddParam(Param.cost, costParam);
        eventParams.AddParam(Param.timeInShop, State_Shop.ShopTimer);
        eventParams.AddParam(Param.gold,
            KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory());
        eventParams.AddParam(Param.action, paramAction);
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.details, paramDetails);

        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Unlike the other shop senders, this reads stage and star from the live KitchenManager.level,
    /// so a level must be loaded. It also logs the powerUp event name.
    /// </summary>
    public static void SendShopPowerUpEvent(string costParam, string paramAction, string paramType, string paramState)
    {
        Debug.Log(AnalyticsManager.Event.powerUp);
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.stageNumber, KitchenManager.level.levelRef.levelIndex.ToString());
        eventParams.AddParam(Param.star, KitchenManager.level.levelConfig.star.ToString());
        eventParams.AddParam(Param.cost, costParam);
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.gold,
            KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory());
        eventParams.AddParam(Param.action, paramAction);
        eventParams.AddParam(Param.state, paramState);
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Stage holds the last won level and its stars, "lastLevel_lastStar", while Stage_Number holds
    /// the highest stage played.
    /// </summary>
    public static void SendLevelUpEvent(string paramType, string paramReward)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.stageNumber, KitchenManagerUtility.GetMaxPlayedLevelIndexStr());
        // For example, last level 12 won with 3 stars gives "12_3".
        eventParams.AddParam(Param.stage, gameManager.analyticData.lastLevelWon + "_" + gameManager.analyticData.lastStarWon);
        eventParams.AddParam(Param.energy, KitchenManagerUtility.GetEnergyInventory());
        eventParams.AddParam(Param.gold,
            KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory());
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.reward, paramReward);
        eventParams.AddParam(Param.internetStatusParam, internetStatus);
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Passing the literal string "null", not a null reference, makes the stage fall back to the
    /// max played level. eventName is not placed into the payload.
    /// </summary>
    public static void SendSinkResourceEvent(string eventName, string paramType, string paramAmount,
        string stageNumberParam)
    {
        var eventParams = EventParamsBase();
        // Only an exact "null" string triggers the fallback; a real null reference is passed on
        // unchanged.
        if (stageNumberParam == "null")
        {
            stageNumberParam = KitchenManagerUtility.GetMaxPlayedLevelIndexStr();
        }

        eventParams.AddParam(Param.stageNumber, stageNumberParam);
        eventParams.AddParam(Param.xp, KitchenManagerUtility.GetXpInventory());
        eventParams.AddParam(Param.energy, KitchenManagerUtility.GetEnergyInventory());
        eventParams.AddParam(Param.gold,
            KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory());
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.amount, paramAmount);
        eventParams.AddParam(Param.internetStatusParam, internetStatus);
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Starts with the same session, time and level prefix as SendUserSnapshotEvent, then adds the
    /// caller's energy context under AmountEnergy.
    /// </summary>
    public static void SendLowEnergyEvent(string paramAction, string paramStar, string paramStage, string paramType,
        string paramAmount, string paramDetails)
    {
        var eventParams = new AdjustCustomEventParams();
        eventParams.AddParam(Param.session, sessionNumber.ToString());
        eventParams.AddParam(Param.sessionTime,
            (gameManager.analyticData.timeInSession + Math.Ceiling(Time.time)).ToString());
        eventParams.AddParam(Param.playerLevel, gameManager.player.level.ToString());
        eventParams.AddParam(Param.stageNumber, KitchenManagerUtility.GetMaxPlayedLevelIndexStr());
        eventParams.AddParam(Param.action, paramAction);
        eventParams.AddParam(Param.star, paramStar);
        eventParams.AddParam(Param.stage, paramStage);
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.amountEnergy, paramAmount);
        eventParams.AddParam(Param.details, paramDetails);
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// The stage key carries a label built from the last win, and the player's rating goes under
    /// the Star key.
    /// </summary>
    public static void SendRateUsEvent(string paramAction, string paramRateStar)
    {
        var eventParams = EventParamsBase();
        // Last level 12 won with 3 stars gives "Stage12_Star3".
        var stageNumberParam = "Stage" + gameManager.analyticData.lastLevelWon.ToString() + "_Star" +
                               gameManager.analyticData.lastStarWon.ToString();
        eventParams.AddParam(Param.stageNumber, stageNumberParam);
        eventParams.AddParam(Param.xp, KitchenManagerUtility.GetXpInventory());
        eventParams.AddParam(Param.energy, KitchenManagerUtility.GetEnergyInventory());
        eventParams.AddParam(Param.gold,
            KitchenManagerUtility.GetGoldInventory() + "_" + KitchenManagerUtility.GetGemInventory());
        eventParams.AddParam(Param.action, paramAction);
        eventParams.AddParam("null", "null");
        eventParams.AddParam(Param.star, paramRateStar);

        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    #endregion

    #region DTD Analytics

    public static void TrackPurchaseEvent(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
    {
    }

    public static void LevelUpEvent(int level)
    {

    }

    #endregion

    #region Adjust 2.0

    /// <summary>
    /// Each optional argument is passed to AddParam as given, so an omitted one is still added with
    /// a null value.
    /// </summary>
    public static void SendMainMenuEventAdjust(AnalyticsEventType eventName, string paramType = null, string paramItem = null, string paramDetail = null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.item, paramItem);
        eventParams.AddParam(Param.details, paramDetail);
        eventParams.eventName = eventName;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// The caller's action string is stored under the Source key.
    /// </summary>
    public static void SendShopRoomEventAdjust(AnalyticsEventType evType, string paramAction, string paramType)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.source, paramAction);
        eventParams.AddParam(Param.type, paramType);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Cost is stored under amount and the upgrade level under type; the default level 0 gives "0".
    /// </summary>
    public static void SendShopUpgradeEventAdjust(AnalyticsEventType evType, string costParam, string paramAction,
        string paramConvertorType = null, int paramLevelUnitItem = 0)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.amount, costParam);
        eventParams.AddParam(Param.source, paramAction);
        eventParams.AddParam(Param.item, paramConvertorType);
        eventParams.AddParam(Param.type, paramLevelUnitItem.ToString());
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// All four values come from the caller, and the two optional ones are added as null when
    /// omitted.
    /// </summary>
    public static void SendShopResourceEventAdjust(AnalyticsEventType evType, string detail, string source, string type = null, string amount = null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.details, detail);
        eventParams.AddParam(Param.source, source);
        eventParams.AddParam(Param.type, type);
        eventParams.AddParam(Param.amount, amount);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }


    /// <summary>
    /// price is an int divided by 10000 as a float.
    /// </summary>
    public static void SendShopRealMoneyEventAdjust(AnalyticsEventType evType, string detail, int price, string type)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.details, detail);
        // The value is formatted with the invariant culture, so a dot is always the decimal
        // separator.
        eventParams.AddParam("revenue", (price / 10000f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        // amount carries the same string as revenue; for example, price 49900 gives 4.99, sent as
        // "4.99".
        eventParams.AddParam(Param.amount, (price / 10000f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        eventParams.AddParam(Param.type, type);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Builds a fresh params object directly rather than through EventParamsBase, with the same
    /// result, an empty payload.
    /// </summary>
    public static void SendLowEnergyEventAdjust(AnalyticsEventType evType, string paramType, string paramAmount, string paramSource = null)
    {
        var eventParams = new AdjustCustomEventParams();
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.amount, paramAmount);
        eventParams.AddParam(Param.source, paramSource);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// paramState goes under type and the cost under amount; the powerUp event name is also logged.
    /// </summary>
    public static void SendShopPowerUpEventAdjust(AnalyticsEventType evType, string costAmountParam, string paramName, string paramState = null)
    {
        Debug.Log(Event.powerUp);
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.type, paramState);
        eventParams.AddParam(Param.item, paramName);
        eventParams.AddParam(Param.amount, costAmountParam);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// The star rating goes under the amount key in this version.
    /// </summary>
    public static void SendRateUsEventAdjust(AnalyticsEventType evType, string paramType, string paramRateStar)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.amount, paramRateStar);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// After sending its own event, a BookShopRecipe call also tries the one-time
    /// TutorialCookingFirstMegarecipe event.
    /// </summary>
    public static void SendCookingBookEventsAdjust(AnalyticsEventType evType, string paramState = null,string source=null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.item, paramState);
        eventParams.AddParam(Param.source, source);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
        // SendFirstTimeEventAdjust checks a stored flag, so only the first BookShopRecipe call on
        // this device sends the follow-up event.
        if (evType == AnalyticsEventType.BookShopRecipe)
            SendFirstTimeEventAdjust(AnalyticsEventType.TutorialCookingFirstMegarecipe,null, null);
    }
    
    /// <summary>
    /// Sends a TutorialStep event for every id, carrying the id under both activity_step and type,
    /// with the time under time_in_page.
    /// </summary>
    public static void SendTutorialEventAdjust(int tutorialId, string tutorialTime)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam("activity_step", tutorialId.ToString());
        eventParams.AddParam(Param.type, tutorialId.ToString());
        eventParams.AddParam(Param.timeInPage, tutorialTime);
        eventParams.eventName = AnalyticsEventType.TutorialStep;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);

        // May send a second event when the id matches a listed milestone step; the two events
        // share type and time_in_page values.
        CheckForTutorialEvent(tutorialId, tutorialTime);
    }

    /// <summary>
    /// The amount is the running ad-watch count from analyticData, and the ad network goes under
    /// activity_source.
    /// </summary>
    public static void SendAdEventAdjust(AnalyticsEventType evType, string state, string adNetwork)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.amount, gameManager.analyticData.adWatched.ToString());
        eventParams.AddParam(Param.type, state);
        eventParams.AddParam("activity_source", adNetwork);
        
        // Source is added only when an ad model exists, so payloads sent without one lack that
        // key.
        if (gameManager.adModel != null)
        {
            eventParams.AddParam(Param.source, gameManager.adModel.sourcePage);
        }
        
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Carries only the reward string; the event type gives the context.
    /// </summary>
    public static void SendLevelUpEventAdjust(AnalyticsEventType evType, string paramReward)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.reward, paramReward);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// The reward is stored under the amount key.
    /// </summary>
    public static void SendResultEventAdjust(AnalyticsEventType evType, string paramReward, string paramType = null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.amount, paramReward);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Under time_in_game this sends the shop timer, not a kitchen time.
    /// </summary>
    public static void SendShopItemEventAdjust(AnalyticsEventType evType, string costParam, string paramConvertorType, string itemParam,
        string itemName = null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.amount, costParam);
        // ShopTimer is read at send time, so it reflects time in the shop up to this call.
        eventParams.AddParam(Param.timeInGame, State_Shop.ShopTimer);
        eventParams.AddParam(Param.type, paramConvertorType);
        eventParams.AddParam(Param.item, itemParam);
        eventParams.AddParam("item_name", itemName);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Always sends SinkAndSource; currency_name tells the resources apart, and the detail goes
    /// under type.
    /// </summary>
    public static void SendSinkResourceEventAdjust(string currency_name, string paramType, string paramAmount, string paramDetail = null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam("activity_source", paramType);
        eventParams.AddParam(Param.amount, paramAmount);
        eventParams.AddParam(Param.type, paramDetail);
        eventParams.AddParam("currency_name", currency_name);
        eventParams.eventName = AnalyticsEventType.SinkAndSource;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }

    /// <summary>
    /// Only type, item and item_type are added; action is not placed into the payload.
    /// </summary>
    public static void SendKitchenEventAdjust(AnalyticsEventType evType, string paramType = null, string action = null, string item=null, string itemType = null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.item, item);
        eventParams.AddParam("item_type", itemType);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }
    /// <summary>
    /// Three caller values go under amount, details and item.
    /// </summary>
    public static void SendOnDemandPurchaseEventAdjust(AnalyticsEventType evType, string paramItem, string paramAmount, string paramDetail )
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.amount, paramAmount);
        eventParams.AddParam(Param.details, paramDetail);
        eventParams.AddParam(Param.item, paramItem);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }
    
    /// <summary>
    /// A catch-all with five optional keys; each one is added even when null.
    /// </summary>
    public static void SendGenericEventAdjust(AnalyticsEventType evType, string paramType = null, string paramSource = null, string paramItem = null,string paramAmount = null, string paramDetail = null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.type, paramType);
        eventParams.AddParam(Param.source, paramSource);
        eventParams.AddParam(Param.item, paramItem);
        eventParams.AddParam(Param.amount, paramAmount);
        eventParams.AddParam(Param.details, paramDetail);
        eventParams.eventName = evType;
        ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
    }
    
    /// <summary>
    /// Sends at most once per device for each event type, using a PlayerPrefsEx flag named after
    /// the enum value.
    /// </summary>
    public static void SendFirstTimeEventAdjust(AnalyticsEventType evType, string paramType = null, string paramAmount = null)
    {
        // The flag shares the PlayerPrefsEx store with the session counter and the PvP match
        // counter, so keys are told apart only by the enum name.
        if (PlayerPrefsEx.GetInt(evType.ToString(), 0) == 0)
        {
            var eventParams = EventParamsBase();
            eventParams.AddParam(Param.type, paramType);
            eventParams.AddParam(Param.amount, paramAmount);
            eventParams.eventName = evType;
            ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
            // The flag is set after Propagate, so an exception thrown during propagation leaves it
            // 0 and a later call tries again.
            PlayerPrefsEx.SetInt(evType.ToString(), 1);
        }
    }

    /// <summary>
    /// The event type passes through GetPvpEventType, which may replace it with a milestone type or
    /// with NONE; NONE sends nothing.
    /// </summary>
    public static void SendPvpEventAdjust(AnalyticsEventType evType, string detail = null)
    {
        var eventParams = EventParamsBase();
        eventParams.AddParam(Param.details, detail);
        // For PvpMatch this call increments the stored match count as a side effect, even when
        // nothing is sent afterwards.
        evType = GetPvpEventType(evType);
        if (evType != AnalyticsEventType.NONE)
        {
            eventParams.eventName = evType;
            ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
        }
    }

    /// <summary>
    /// Maps specific tutorial step ids to milestone event types; any other id leaves NONE, and no
    /// extra event is sent.
    /// </summary>
    private static void CheckForTutorialEvent(int tutorialId, string tutorialTime)
    {
        var evType = AnalyticsEventType.NONE;
        // Each listed id maps to exactly one milestone type; an id missing from the list still
        // gets its TutorialStep event from the caller.
        switch (tutorialId)
        {
            case 1012100:
            {
                evType = AnalyticsEventType.TutorialStart;
                break;
            }
            case 101902:
            {
                evType = AnalyticsEventType.TutorialFinish;
                break;
            }
            case 1012117:
            {
                evType = AnalyticsEventType.TutorialStage_1;
                break;
            }
            case 1012224:
            {
                evType = AnalyticsEventType.TutorialStage_2;
                break;
            }
            case 10123011:
            {
                evType = AnalyticsEventType.TutorialStage_3;
                break;
            }
            case 1012521:
            { 
                evType = AnalyticsEventType.TutorialStage_4;
                break;
            }
            case 101603:
            {
                evType = AnalyticsEventType.TutorialStage_5;
                break;
            }
            case 1012705:
            {
                evType = AnalyticsEventType.TutorialStage_6;
                break;
            }
            case 101813:
            {
                evType = AnalyticsEventType.TutorialStage_7;
                break;
            }
            case 101809:
            {
                evType = AnalyticsEventType.TutorialPotUpgrade;
                break;
            }
        }
        
        // The milestone event carries the same type and time_in_page values as the TutorialStep
        // event sent just before it.
        if (evType != AnalyticsEventType.NONE)
        {
            var eventParams = EventParamsBase();
            eventParams.AddParam(Param.type, tutorialId.ToString());
            eventParams.AddParam(Param.timeInPage, tutorialTime);
            eventParams.eventName = evType;
            ServiceLocator.Find<EventManager>().Propagate(eventParams, null);
        }
    }

    /// <summary>
    /// Any type other than PvpMatch is returned unchanged, with no stored state touched.
    /// </summary>
    private static AnalyticsEventType GetPvpEventType(AnalyticsEventType evType)
    {
        if (evType == AnalyticsEventType.PvpMatch)
        {
            // The running match count lives under the PvpMatch enum name and starts from 0 when
            // nothing is stored yet.
            var matchCount = PlayerPrefsEx.GetInt(AnalyticsEventType.PvpMatch.ToString(), 0) + 1;
            // On the first match the one-time FirstPvpMatch event is sent instead, and NONE stops
            // a plain PvpMatch event from being sent as well.
            if (matchCount == 1)
            {
                SendFirstTimeEventAdjust(AnalyticsEventType.FirstPvpMatch);
                PlayerPrefsEx.SetInt(AnalyticsEventType.PvpMatch.ToString(), matchCount);
                return AnalyticsEventType.NONE;
            }

            // Only counts 5, 10, 15 and 20 become milestone types; a count of 2 or 21 keeps
            // PvpMatch, so a plain match event is sent.
            if (matchCount == 5)
            {
                evType = AnalyticsEventType.PvpMatch5;
            }
            else if (matchCount == 10)
            {
                evType = AnalyticsEventType.PvpMatch10;
            }
            else if (matchCount == 15)
            {
                evType = AnalyticsEventType.PvpMatch15;
            }
            else if (matchCount == 20)
            {
                evType = AnalyticsEventType.PvpMatch20;
            }

            // The count is saved on every PvpMatch call after the first, so a milestone fires once
            // when its count is reached.
            PlayerPrefsEx.SetInt(AnalyticsEventType.PvpMatch.ToString(), matchCount);
        }

        // Returns the input type, a milestone type, or NONE from the first-match branch.
        return evType;
    }
    
    #endregion
}
