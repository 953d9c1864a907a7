/*
 * Numbers the analytics events in blocks by screen, usually ten or so values to a block, with free
 * numbers between some blocks. Because the timer is picked by number alone, where a member sits
 * decides its timer, whatever its name says.
 */
namespace LorviRa
{
    /// <summary>
    /// Analytics event names. The numbers matter: AdjustScriptableObject gives shop events
    /// (21-39, 101, 102, 191-199) the shop timer and tutorial events (91-99) the tutorial timer;
    /// every other number gets the match timer. Keep numbers stable when adding members.
    /// </summary>
    public enum AnalyticsEventType
    {
        /// <summary>
        /// Zero is what an unset field or default(AnalyticsEventType) holds, so an uninitialised
        /// event reads as NONE.
        /// </summary>
        NONE = 0,

        // App
        AppOpen = 1,
        AppLoad = 2,
        AppClose = 3,
        GameStart = 4,

        // Map
        MapStage = 5,
        /// <summary>
        /// Map values run from 5 to 12; 13 to 20 are free, and the shop block starts at 21.
        /// </summary>
        MapXp = 6,
        MapShop = 7,
        MapBook = 8,
        MapEnergy = 9,
        MapGem = 10,
        MapGold = 11,
        MapNavigate = 12,

        // Shop (shop timer)
        ShopOpen = 21,
        /// <summary>
        /// Every value from 21 to 39 is in the shop timer set, so a new member at 40 would get the
        /// match timer.
        /// </summary>
        ShopItemOpen = 22,
        ShopItemCategory = 23,
        ShopItemSelect = 24,
        ShopItemSelectBack = 25,
        ShopItemPurchase = 26,
        ShopItemFail = 27,
        ShopItemClose = 28,
        ShopItemNullTap = 29,
        ShopUpgradeSelect = 30,
        ShopUpgradeClose = 31,
        ShopResourceOpen = 32,
        ShopResourceCategory = 33,
        ShopResourcePackage = 34,
        ShopResourceBuy = 35,
        ShopResourceFailed = 36,
        ShopResourceClose = 37,
        ShopPurchaseSucceed = 38,
        ShopPurchaseFailed = 39,

        // Stage popup
        StagePopReward = 41,
        /// <summary>
        /// Stage popup values 41 to 49 are outside the shop and tutorial ranges, so they take the
        /// match timer.
        /// </summary>
        StagePopTime = 42,
        StagePopMission = 43,
        StagePopStars = 44,
        StagePopClose = 45,
        StagePopStart = 46,
        StagePopPowerup = 47,
        StagePopRecepie = 48,
        StagePopPremiumIngredient = 49,

        // Cooking book
        BookOpen = 51,
        BookCountry = 52,
        BookNextPage = 53,
        BookPreviusePage = 54,
        BookRecipe = 55,
        BookFoodDetail = 56,
        BookShopRecipe = 57,
        BookLock = 58,
        BookBack = 59,
        BookClose = 60,

        // Level up
        LevelUp = 61,
        /// <summary>
        /// Level up (61, 62) and ads (63 to 69) follow each other without a gap.
        /// </summary>
        LevelUpConfirm = 62,

        // Ads
        AdPopup = 63,
        AdYes = 64,
        AdComplete = 65,
        AdIncomplete = 66,
        AdNoAd = 67,
        AdNoConection = 68,
        AdPopupClose = 69,

        // Kitchen
        KitchenLoad = 70,
        /// <summary>
        /// Kitchen values fill 70 to 90 and end just below the tutorial range, which starts at 91.
        /// </summary>
        KitchenTap = 71,
        KitchenDragFailed = 72,
        KitchenConverter = 73,
        KitchenFoodSpoiled = 74,
        KitchenConvert = 75,
        KitchenServe = 76,
        KitchenDoneOrder = 77,
        KitchenDoneStage = 78,
        KitchenRecipe = 79,
        KitchenTrash = 80,
        KitchenBack = 81,
        KitchenEndTime = 82,
        KitchenRetry = 83,
        KitchenShopPowerup = 84,
        KitchenClose = 85,
        KitchenItemPowerup = 86,
        KitchenLose = 87,
        KitchenCustomerLeft = 88,
        KitchenCustomerArrive = 89,
        KitchenCombo = 90,

        // Tutorial (tutorial timer)
        TutorialStep = 91,
        /// <summary>
        /// All of 91 to 99 is taken, so any further tutorial event falls outside the tutorial timer
        /// range.
        /// </summary>
        TutorialStart = 92,
        TutorialFinish = 93,
        TutorialStage_1 = 94,
        TutorialStage_2 = 95,
        TutorialStage_3 = 96,
        TutorialStage_4 = 97,
        TutorialStage_5 = 98,
        TutorialStage_6 = 99,

