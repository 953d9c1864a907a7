/*
 * Hint that tells the player to activate a converter. CreateHintSequence builds a one-step
 * sequence with an ActivateConvertor step and keeps it, so that Destroy can tear that sequence
 * down.
 */
using LorviRa.Foundation.Base;
using LorviRa.Presentation.HintSystem;
using UnityEngine;

namespace LorviRa.Game.Gameplay.HintSystem {
    public class ActivateConverterHint : Hint, Destroyable {
        public ConvertorConfig converter;
        private HintSequence sequence;

        public ActivateConverterHint(ConvertorConfig converter) {
            this.converter = converter;
        }

        public HintSequence CreateHintSequence(State_InGame gameState) {
            sequence = new HintSequence();
            sequence.AddStep(new ActivateConvertor(sequence, gameState, converter));
            return sequence;
        }

        public void Destroy() {
            sequence.Destroy();
        }

        /// <summary>
        /// Ranks between ServeFoodHint (3) and PutFoodInConverterHint (0 or 1) when HintDeterminer
        /// picks the highest priority.
        /// </summary>
        public int Priority() {
            return 2;
        }

        public override string ToString() {
            return $"Activate {converter.name}";
        }
    }
}
