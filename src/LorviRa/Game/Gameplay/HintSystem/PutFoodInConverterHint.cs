/*
 * Hint that tells the player to drag a food into a converter. For raw food, the sequence first
 * opens the food's category and then adds the drag step; other food only gets the drag step. Raw
 * food ranks 0 and other food 1, so when a hint is chosen by priority, moving an intermediate wins
 * over fetching a raw ingredient.
 */
using LorviRa.Foundation.Base;
using LorviRa.Presentation.HintSystem;

namespace LorviRa.Game.Gameplay.HintSystem {
    public class PutFoodInConverterHint : Hint, Destroyable {
        public FoodConfig food;
        public ConvertorConfig converter;
        private HintSequence sequence;

        public PutFoodInConverterHint(FoodConfig food, ConvertorConfig converter) {
            this.food = food;
            this.converter = converter;
        }

        public HintSequence CreateHintSequence(State_InGame gameState) {
            sequence = new HintSequence();
            if (food.state == FoodConfig.State.Raw) {
                sequence.AddStep(new OpenCategory(sequence, gameState, food));
            }
            sequence.AddStep(new DragFoodIntoConvertor(sequence, gameState, food, converter));
            return sequence;
        }

        public void Destroy() {
            sequence.Destroy();
        }

        public int Priority() {
            if (food.state == FoodConfig.State.Raw) {
                return 0;
            }
            return 1;
        }

        public override string ToString() {
            return $"Put {food.name} in {converter.name}";
        }
    }
}
