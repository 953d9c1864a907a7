using System;
using UnityEngine;

namespace LorviRa.Foundation.Unity
{
    /// <summary>
    /// Stopwatch on real time since startup.
    /// </summary>
    [Serializable]
    public class UnityWatch
    {
        private float startTime;
        private float stopTime;
        private bool isRunning;

        public void StartWatch()
        {
            startTime = Time.realtimeSinceStartup;
            isRunning = true;
        }

        public void StopWatch()
        {
            stopTime = Time.realtimeSinceStartup;
            isRunning = false;
        }

        /// <summary>
        /// Seconds from StartWatch to now, or to StopWatch once stopped.
        /// </summary>
        public float Duration()
        {
            return (isRunning ? Time.realtimeSinceStartup : stopTime) - startTime;
        }
    }
}