        // Energy refill bought with gems (shop timer), then the rest of the low-energy popup
        LowEnergyRefillSuccess = 101,
        LowEnergyRefillFailed = 102,
        /// <summary>
        /// Only 101 and 102 are in the shop timer set; opening, closing and selecting in this popup
        /// (103 to 105) take the match timer.
        /// </summary>
        LowEnergyPopupOpen = 103,
        LowEnergyPopupClose = 104,
        LowEnergySelect = 105,

        // Result
        ResultWinPopup = 110,
        ResultLose = 111,
        ResultLoseClose = 112,
        ResultLoseRetry = 113,
        ResultLoseReplay = 114,
        ResultKitchenReplay = 115,
        ResultKitchenBack = 116,
        ResultLoseUpgrade = 117,
        ResultConfirm = 118,
        ResultClose = 119,

        // Settings
        SettingOpen = 120,
        SettingSFX = 121,
        SettingMusic = 122,
        SettingRules = 123,
        SettingClose = 124,
        SettingsSetting_Open = 125,
        SettingsSetting_Close = 126,
        MusicSetting_Enabled = 127,
        SoundSetting_Enabled = 128,

        // Daily reward, rate us, notification
        DailyRewardClaim = 130,
        RateUsOpen = 131,
        RateUsVoting = 132,
        RateUsClose = 133,
        Notification = 134,

        // First-time flags and milestones
        FlagFirstPurchaes = 140,
        FlagFirstOpen = 141,
        FlagFirstAdFinished = 142,
        FlagVipPassed = 143,
        FlagFinishedGame = 144,
        /// <summary>
        /// Though named as a tutorial event, 145 is outside 91 to 99 and gets the match timer, as
        /// 146 and 147 do.
        /// </summary>
        TutorialStage_7 = 145,
        TutorialPotUpgrade = 146,
        TutorialCookingFirstMegarecipe = 147,

        // PvP milestones
        FirstPvpMatch = 150,
        FirstPvpWin = 151,
        PvpunLocked = 152,
        PvpMatch = 153,
        PvpMatch5 = 154,
        PvpMatch10 = 155,
        PvpMatch15 = 156,
        PvpMatch20 = 157,
        /// <summary>
        /// 158 sits among the PvP milestones and, like them, takes the match timer.
        /// </summary>
        ServerError = 158,

        // PvP pre-match
        PvpEnter = 160,
        /// <summary>
        /// Pre-match (160 to 171) and the PvP kitchen (172 to 188) run on without a gap; 189 and
        /// 190 are free before the shop range at 191.
        /// </summary>
        PvpAvatarSelect = 161,
        PvpNameEnter = 162,
        PvpLeagueLoad = 163,
        PvpLeagueGuide = 164,
        PvpLeagueInfo = 165,
        PvpPrematchEnter = 166,
        PvpPrematchAddPowerup = 167,
        PvpPrematchAddPremiuming = 168,
        PvpReady = 169,
        PvpMatchmakingSuccess = 170,
        PvpMatchmakingFailed = 171,

        // PvP kitchen
        PvpKitchenLoad = 172,
        PvpKitchenTap = 173,
        PvpKitchenDragfailed = 174,
        PvpKitchenConverter = 175,
        PvpKitchenFoodspoil = 176,
        PvpKitchenConvert = 177,
        PvpKitchenServe = 178,
        PvpKitchenDoneorder = 179,
        PvpKitchenDonestage = 180,
        PvpKitchenRecipe = 181,
        PvpKitchenTrash = 182,
        PvpKitchenBack = 183,
        PvpKitchenEndTime = 184,
        PvpKitchenClose = 185,
        PvpKitchenusePowerup = 186,
        PvpKitchenCustomerLeft = 187,
        PvpKitchenCustomerArrive = 188,

        // Power-up and premium-ingredient purchase popups (shop timer)
        PowerupPopupOpen = 191,
        /// <summary>
        /// 191 to 198 are all in the shop timer set; 199 is in it too but has no member.
        /// </summary>
        PowerupPopupClose = 192,
        PowerupBuySucceed = 193,
        PowerupBuyFailed = 194,
        PremiumIngredientPopupOpen = 195,
        PremiumIngredientPopupClose = 196,
        PremiumIngredientBuySucceed = 197,
        PremiumIngredientBuyFailed = 198,

        // PvP result
        PvpResultWinPopup = 201,
        /// <summary>
        /// PvP results 201 to 203 lie above every shop range and take the match timer.
        /// </summary>
        PvpResultLose = 202,
        PvpResultConfirm = 203,

        // Sink and source, cheats
        SS_Energy = 210,
        SS_Gold = 211,
        SS_Gem = 212,
        SS_Mega = 213,
        SS_Premium = 214,
        /// <summary>
        /// The sink and source values 210 to 214, SinkAndSource at 215 and Cheat at 216 all take
        /// the match timer.
        /// </summary>
        SinkAndSource = 215,
        Cheat = 216
    }
}
