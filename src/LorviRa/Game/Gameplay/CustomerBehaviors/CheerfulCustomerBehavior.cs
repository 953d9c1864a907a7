/*
 * When served, rewinds every active customer's order to a fresh timer. The served customer is
 * still in the list at that point, so its own order is rewound as well.
 */
namespace LorviRa.Game.Gameplay.CustomerBehaviors
{
    public class CheerfulCustomerBehavior : CustomerBehaviorBase
    {
        public CheerfulCustomerBehavior(LevelCustomerController flowController) : base(flowController)
        {
        }

        public override void OnServiced()
        {
            foreach (Customer customerBase in flowController.ActiveCustomers())
            {
                FoodOrder foodOrder = customerBase.Order();
                foodOrder.AddPassedTime(-foodOrder.LifeTime());
            }
        }
    }
}
