/*
 * Hint step that shows a tap sign over the convertor's InGameConvertorChoice child and waits for a
 * convertor to be activated. IsSatisfied is always false, so HintSequence.Execute never skips past
 * this step.
 */
using LorviRa.Game;
using LorviRa.Game.Gameplay.HintSystem;

namespace LorviRa.Presentation.HintSystem
{
    public class ActivateConvertor : HintStep
    {
        private ConvertorConfig convertor;

        public ActivateConvertor(HintSequence sequence, State_InGame gameState, ConvertorConfig convertor)
            : base(sequence, gameState)
        {
            this.convertor = convertor;
        }

        public override void Execute(State_InGame gameState)
        {
            ConvertorPresenter convertorObjectFor = gameState.GetConvertorObjectFor(convertor);
            gameState.dynamicHintPresenter.ShowTapHintSign(convertorObjectFor.GetComponentInChildren<InGameConvertorChoice>().transform.position);
            Start();
        }

        public override bool IsSatisfied()
        {
            return false;
        }

        public override void OnEvent(GameEvent evt, object sender)
        {
            // Any ConverterActivatedEvent ends the step; the event's convertor is not compared
            // with the configured one.
            if (evt is ConverterActivatedEvent)
            {
                Stop();
                sequence.Next();
            }
        }
    }
}
