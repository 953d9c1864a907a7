/*
 * Apply runs the subclass's InternalApply only when its IsApplicable check passes, and otherwise
 * does nothing.
 */
using LorviRa.Game.DailyRewardManagement.Base;

namespace LorviRa.Game.DailyRewardManagement {
    public abstract class KitchenDailyReward : DailyReward {
        public void Apply() {
            if (IsApplicable()) {
                InternalApply();
            }
        }

        public abstract bool IsApplicable();

        protected abstract void InternalApply();
    }
}
