/*
 * Win condition met once delivered orders reach the required amount; with a requirement of 5, the
 * fifth delivery already satisfies it.
 */
namespace LorviRa.Game.Gameplay {
    public class DeliveryWinCondition : WinCondition {
        private int requiredAmount;

        public DeliveryWinCondition(int requiredAmount) {
            this.requiredAmount = requiredAmount;
        }

        public int RequiredAmount() {
            return requiredAmount;
        }

        public override bool IsSatisfied() {
            return stateController.totalDeliveredOrders.Value() >= requiredAmount;
        }
    }
}
