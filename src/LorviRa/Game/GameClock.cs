/*
 * Each Schedule call builds a fresh GameTimer on the given channel and stores it under the
 * callback, so a later UnSchedule with an equal delegate can stop it.
 */
using System;
using System.Collections.Generic;
using LorviRa.Foundation.Base.TimeManagement;

namespace LorviRa.Game
{
    /// <summary>
    /// Runs callbacks after a delay and keys each timer by its delegate, so scheduling the same
    /// delegate again stops the old timer and replaces it.
    /// </summary>
    public class GameClock : Service
    {
        /// <summary>
        /// Delegates compare equal when they share target and method, so a new delegate to the same
        /// method on the same object finds the existing entry.
        /// </summary>
        private Dictionary<Action, GameTimer> scheduledActions = new Dictionary<Action, GameTimer>();

        public GameClock()
        {
        }

        public void Schedule(float delay, Action callback, Channel channel)
        {
            UnSchedule(callback);
            GameTimer gameTimer = new GameTimer(channel);
            gameTimer.SetCallback(callback);
            gameTimer.Start(delay);
            scheduledActions[callback] = gameTimer;
        }

        public void UnSchedule(Action callback)
        {
            if (!scheduledActions.ContainsKey(callback))
            {
                return;
            }

            StopTimer(scheduledActions[callback]);
            scheduledActions.Remove(callback);
        }

        private void StopTimer(GameTimer gameTimer)
        {
            gameTimer.Stop();
        }

        public void UnSchedule(object obj)
        {
            // Copies the keys first because UnSchedule(key) removes entries, and a dictionary
            // can't change while it is being enumerated.
            var allKeys = new List<Action>(scheduledActions.Keys);
            foreach (var key in allKeys)
            {
                // Matches every callback whose delegate target is obj, so all timers scheduled
                // with that object's instance methods are stopped.
                if (key.Target == obj)
                {
                    UnSchedule(key);
                }
            }
        }
    }
}
