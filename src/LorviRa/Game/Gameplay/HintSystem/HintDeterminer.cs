/*
 * Works out the next useful action for a customer's order by walking the recipe backwards from its
 * final food, through the operations that produce each ingredient, while checking the live state
 * of the converter presenters. Every action that can be taken now is collected as a candidate
 * hint, and Determine returns the one with the highest Priority. The fields only carry the current
 * call's arguments to the private helpers, and each Determine call clears earlier candidates.
 */
using System.Collections.Generic;
using LorviRa.Utiltiy.Base;

namespace LorviRa.Game.Gameplay.HintSystem {
    public class HintDeterminer {
        private Customer customer;
        private RecipeConfig recipe;
        private ICollection<ConvertorPresenter> converters;
        private List<Hint> possibleHints = new List<Hint>();

        public HintDeterminer() {
        }

        public Hint Determine(Customer customer, ICollection<ConvertorPresenter> converters) {
            this.customer = customer;
            this.recipe = customer.Order().recipe;
            this.converters = converters;

            possibleHints.Clear();
            DetermineHints();

            return possibleHints.MaxElement(h => h.Priority());
        }

        private void DetermineHints() {
            // A finished dish that is already waiting in a converter's output overrides everything
            // else, so only the serve hint is offered.
            if (IsFoodInOutput(recipe.food)) {
                possibleHints.Add(new ServeFoodHint(recipe.food, customer));
                return;
            }
            DetermineNeededActionFor(FindFoodOperation(recipe.food, recipe));
        }

        /// <summary>
        /// Example: a final food made from raw A and intermediate B, where B is made from raw C,
        /// with every converter empty. The final operation adds a put hint for A and recurses into
        /// B's operation, which adds a put hint for C.
        /// </summary>
        private void DetermineNeededActionFor(OperationConfig op) {
            // Food that has already been produced, or already sits as an input somewhere, needs no
            // action along this branch.
            if (IsFoodAvilable(op.output)) {
                return;
            }
            if (IsFoodReadyForActivation(op.output)) {
                possibleHints.Add(new ActivateConverterHint(op.convertor));
                return;
            }
            // Only the inputs not already inside this operation's own converter still have to be
            // supplied.
            HashSet<FoodConfig> neededInputs = new HashSet<FoodConfig>(op.inputs).Except(new HashSet<FoodConfig>(InputsOf(op.convertor)));
            foreach (FoodConfig neededInput in neededInputs) {
                // Raw food, or food already finished in some output, can be moved straight into
                // the converter; any other food is traced back to the operation that makes it.
                if (neededInput.state == FoodConfig.State.Raw || IsFoodInOutput(neededInput)) {
                    possibleHints.Add(new PutFoodInConverterHint(neededInput, op.convertor));
                } else {
                    DetermineNeededActionFor(FindFoodOperation(neededInput, recipe));
                }
            }
        }

        private bool IsFoodAvilable(FoodConfig food) {
            return IsFoodInOutput(food) || IsFoodInInputs(food);
        }

        private bool IsFoodReadyForActivation(FoodConfig food) {
            foreach (ConvertorPresenter presenter in converters) {
                if (presenter.IsFoodReadyForActivation(food)) {
                    return true;
                }
            }
            return false;
        }

        private ICollection<FoodConfig> InputsOf(
                ConvertorConfig convertor) {
            // Matches a presenter to the operation's converter through its
            // convertorData.convertorRef.
            ConvertorPresenter result = converters.Find(c => c.convertorData.convertorRef == convertor);
            return result.currentFoods;
        }

        private bool IsFoodInOutput(FoodConfig food) {
            foreach (ConvertorPresenter presenter in converters) {
                if (presenter.result != null && presenter.result.data == food) {
                    return true;
                }
            }
            return false;
        }

        private bool IsFoodInInputs(FoodConfig food) {
            foreach (ConvertorPresenter presenter in converters) {
                if (presenter.currentFoods.Contains(food)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null when no operation of the recipe outputs the food.
        /// </summary>
        private OperationConfig FindFoodOperation(FoodConfig food, RecipeConfig recipe) {
            foreach (OperationConfig operation in recipe.operations) {
                if (operation.output == food) {
                    return operation;
                }
            }
            return null;
        }
    }
}
