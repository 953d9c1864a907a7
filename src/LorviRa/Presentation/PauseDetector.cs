/*
 * Turns time-channel state changes into two inspector events for a single channel. It registers
 * with the event manager in Awake and unregisters in OnDestroy.
 */
using LorviRa.Foundation.Base.TimeManagement;
using UnityEngine;
using UnityEngine.Events;

namespace LorviRa.Presentation
{
    public class PauseDetector : MonoBehaviour, EventListener
    {
        public int channelId;
        public UnityEvent onPaused;
        public UnityEvent onResumed;

        IDedChannel channel;
        private void Awake()
        {

            // The channel is built once from channelId, so channelId must be set before Awake;
            // later changes have no effect.
            channel = new IDedChannel(channelId);
            ServiceLocator.Find<EventManager>().Register(this);
        }
        private void OnDestroy()
        {
            ServiceLocator.Find<EventManager>().UnRegister(this);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            // The event is not filtered by channel, so each such event fires one of the two
            // UnityEvents based on this channel's current paused state.
            if (evt is TimeChannelStateChangedEvent)
            {
                bool resumed = SceneServices.timeManager.IsChannelGloballyPaused(channel);
                if (resumed)
                {
                    onPaused.Invoke();
                }
                else
                {
                    onResumed.Invoke();
                }
            }
        }
    }
}
