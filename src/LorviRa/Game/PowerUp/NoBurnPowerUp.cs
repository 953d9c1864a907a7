/*
 * Turns the game state's no-burn flag on when executed and back off when its active time runs out.
 */
using LorviRa.Foundation.Base.TimeManagement;
using UnityEngine;

namespace LorviRa.Game.PowerUp {
    public class NoBurnPowerUp : PowerUp {
        public NoBurnPowerUp(PowerUpConfig config) : base(config) {
        }

        protected override void DoExecute() {
            gameState.SetNoBurnActive(true);
        }

        protected override void DoCompleted() {
            gameState.SetNoBurnActive(false);
        }
    }
}
