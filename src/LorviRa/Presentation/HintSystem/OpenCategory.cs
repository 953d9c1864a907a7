/*
 * Hint step that asks the player to open the ingredient category holding a given food. The
 * category is resolved from the food's category slot in the constructor and again in Execute.
 * Execute also replaces the stored game state with the one passed in. If the category presenter
 * already shows that category open, the step advances at once. Otherwise it shows a tap sign on
 * the slot and waits for the matching category-opened event.
 */
using LorviRa.Game;
using UnityEngine;

namespace LorviRa.Presentation.HintSystem
{
    public class OpenCategory : HintStep
    {
        private FoodConfig food;

        private CategoryConfig category;

        public OpenCategory(HintSequence sequence, State_InGame gameState, FoodConfig food)
            : base(sequence, gameState)
        {
            this.food = food;
            InGameCategorySlot categorySlot = gameState.GetCategorySlot(food);
            category = categorySlot.categoryRef;
        }

        public override void Execute(State_InGame gameState)
        {
            this.gameState = gameState;
            InGameCategorySlot categorySlot = gameState.GetCategorySlot(food);
            category = categorySlot.categoryRef;
            if (IsSatisfied())
            {
                sequence.Next();
            }
            else
            {
                gameState.dynamicHintPresenter.ShowTapHintSign(categorySlot.transform.position);
                Start();
            }
        }

        public override bool IsSatisfied()
        {
            return gameState.categoryPresenter.IsOpen() &&
                   gameState.categoryPresenter.GetCategory() == category;
        }

        public override void OnEvent(GameEvent evt, object sender)
        {
            if (evt is IngredientCategoryOpenedEvent && evt.As<IngredientCategoryOpenedEvent>().categorySlot.categoryRef == category)
            {
                Stop();
                // The step unregisters first, and Next runs 0.1 seconds later on the gameplay
                // channel rather than inside this handler.
                ServiceLocator.Find<GameClock>().Schedule(0.1f, sequence.Next, State_InGame.generalGameplayTimeChannel);
            }
        }
    }
}
