namespace TelreTro.Console
{
    /// <summary>
    /// Switch of the developer console's log.
    /// </summary>
    public static class Logger
    {
        public static bool Enabled;
    }
}
