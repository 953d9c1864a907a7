namespace LorviRa.Game.PowerUp {
    /// <summary>
    /// Convertors finish what they cook at once while the power-up runs.
    /// </summary>
    public class InstantConvertPowerUp : PowerUp {
        public InstantConvertPowerUp(PowerUpConfig config) : base(config) {
        }

        protected override void DoExecute() {
            gameState.Converters().ForEach(x => x.SetInstantConvert(true));
        }

        protected override void DoCompleted() {
            gameState.Converters().ForEach(x => x.SetInstantConvert(false));
        }
    }
}
