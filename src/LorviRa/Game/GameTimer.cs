/*
 * Counts a duration down on one time channel and calls its callback when the duration runs out; a
 * new timer holds a no-op callback until SetCallback.
 */
using System;

namespace LorviRa.Game
{
    public class GameTimer : LorviRa.Foundation.Base.TimeManagement.Updatable
    {
        private Action callback = () => { };
        private readonly LorviRa.Foundation.Base.TimeManagement.Channel channel;
        private float remainingTime;
        private bool isStarted;


        public GameTimer(LorviRa.Foundation.Base.TimeManagement.Channel channel)
        {
            this.channel = channel;
        }

        public void Start(float duration)
        {
            // Registers only on the first Start of a run; calling Start while running just resets
            // the remaining time.
            if (!isStarted)
            {
                isStarted = true;
                ServiceLocator.Find<LorviRa.Foundation.Base.TimeManagement.TimeManager>().RegisterUpdatable(this,
                    channel);
            }

            remainingTime = duration;
        }

        public void Stop()
        {
            isStarted = false;
            ServiceLocator.Find<LorviRa.Foundation.Base.TimeManagement.TimeManager>().UnRegisterUpdatable(this);
        }

        public bool IsStopped()
        {
            return !isStarted;
        }

        public void UpdateTime(float dt)
        {
            // With 0.1 s left and a 0.25 s tick, remainingTime becomes -0.15 and the timer fires;
            // Start(0) fires on the first tick.
            remainingTime -= dt;
            if (remainingTime <= 0f)
            {
                // Stops before calling back so the callback can Start the timer again; stopping
                // afterwards would unregister that new run.
                Stop();
                callback();
            }
        }

        public void SetCallback(Action callback)
        {
            this.callback = callback;
        }

        public float RemainingTime()
        {
            return remainingTime;
        }
    }
}
