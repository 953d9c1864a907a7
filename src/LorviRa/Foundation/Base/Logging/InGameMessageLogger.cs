namespace LorviRa.Foundation.Base.Logging
{
    /// <summary>
    /// Shows a short message to the player, e.g. "not enough gems".
    /// </summary>
    public interface InGameMessageLogger : Service
    {
        void Log(string message);
    }
}
