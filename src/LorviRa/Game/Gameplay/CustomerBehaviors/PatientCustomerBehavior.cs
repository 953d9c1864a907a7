/*
 * Halves the rate at which the order's waiting time passes, so a 30 s order lasts 60 s.
 */
namespace LorviRa.Game.Gameplay.CustomerBehaviors
{
    public class PatientCustomerBehavior : CustomerBehaviorBase
    {
        public PatientCustomerBehavior(LevelCustomerController flowController) : base(flowController)
        {
        }

        public override float WaitingTimePassageModifier()
        {
            return 0.5f;
        }
    }
}
