/*
 * A daily reward asset whose ToDailyReward produces a mega ingredient reward carrying the chosen
 * ingredient and amount.
 */
using UnityEngine;

using DailyRewardManagement = LorviRa.Game.DailyRewardManagement;

namespace LorviRa.Data.Configuration
{
    [CreateAssetMenu(menuName = "LorviRa/Configuration/DailyRewards/MegaIngredient")]
    public class MegaIngredientDailyRewardConfig : DailyRewardConfig
    {
        public MegaIngredientConfig megaIngredient;
        public int amount;

        /// <summary>
        /// Creates a new reward object on every call.
        /// </summary>
        public override DailyRewardManagement.KitchenDailyReward ToDailyReward()
            => new DailyRewardManagement.MegaIngredientDailyReward(megaIngredient, amount);
    }
}
