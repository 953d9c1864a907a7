using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorviRa.Foundation.Unity
{
    /// <summary>
    /// Runs callbacks after a delay in real time (not slowed by pauses or the time scale). Like
    /// GameClock it keys each timer by its delegate, so scheduling the same delegate again
    /// restarts it.
    /// </summary>
    public class UnityClock : MonoBehaviour, Service
    {
        private class ScheduledAction
        {
            public float remainingTime;
            public object owner;
        }

        private readonly Dictionary<Action, ScheduledAction> scheduledActions = new Dictionary<Action, ScheduledAction>();

        /// <summary>
        /// Without an owner the callback's target object is its owner.
        /// </summary>
        public void Schedule(float delay, Action callback, object owner = null)
        {
            scheduledActions[callback] = new ScheduledAction {remainingTime = delay, owner = owner ?? callback.Target};
        }

        public void UnSchedule(Action callback)
        {
            scheduledActions.Remove(callback);
        }

        /// <summary>
        /// Cancels everything scheduled for that owner.
        /// </summary>
        public void UnSchedule(object owner)
        {
            var allKeys = new List<Action>(scheduledActions.Keys);
            foreach (var key in allKeys)
            {
                if (ReferenceEquals(scheduledActions[key].owner, owner))
                    UnSchedule(key);
            }
        }

        /// <summary>
        /// Works on a copy, so callbacks may schedule and unschedule. A timer is removed before
        /// its callback runs, so the callback can schedule itself again.
        /// </summary>
        private void Update()
        {
            var dt = Time.unscaledDeltaTime;
            var pending = new List<KeyValuePair<Action, ScheduledAction>>(scheduledActions);
            foreach (var pair in pending)
            {
                ScheduledAction current;
                // Skip timers cancelled or replaced by an earlier callback in this frame.
                if (!scheduledActions.TryGetValue(pair.Key, out current) || current != pair.Value)
                    continue;

                current.remainingTime -= dt;
                if (current.remainingTime <= 0f)
                {
                    scheduledActions.Remove(pair.Key);
                    pair.Key.Invoke();
                }
            }
        }
    }
}
