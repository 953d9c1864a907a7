using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorviRa.Foundation.Base.TimeManagement
{
    /// <summary>
    /// Ticks each registered Updatable once a frame with the frame's delta time, unless its
    /// channel or any channel above it is paused.
    /// </summary>
    public class TimeManager : MonoBehaviour, Service
    {
        private readonly List<Updatable> updatables = new List<Updatable>();
        private readonly Dictionary<Updatable, Channel> updatableChannels = new Dictionary<Updatable, Channel>();
        // Each registered channel with its parent (null for a top channel).
        private readonly Dictionary<Channel, Channel> channelParents = new Dictionary<Channel, Channel>();
        private readonly HashSet<Channel> pausedChannels = new HashSet<Channel>();

        public void RegisterChannel(Channel channel)
        {
            if (!channelParents.ContainsKey(channel))
                channelParents.Add(channel, null);
        }

        /// <summary>
        /// The parent must be registered first.
        /// </summary>
        public void RegisterChannelToParent(Channel child, Channel parent)
        {
            if (!channelParents.ContainsKey(parent))
                throw new ArgumentException(string.Format("Parent time channel {0} is not registered.", parent));
            channelParents[child] = parent;
        }

        /// <summary>
        /// Registering again only moves the updatable to the given channel; it is never ticked
        /// twice a frame.
        /// </summary>
        public void RegisterUpdatable(Updatable updatable, Channel channel)
        {
            if (!updatableChannels.ContainsKey(updatable))
                updatables.Add(updatable);
            updatableChannels[updatable] = channel;
        }

        public void UnRegisterUpdatable(Updatable updatable)
        {
            if (updatableChannels.Remove(updatable))
                updatables.Remove(updatable);
        }

        public void Pause(Channel channel)
        {
            if (pausedChannels.Add(channel))
                NotifyStateChanged(channel, true);
        }

        public void Resume(Channel channel)
        {
            if (pausedChannels.Remove(channel))
                NotifyStateChanged(channel, false);
        }

        /// <summary>
        /// True when the channel itself or any channel above it is paused.
        /// </summary>
        public bool IsChannelGloballyPaused(Channel channel)
        {
            var current = channel;
            while (current != null)
            {
                if (pausedChannels.Contains(current))
                    return true;
                if (!channelParents.TryGetValue(current, out current))
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Works on a copy, so an updatable may (un)register itself or others while ticked. One
        /// unregistered earlier in this frame is not ticked; one registered now waits for the next
        /// frame.
        /// </summary>
        private void Update()
        {
            var dt = Time.deltaTime;
            foreach (var updatable in updatables.ToArray())
            {
                Channel channel;
                if (!updatableChannels.TryGetValue(updatable, out channel))
                    continue;
                if (!IsChannelGloballyPaused(channel))
                    updatable.UpdateTime(dt);
            }
        }

        private void NotifyStateChanged(Channel channel, bool paused)
        {
            EventManager eventManager;
            try
            {
                eventManager = ServiceLocator.Find<EventManager>();
            }
            catch (Exception)
            {
                // ServiceLocator.Find throws when no event manager is registered: nobody listens.
                return;
            }
            eventManager.Propagate(new TimeChannelStateChangedEvent {channel = channel, paused = paused}, this);
        }
    }
}
