/*
 * Win condition met once the level's total coins reach the required amount; with a requirement of
 * 100, exactly 100 coins already satisfies it.
 */
namespace LorviRa.Game.Gameplay {
    public class CoinWinCondition : WinCondition {
        private int requiredAmount;

        public CoinWinCondition(int requiredAmount) {
            this.requiredAmount = requiredAmount;
        }

        public int RequiredAmount() {
            return requiredAmount;
        }

        public override bool IsSatisfied() {
            return stateController.totalCoins.Value() >= requiredAmount;
        }
    }
}
