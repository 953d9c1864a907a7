/*
 * Hint step that shows a drag sign from a food object to a convertor and waits for that food to be
 * added to that convertor. It counts as satisfied when the convertor already holds the food, so
 * HintSequence.Execute can resume past it. A matching input event advances the sequence. Closing a
 * category, or adding input that fails either check, restarts it.
 */
using LorviRa.Game;
using LorviRa.Game.Gameplay.HintSystem;
using LorviRa.Presentation.HintSystem;


namespace LorviRa.Presentation.HintSystem
{
    public class DragFoodIntoConvertor : HintStep
    {
        private FoodConfig food;

        private ConvertorConfig convertor;

        public DragFoodIntoConvertor(HintSequence sequence, State_InGame gameState, FoodConfig food, ConvertorConfig convertor)
            : base(sequence, gameState)
        {
            this.food = food;
            this.convertor = convertor;
        }

        public override void Execute(State_InGame gameState)
        {
            FoodPresenter foodObjectFor = gameState.GetFoodObjectFor(food);
            ConvertorPresenter convertorObjectFor = gameState.GetConvertorObjectFor(convertor);
            gameState.dynamicHintPresenter.ShowDragHintSign(foodObjectFor.transform.position,
                convertorObjectFor.transform.position);
            Start();
        }

        public override bool IsSatisfied()
        {
            ConvertorPresenter convertorObjectFor = gameState.GetConvertorObjectFor(convertor);
            return convertorObjectFor.currentFoods.Contains(food);
        }

        public override void OnEvent(GameEvent evt, object sender)
        {
            // Both the input food and the convertor must match; e.g. dropping the right food into
            // another convertor falls to the restart branch below.
            if (evt is ConverterInputAddedEvent && evt.As<ConverterInputAddedEvent>().input == food &&
                evt.As<ConverterInputAddedEvent>().converter.convertorRef == convertor)
            {
                Stop();
                sequence.Next();
            }
            else if (
                evt is IngredientCategoryClosedEvent ||
                (evt is ConverterInputAddedEvent && evt.As<ConverterInputAddedEvent>().input != food) ||
                (evt is ConverterInputAddedEvent && evt.As<ConverterInputAddedEvent>().converter.convertorRef != convertor))
            {
                // Restart goes back to step 0 without skipping satisfied steps; a step such as
                // OpenCategory checks itself in Execute and moves on. Events that match neither
                // branch leave the step waiting.
                Stop();
                sequence.Restart();
            }
        }
    }
}
