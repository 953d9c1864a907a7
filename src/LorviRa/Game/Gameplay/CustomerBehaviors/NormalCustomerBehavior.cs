/*
 * Waits at the normal rate, returning the same multiplier as the base class and changing nothing
 * else.
 */
namespace LorviRa.Game.Gameplay.CustomerBehaviors
{
    public class NormalCustomerBehavior : CustomerBehaviorBase
    {
        public NormalCustomerBehavior(LevelCustomerController flowController) : base(flowController)
        {
        }

        public override float WaitingTimePassageModifier()
        {
            return 1f;
        }
    }
}
