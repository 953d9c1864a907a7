/*
 * Turns the game state's time freeze on when executed and back off when its active time runs out.
 */
using LorviRa.Foundation.Base.TimeManagement;
using UnityEngine;

namespace LorviRa.Game.PowerUp {
    public class TimeFreezePowerUp : PowerUp {
        public TimeFreezePowerUp(TimeFreezeConfig powerUpRef) : base(powerUpRef) {
        }

        protected override void DoExecute() {
            gameState.SetTimeFreeze(true);
        }

        protected override void DoCompleted() {
            gameState.SetTimeFreeze(false);
        }
    }
}
