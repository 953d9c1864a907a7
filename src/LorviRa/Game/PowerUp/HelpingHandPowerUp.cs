namespace LorviRa.Game.PowerUp {
    /// <summary>
    /// Points the player at the raw ingredients of the target order's recipe; the order is picked
    /// the way an instant delivery's is.
    /// </summary>
    public class HelpingHandPowerUp : InstantDeliveryPowerUp {
        public HelpingHandPowerUp(PowerUpConfig config) : base(config) {
        }

        protected override void DoExecute() {
            gameState.GetComponentInChildren<KitchenPresenter>().HelpingHandActivation(order.recipe);
        }
    }
}
