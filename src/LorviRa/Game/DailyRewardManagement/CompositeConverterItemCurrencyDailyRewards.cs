/*
 * Three kinds of kitchen daily reward. One is a composite that applies each reward it holds, one
 * grants a convertor item to the inventory, and one adds a currency amount. Each goes through
 * KitchenDailyReward.Apply, which checks IsApplicable first.
 */
using System.Collections.Generic;
using LorviRa.Game.DailyRewardManagement.Base;

namespace LorviRa.Game.DailyRewardManagement
{
    public class CompositeCollectionDailyReward : KitchenDailyReward
    {
        private List<KitchenDailyReward> rewards = new List<KitchenDailyReward>();

        public void AddReward(KitchenDailyReward reward)
        {
            rewards.Add(reward);
        }

        protected override void InternalApply()
        {
            // Each child runs through its own Apply, so a child that is not applicable is skipped
            // while the others still pay out.
            rewards.ForEach(r => r.Apply());
        }

        /// <summary>
        /// True as soon as any child is applicable. An empty composite is never applicable, so its
        /// Apply does nothing.
        /// </summary>
        public override bool IsApplicable()
        {
            foreach (KitchenDailyReward reward in rewards)
            {
                if (reward.IsApplicable()) return true;
            }

            return false;
        }
    }

    public class ConverterItemDailyReward : KitchenDailyReward
    {
        private readonly ConvertorItemConfig convertorItem;

        public ConverterItemDailyReward(ConvertorItemConfig convertorItem)
        {
            this.convertorItem = convertorItem;
        }

        protected override void InternalApply()
        {
            global::Base.gameManager.inventoryModel.AddItem(convertorItem);
        }

        public override bool IsApplicable()
        {
            // Applies only while the item is not yet owned, so granting a convertor item that is
            // already owned is skipped.
            return !global::Base.gameManager.inventoryModel.IsItemOwned(convertorItem);
        }
    }

    public class CurrencyDailyReward : KitchenDailyReward
    {
        private readonly Shop.Currency currency;

        public CurrencyDailyReward(Shop.Currency currency)
        {
            this.currency = currency;
        }

        protected override void InternalApply()
        {
            // The string is passed along with the currency to KitchenManager.AddCurrency.
            KitchenManager.AddCurrency(currency, "CurrencyDailyReward");
        }

        public override bool IsApplicable()
        {
            return true;
        }

        public Shop.Currency GetCurrency() { return currency; }
    }
}
