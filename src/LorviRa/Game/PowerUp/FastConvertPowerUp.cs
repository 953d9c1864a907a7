/*
 * While active, converters run at the time modifier taken from the config read as
 * ThunderSetConfig, with the fast animation on. Completion restores speed 1 and turns the
 * animation off.
 */
using UnityEngine;

namespace LorviRa.Game.PowerUp {
    public class FastConvertPowerUp : PowerUp {
        public FastConvertPowerUp(PowerUpConfig config) : base(config) {
        }

        protected override void DoExecute() {
            gameState.SetConvetorsTimeSpeed(config.As<ThunderSetConfig>().converterTimeModifier);
            gameState.SetFastConvertAnimation(true);
        }

        protected override void DoCompleted() {
            gameState.SetConvetorsTimeSpeed(1);
            gameState.SetFastConvertAnimation(false);
        }
    }
}
