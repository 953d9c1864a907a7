/*
 * Wraps an ordered list of daily rewards so that applying it grants only the first one currently
 * applicable, in the order they were added, and remembers which one that was. It counts as
 * applicable when any wrapped reward is.
 */
using System.Collections.Generic;
using LorviRa.Game.DailyRewardManagement.Base;

namespace LorviRa.Game.DailyRewardManagement {
    public class FallbackableDailyReward : KitchenDailyReward {
        private readonly List<KitchenDailyReward> rewards = new List<KitchenDailyReward>();
        /// <summary>
        /// Null until this wrapper has applied a reward. Each later application overwrites it.
        /// </summary>
        private KitchenDailyReward lastAppliedReward;

        public FallbackableDailyReward() {
        }

        public void AddReward(KitchenDailyReward reward) {
            rewards.Add(reward);
        }

        protected override void InternalApply() {
            foreach (KitchenDailyReward reward in rewards) {
                if (reward.IsApplicable()) {
                    lastAppliedReward = reward;
                    reward.Apply();
                    return;
                }
            }
        }

        public override bool IsApplicable() {
            foreach (KitchenDailyReward reward in rewards) {
                if (reward.IsApplicable()) {
                    return true;
                }
            }

            return false;
        }

        public DailyReward LastAppliedReward() {
            return lastAppliedReward;
        }
    }
}
