/*
 * Win condition that is always met, whatever the level state.
 */
namespace LorviRa.Game.Gameplay {
    public class SatisfiedWinCondition : WinCondition {
        public override bool IsSatisfied() {
            return true;
        }
    }
}
