/*
 * Exposes daily-reward debug commands to an in-game console under the DailyReward group. Each
 * command forwards to the DailyRewardManager found through ServiceLocator, which throws if none is
 * registered.
 */
using System;
using LorviRa.Game.DailyRewardManagement.Base;
using TelreTro;

public class DailyRewardCheats
{
    [ConsoleAttribute("DailyReward", "ResetDate")]
    public static void ResetDate()
    {
        ServiceLocator.Find<DailyRewardManager>().SetLastRewardDate(DateTime.MinValue);
    }

    [ConsoleAttribute("DailyReward", "SetReward")]
    public static void SetReward(int collectionIndex, int rewardIndex)
    {
        ServiceLocator.Find<DailyRewardManager>().SetCurrentRewardIndexs(collectionIndex, rewardIndex);
    }

    [ConsoleAttribute("DailyReward", "Claim")]
    public static void Claim()
    {
        ServiceLocator.Find<DailyRewardManager>().TryClaimCurrentDayReward();
    }
}
