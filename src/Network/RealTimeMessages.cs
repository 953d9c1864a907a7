namespace Network
{
    /// <summary>
    /// Codes of the real-time match messages.
    /// </summary>
    public enum RealTimeMessages
    {
        MATCH_MADE,
        READY,
        COMMIT,
        DELIVER
    }
}
