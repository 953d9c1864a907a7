/*
 * Makes the order's waiting time pass at double speed, so a 30 s order times out after 15 s.
 */
namespace LorviRa.Game.Gameplay.CustomerBehaviors
{
    public class ImpatientCustomerBehavior : CustomerBehaviorBase
    {
        public ImpatientCustomerBehavior(LevelCustomerController flowController) : base(flowController)
        {
        }

        public override float WaitingTimePassageModifier()
        {
            return 2f;
        }
    }
}
