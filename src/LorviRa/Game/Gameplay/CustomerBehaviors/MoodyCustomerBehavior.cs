/*
 * On timeout, uses up half the lifetime of every active customer's order.
 */
namespace LorviRa.Game.Gameplay.CustomerBehaviors
{
    public class MoodyCustomerBehavior : CustomerBehaviorBase
    {
        private float waitTimeReductionPercent = 0.5f;

        public MoodyCustomerBehavior(LevelCustomerController flowController) : base(flowController)
        {
        }

        public override void OnTimedOut()
        {
            foreach (Customer c in flowController.ActiveCustomers())
            {
                FoodOrder order = c.Order();
                // The result is clamped to the lifetime, so an order past its midpoint is left
                // with zero time and times out on its next tick. Nothing is removed from the list
                // during this loop.
                order.AddPassedTime(waitTimeReductionPercent * order.LifeTime());
            }
        }
    }
}
