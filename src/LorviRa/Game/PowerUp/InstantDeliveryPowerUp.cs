/*
 * Delivers the target order the moment it executes, so SetOrderTarget must be called first.
 * Completion after the active time undoes nothing.
 */
using UnityEngine;

namespace LorviRa.Game.PowerUp {
    public class InstantDeliveryPowerUp : PowerUp {
        protected FoodOrder order;

        public InstantDeliveryPowerUp(PowerUpConfig config) : base(config) {
        }

        public void SetOrderTarget(FoodOrder order) {
            this.order = order;
        }

        protected override void DoExecute() {
            order.Deliver();
        }

        protected override void DoCompleted() {
        }
    }
}
