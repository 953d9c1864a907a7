/*
 * Static helpers and shared state for the kitchen game. ScrambledEquals compares two sequences as
 * multisets, and a pair of converters moves between Unix seconds and UTC DateTime values. The
 * profile getters scan KitchenManager.player's regions for the highest unlocked or played level,
 * and the index and star getters build on those searches. Most other methods fetch localized text
 * from LocalizationService by fixed numeric keys, some offset by an index. The static fields and
 * properties hold game-wide flags and counters that any caller can read or set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TelreTro;
using DG.Tweening;
using LorviRa.Utiltiy.Base;
using LorviRa.Game;
public static class KitchenManagerUtility
{

    public static bool tooltipIsActive = false;
    public static List<ConditionConfig> conditions;
    public static List<ConditionConfig> cheatConditions;
    /// <summary>
    /// Only read here, by GetTimeInGame, which rounds it up.
    /// </summary>
    public static double timeInGame = 0;
    #region functionality

    #region Reject utility

    /// <summary>
    /// These are static, so one value is shared by every caller for the life of the app domain.
    /// </summary>
    public static bool secondChanceUsed { get; set; }
    public static bool powerUpUsed { get; set; }
    public static int retryNumber { get; set; }

    #endregion

    #region Array to string version and Schambled

    /// <summary>
    /// Compares the sequences as multisets: order is ignored, but each element must occur the same
    /// number of times, e.g. [a,b,a] matches [a,a,b] while [a,b] does not match [a,b,b]. Keys use
    /// the default equality comparer for T, and a null element throws from the Dictionary key
    /// lookup.
    /// </summary>
    public static bool ScrambledEquals<T>(IEnumerable<T> list1, IEnumerable<T> list2)
    {
        var cnt = new Dictionary<T, int>();
        foreach (T s in list1)
        {
            if (cnt.ContainsKey(s))
            {
                cnt[s]++;
            }
            else
            {
                cnt.Add(s, 1);
            }
        }
        // Each element of list2 cancels one count; an element never seen in list1 ends the check
        // early with false.
        foreach (T s in list2)
        {
            if (cnt.ContainsKey(s))
            {
                cnt[s]--;
            }
            else
            {
                return false;
            }
        }
        // A non-zero leftover means a count mismatch: positive if list1 had extras, negative if
        // list2 did.
        foreach (int c in cnt.Values)
        {
            if (c != 0)
            {
                return false;
            }
        }
        return true;
    }

    #endregion

    #region Unix time formatter


    /// <summary>
    /// Treats the string as seconds since the Unix epoch in UTC. double.Parse uses the current
    /// culture, accepts fractions and throws FormatException on unreadable text, e.g. "90.5" gives
    /// the epoch plus 90.5 seconds.
    /// </summary>
    public static DateTime UnixTimeToDateTime(string date)
    {
        DateTime result = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        result = result.AddSeconds(double.Parse(date));
        return result;
    }

    /// <summary>
    /// Inverse of UnixTimeToDateTime up to rounding: Math.Ceiling turns 10.2 elapsed seconds into
    /// 11. DateTime subtraction ignores Kind, so the input is counted as if it were UTC.
    /// </summary>
    public static double DateTimeToUnixTime(DateTime dateTime)
    {
        DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return Math.Ceiling((dateTime - origin).TotalSeconds);
    }

    #endregion

    #region  Profile

    /// <summary>
    /// Seeds the maximum with the first level of the first region, so First throws if there are no
    /// regions or that region has no levels. Each region's unlocked levels are reduced to the
    /// highest levelIndex, which replaces the maximum only if strictly higher, so ties keep the
    /// earlier region's level. Only unlocked levels ever replace the seed, so null comes back
    /// exactly when nothing beat the seed and the seed itself is locked.
    /// </summary>
    public static LevelData GetMaxUnlockedLevelData()
    {
        LevelData max = KitchenManager.player.regions.First().levelsUnlocked.First();
        foreach (var region in KitchenManager.player.regions)
        {
            LevelData levelMax = region.levelsUnlocked.FindAll(x => x.isUnlocked == true).MaxElement(x => x.levelRef.levelIndex);
            if (levelMax != null && levelMax.levelRef.levelIndex > max.levelRef.levelIndex)
            {
                max = levelMax;
            }
        }
        return max.isUnlocked ? max : null;
    }

    /// <summary>
    /// Turns a null result from GetMaxUnlockedLevelData into 0.
    /// </summary>
    public static int GetMaxUnlockedLevelIndex()
    {
        var data = GetMaxUnlockedLevelData();
        if (data == null)
        {
            return 0;
        }
        return data.levelRef.levelIndex;
    }

    /// <summary>
    /// Same search as GetMaxUnlockedLevelData but filtered on isPlayed, with the same seed, tie
    /// rule and null result.
    /// </summary>
    public static LevelData GetMaxPlayedLevelData()
    {
        LevelData max = KitchenManager.player.regions.First().levelsUnlocked.First();
        foreach (var region in KitchenManager.player.regions)
        {
            LevelData levelMax = region.levelsUnlocked.FindAll(x => x.isPlayed == true).MaxElement(x => x.levelRef.levelIndex);
            if (levelMax != null && levelMax.levelRef.levelIndex > max.levelRef.levelIndex)
            {
                max = levelMax;
            }
        }
        return max.isPlayed ? max : null;
    }

    /// <summary>
    /// Both this and GetMaxPlayedLevelIndex report 0 when no played level is found.
    /// </summary>
    public static string GetMaxPlayedLevelIndexStr()
    {
        return GetMaxPlayedLevelIndex().ToString();
    }

    public static int GetMaxPlayedLevelIndex()
    {
        var data = GetMaxPlayedLevelData();
        if (data == null)
        {
            return 0;
        }
        return data.levelRef.levelIndex;
    }

    /// <summary>
    /// Returns the played level's CurrentStar value as text, or "0" when no level counts as played.
    /// </summary>
    public static string GetMaxPlayedLevelStars()
    {
        var data = GetMaxPlayedLevelData();
        if (data == null)
        {
            return "0";
        }
        return data.CurrentStar().ToString();
    }

    /// <summary>
    /// Rounds the accumulated timeInGame up, e.g. 12.1 becomes 13.
    /// </summary>
    public static double GetTimeInGame()
    {
        return Math.Ceiling(timeInGame);
    }

    /// <summary>
    /// XP comes from the user system, while energy, gold and gems are read from
    /// KitchenManager.player; each is returned as text.
    /// </summary>
    public static string GetXpInventory()
    {
        return Base.gameManager.userSystem.GetUserTotalXp().ToString();
    }

    public static string GetEnergyInventory()
    {
        return KitchenManager.player.energy.ToString();
    }

    public static string GetGoldInventory()
    {
        return KitchenManager.player.totalCoins.ToString();
    }

    public static string GetGemInventory()
    {
        return KitchenManager.player.totalGems.ToString();
    }
    #endregion

    #region  Chefgram
    /// <summary>
    /// Each Chefgram getter adds index to a fixed base key, e.g. index 3 here reads key 111023. The
    /// three bases sit 30 apart, so an index of 30 or more reaches the next group's keys.
    /// </summary>
    public static string GetChefgramCommentName(int index)
    {
        return LocalizationService.Get(111020 + index);
    }

    public static string GetChefgramCommentText(int index)
    {
        return LocalizationService.Get(111050 + index);
    }

    public static string GetChefgramChefCaption(int index)
    {
        return LocalizationService.Get(111080 + index);
    }
    #endregion

    #region  Notifications

    public static string GetPushNotificationTitle()
    {
        return LocalizationService.Get(111002);
    }

    public static string GetPushNotificationMessageEnergyFull()
    {
        return LocalizationService.Get(111003);
    }

    public static string GetPushNotificationMessageOneDay()
    {
        return LocalizationService.Get(111004);
    }

    public static string GetDailyRewardPushNotificationMessage()
    {
        return LocalizationService.Get(111600);
    }

    #endregion

    #region  Pop-ups

    /// <summary>
    /// Each pop-up getter returns the text for one fixed key, so the wording lives in the
    /// localization data rather than in this code.
    /// </summary>
    public static string GetExitConfirmationMessage()
    {
        return LocalizationService.Get(111012);
    }

    public static string GetPurchasePowerUpConfirmationMessage()
    {
        return LocalizationService.Get(111017);
    }

    public static string GetVideoNotReadyMessage()
    {
        return LocalizationService.Get(111104);
    }

    public static string GetNoInternetMessage()
    {
        return LocalizationService.Get(111105);
    }

    public static string GetConditionDescriptionMessage()
    {
        return LocalizationService.Get(111107);
    }

    public static string GetMegaRecipeCookingConfirmationMessage()
    {
        return LocalizationService.Get(111108);
    }

    public static string GetMegaResourceAmount()
    {
        return LocalizationService.Get(111112);
    }

    public static string GetGemResourceAmount()
    {
        return LocalizationService.Get(111113);
    }

    public static string GetGoldResourceAmount()
    {
        return LocalizationService.Get(111114);
    }

    public static string GetRealMoneyResourceCost()
    {
        return LocalizationService.Get(111115);
    }

    public static string GetGoldResourceCost()
    {
        return LocalizationService.Get(111116);
    }

    public static string GetGemResourceCost()
    {
        return LocalizationService.Get(111117);
    }

    public static string GetLowMegaIngredientMessage()
    {
        return LocalizationService.Get(111123);
    }
    public static string GetTimeLostDescriptionMessage()
    {
        return LocalizationService.Get(111126);
    }
    public static string GetWasteLostDescritionMessage()
    {
        return LocalizationService.Get(111127);
    }

    public static string GetTimeRewardSecondChanceMessage()
    {
        return LocalizationService.Get(111128);
    }

    public static string GetCustomerRewardSecondChanceMessage()
    {
        return LocalizationService.Get(111129);
    }

    public static string GetTimeConditionDescription()
    {
        return LocalizationService.Get(111133);
    }

    public static string GetRateUsThanksMessage()
    {
        return LocalizationService.Get(111134);
    }

    public static string GetExtraLikeBonusMessage()
    {
        return LocalizationService.Get(111138);
    }

    public static string GetExtraGoldBonusMessage()
    {
        return LocalizationService.Get(111139);
    }

    public static string GetExtraXpBonusMessage()
    {
        return LocalizationService.Get(111140);
    }

    public static string GetItemLabelBuy()
    {
        return LocalizationService.Get(111136);
    }

    public static string GetItemLabelEquip()
    {
        return LocalizationService.Get(111137);
    }

    /// <summary>
    /// index is added to base key 111155, so index 2 reads key 111157.
    /// </summary>
    public static string GetUpgradeAttributeChangeLabel(int index)
    {
        return LocalizationService.Get(111155 + index);
    }

    public static string GetClaimButtonLabel()
    {
        return LocalizationService.Get(111162);
    }

    public static string GetComingSoonMessage()
    {
        return LocalizationService.Get(111800);
    }

    public static string GetPremiumIngredientOnDemandShopDescription()
    {
        return LocalizationService.Get(111175);
    }

    public static string GetTimeClosingConditionDescriptionForStageBegin()
    {
        return LocalizationService.Get(111176);
    }
    public static string GetOrdersClosingConditionDescriptionForStageBegin()
    {
        return LocalizationService.Get(111177);
    }

    public static string GetPurchaseSucceededText()
    {
        return LocalizationService.Get(112321);
    }


    /// <summary>
    /// Each listed resource type maps to its own key; any value the switch does not list returns
    /// string.Empty.
    /// </summary>
    public static string GetLowResourcesText(Shop.ResourceType resourceType)
    {
        var text = string.Empty;
        switch (resourceType)
        {
            case Shop.ResourceType.Gem:
                text = LocalizationService.Get(111119);
                break;
            case Shop.ResourceType.Gold:
                text = LocalizationService.Get(111120);
                break;
            case Shop.ResourceType.MegaIngredient:
                text = LocalizationService.Get(111121);
                break;
            case Shop.ResourceType.None:
                text = LocalizationService.Get(111118);
                break;
        }
        return text;
    }
    #endregion

    #endregion

    # region assistant

    /// <summary>
    /// Reverses EncryptValue: 27 becomes (27 - 17) / 2 = 5. Integer division truncates, so an input
    /// EncryptValue cannot produce loses its remainder, e.g. 28 also gives 5.
    /// </summary>
    public static int DecryptValue(int value)
    {
        return (value - 17) / 2;
    }

    /// <summary>
    /// Maps value to value * 2 + 17, so 5 becomes 27; every result is odd, which is why an even
    /// input to DecryptValue never comes from here.
    /// </summary>
    public static int EncryptValue(int value)
    {
        return value * 2 + 17;
    }

    /// <summary>
    /// Returns false while no game manager exists; otherwise reports whether its current state is a
    /// State_InGamePvp.
    /// </summary>
    public static bool IsPvpMatch()
    {
        return Base.gameManager == null ? false : Base.gameManager.CurrentState is State_InGamePvp;
    }

    #endregion

    /// <summary>
    /// Both hold -1 until assigned.
    /// </summary>
    public static int lastPlayedStageIndex = -1;
    public static int lastWonStageIndex = -1;
}
