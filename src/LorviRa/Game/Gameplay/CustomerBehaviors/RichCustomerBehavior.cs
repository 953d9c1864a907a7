/*
 * Doubles the tip that LevelScoreController computes for this customer when served.
 */
namespace LorviRa.Game.Gameplay.CustomerBehaviors
{
    public class RichCustomerBehavior : CustomerBehaviorBase
    {
        public RichCustomerBehavior(LevelCustomerController flowController) : base(flowController)
        {
        }

        public override float TipModifier()
        {
            return 2f;
        }
    }
}
