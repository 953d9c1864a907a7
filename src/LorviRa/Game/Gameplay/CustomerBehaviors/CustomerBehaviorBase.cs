/*
 * Default behavior: no reaction to serving or timeout, and tip and waiting-rate multipliers of 1;
 * subclasses override only what they change and reach the level's customers through
 * flowController.
 */
namespace LorviRa.Game.Gameplay.CustomerBehaviors
{
    public abstract class CustomerBehaviorBase : CustomerBehavior
    {
        protected LevelCustomerController flowController;

        protected CustomerBehaviorBase(LevelCustomerController flowController)
        {
            this.flowController = flowController;
        }

        public virtual void OnServiced()
        {
        }

        public virtual void OnTimedOut()
        {
        }

        public virtual float TipModifier()
        {
            return 1;
        }

        public virtual float WaitingTimePassageModifier()
        {
            return 1;
        }
    }
}
