/*
 * Hint that tells the player to serve a finished food to a customer, built as a one-step ServeFood
 * sequence that Destroy tears down. Its priority of 3 is the highest among the hint types, so
 * serving is offered ahead of any preparation step.
 */
using LorviRa.Foundation.Base;
using LorviRa.Presentation.HintSystem;

namespace LorviRa.Game.Gameplay.HintSystem {
    public class ServeFoodHint : Hint, Destroyable {
        public FoodConfig food;
        public Customer customer;
        private HintSequence sequence;

        public ServeFoodHint(FoodConfig food, Customer customer) {
            this.food = food;
            this.customer = customer;
        }

        public HintSequence CreateHintSequence(State_InGame gameState) {
            sequence = new HintSequence();
            sequence.AddStep(new ServeFood(sequence, gameState, food, customer));
            return sequence;
        }

        public void Destroy() {
            sequence.Destroy();
        }

        public int Priority() {
            return 3;
        }

        public override string ToString() {
            return $"Server {food.name}";
        }
    }
}
