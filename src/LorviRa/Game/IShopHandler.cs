namespace LorviRa.Game
{
    /// <summary>
    /// A shop item that can be applied (given to the player) once bought.
    /// </summary>
    public interface IShopHandler
    {
        void Apply(string sinkAndSourceEventType);
    }
}
