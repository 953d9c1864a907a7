/*
 * Hint step that shows a drag sign from a food object to one customer's presenter and waits for
 * that customer to be served. IsSatisfied is always false, so HintSequence.Execute stops here if
 * reached. Serve events that don't match leave the step waiting instead of restarting the
 * sequence.
 */
using LorviRa.Game;
using LorviRa.Game.Gameplay;
using LorviRa.Presentation.CustomerPresentation;
using LorviRa.Presentation.HintSystem;

namespace LorviRa.Presentation.HintSystem
{
    public class ServeFood : HintStep
    {
        private FoodConfig food;

        private Customer customer;

        public ServeFood(HintSequence sequence, State_InGame gameState, FoodConfig food, Customer customer)
            : base(sequence, gameState)
        {
            this.food = food;
            this.customer = customer;
        }

        public override void Execute(State_InGame gameState)
        {
            FoodPresenter foodObjectFor = gameState.GetFoodObjectFor(food);
            CustomerPresenter customerPresenter = gameState.customerTrafficController.GetCustomerPresenter(customer);
            gameState.dynamicHintPresenter.ShowDragHintSign(foodObjectFor.transform.position,
                customerPresenter.transform.position);
            Start();
        }

        public override bool IsSatisfied()
        {
            return false;
        }

        public override void OnEvent(GameEvent evt, object sender)
        {
            // Both the serviced customer and the food of its order's recipe must match, so the
            // customer's order has to be for this food.
            if (evt is CustomerServicedEvent && evt.As<CustomerServicedEvent>().customer.Order().recipe
                    .food == food &&
                evt.As<CustomerServicedEvent>().customer == customer)
            {
                Stop();
                sequence.Next();
            }
        }
    }
}
