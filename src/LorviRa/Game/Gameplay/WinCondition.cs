/*
 * Base for level win checks. SetControllers must be called before IsSatisfied, because subclasses
 * read the state controller it stores.
 */
namespace LorviRa.Game.Gameplay {
    public abstract class WinCondition {

        protected LevelWinningController winningController;
        protected LevelStateController stateController;
        
        public abstract bool IsSatisfied();

        public void SetControllers(LevelWinningController winningController, LevelStateController stateController) {
            this.winningController = winningController;
            this.stateController = stateController;
        }
    }
}
