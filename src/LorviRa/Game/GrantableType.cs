namespace LorviRa.Game
{
    /// <summary>
    /// Something the player can be given and own a number of.
    /// </summary>
    public interface GrantableType
    {
        int OwnedAmount();

        void Grant(int amount, string sinkAndSourceEventType = "");
    }
}
