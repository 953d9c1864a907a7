/*
 * Daily reward that grants a set amount of one mega ingredient. It wraps the ingredient as a
 * consumable and adds it to the consumable inventory found through the service locator. Because it
 * is always applicable, it ends the search when placed in a fallback list.
 */
namespace LorviRa.Game.DailyRewardManagement {
    public class MegaIngredientDailyReward : KitchenDailyReward {
        private readonly MegaIngredientConfig megaIngredient;
        private readonly int amount;

        public MegaIngredientDailyReward(MegaIngredientConfig megaIngredient, int amount) {
            this.megaIngredient = megaIngredient;
            this.amount = amount;
        }

        protected override void InternalApply() {
            var megaIngredientInventory = ServiceLocator.Find<ConsumableInventory>();
            var consumable = new ConsumableMegaIngredient(megaIngredient);
            megaIngredientInventory.Add(consumable, amount, "MegaIngredientDailyReward");
        }

        public override bool IsApplicable() {
            return true;
        }

        public MegaIngredientConfig GetMegaIngredientReward() {
            return megaIngredient;
        }

        public int GetAmount() {
            return amount;
        }
    }
}
