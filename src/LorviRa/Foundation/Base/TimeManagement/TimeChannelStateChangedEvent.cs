namespace LorviRa.Foundation.Base.TimeManagement
{
    /// <summary>
    /// Sent when a channel is paused or resumed. Channels under it change their global state too,
    /// so listeners re-query TimeManager.IsChannelGloballyPaused for the channel they follow.
    /// </summary>
    public class TimeChannelStateChangedEvent : GameEvent
    {
        public Channel channel;
        public bool paused;
    }
}
