/*
 * Ordered list of daily rewards read by zero-based index. IsBeyondLast reports when an index has
 * run past the end, so a caller can move on to another collection.
 */
using System.Collections.Generic;

namespace LorviRa.Game.DailyRewardManagement.Base
{
    public class DailyRewardCollection
    {
        public List<DailyReward> rewards = new List<DailyReward>();

        public void Add(DailyReward reward)
        {
            rewards.Add(reward);
        }

        public DailyReward Get(int index)
        {
            return rewards[index];
        }

        public bool IsBeyondLast(int index)
        {
            return index >= rewards.Count;
        }
    }
}
