namespace LorviRa.Game.Gameplay
{
    /// <summary>
    /// How a customer reacts and scores; CustomerBehaviorBase is the default.
    /// </summary>
    public interface CustomerBehavior
    {
        void OnServiced();

        void OnTimedOut();

        float TipModifier();

        float WaitingTimePassageModifier();
    }
}
