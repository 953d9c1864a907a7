/*
 * Base for strategies that feed new orders into a LevelCustomerController; OrderRemoved lets a
 * strategy react when a customer leaves, for example by filling the freed slot.
 */
namespace LorviRa.Game.Gameplay
{
    public abstract class LevelOrderingFlowController
    {
        protected LevelCustomerController controller;

        protected LevelOrderingFlowController(LevelCustomerController controller)
        {
            this.controller = controller;
        }

        public abstract void Start();
        public abstract void Stop();
        public abstract void Clear();

        public abstract void OrderRemoved(Customer obj);
    }
}
