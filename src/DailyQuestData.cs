/*
 * Holds a Time value and two private lists of VIP client configs for daily quests.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DailyQuestData 
{
    Time timeOfBuild;
    List<VipClientConfig>previousQuestVipClients = new List<VipClientConfig>();
    List<VipClientConfig> dailyQuestVipClients = new List<VipClientConfig>();
}
