using System;
using System.Collections.Generic;
using LorviRa.Foundation.SystemUtilities;
using LorviRa.Game.DailyRewardManagement.Base;
using TelreTro;
using UnityEngine;

/// <summary>
/// The local push notifications scheduled when the game leaves the foreground: energy full,
/// daily reward ready, and a reminder a day later. There is no device here: each push is
/// recorded and printed as "[Push] ...".
/// </summary>
public static class LocalNotificationModel
{
    private const int OneDayInSeconds = 86400;

    /// <summary>
    /// Energy regenerates 3 points per regeneration period (Game.RegenerateEnergyByTime and
    /// KitchenManager.InitializeEnergy).
    /// </summary>
    private const int EnergyPerPeriod = 3;

    private static readonly List<string> scheduled = new List<string>();

    /// <summary>
    /// The player is back: the pushes scheduled earlier are cancelled.
    /// </summary>
    public static void Initilize()
    {
        if (scheduled.Count > 0)
        {
            Debug.Log("[Push] cancelled " + scheduled.Count + " scheduled notification(s)");
            scheduled.Clear();
        }
    }

    public static void SchedulePushNotification(Game game)
    {
        Initilize();
        var title = KitchenManagerUtility.GetPushNotificationTitle();

        var missingEnergy = game.maxEnergyCap - game.player.energy;
        if (missingEnergy > 0)
        {
            var periods = (missingEnergy + EnergyPerPeriod - 1) / EnergyPerPeriod;
            var fullAt = KitchenManagerUtility.UnixTimeToDateTime(game.player.lastEnergyTime).AddSeconds((double)periods * game.regenerationTime);
            Schedule((fullAt - DateTime.UtcNow).TotalSeconds, title, KitchenManagerUtility.GetPushNotificationMessageEnergyFull());
        }

        var clock = ServiceLocator.Find<SystemClock>();
        var nextReward = ServiceLocator.Find<DailyRewardManager>().NextRewardDate();
        Schedule((nextReward - clock.CurrentDate()).TotalSeconds, title, KitchenManagerUtility.GetDailyRewardPushNotificationMessage());

        Schedule(OneDayInSeconds, title, KitchenManagerUtility.GetPushNotificationMessageOneDay());
    }

    /// <summary>
    /// A delay that has already passed schedules nothing.
    /// </summary>
    private static void Schedule(double delaySeconds, string title, string message)
    {
        if (delaySeconds <= 0)
        {
            return;
        }
        var push = string.Format("in {0:0} s (at {1:u}): {2} - {3}", delaySeconds, DateTime.UtcNow.AddSeconds(delaySeconds), title, message);
        scheduled.Add(push);
        Debug.Log("[Push] " + push);
    }
}
