/*
 * Keeps the level's running counters in ListenableVariable fields and adds up elapsed time while
 * registered on the general gameplay time channel. Start and Stop register and unregister it.
 * SetTimeFreeze pauses the clock without unregistering, and Clear destroys every counter.
 */
using LorviRa.Foundation.Base.TimeManagement;
using UnityEngine;

namespace LorviRa.Game.Gameplay
{
    public class LevelStateController : Updatable
    {
        public ListenableVariable<int> totalOrders = new ListenableVariable<int>(0);
        public ListenableVariable<int> totalFailedOrders = new ListenableVariable<int>(0);
        public ListenableVariable<int> totalDeliveredOrders = new ListenableVariable<int>(0);
        public ListenableVariable<int> totalCoins = new ListenableVariable<int>(0);
        public ListenableVariable<int> totalTrashes = new ListenableVariable<int>(0);
        public ListenableVariable<int> totalBurns = new ListenableVariable<int>(0);
        /// <summary>
        /// Advanced by UpdateTime with the dt delivered by the time channel.
        /// </summary>
        public ListenableVariable<float> elapsedTime = new ListenableVariable<float>(0);

        private bool isTimeFreezed = false;
        
        public void Start()
        {
            ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.generalGameplayTimeChannel);
        }

        public void Stop()
        {
            ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
        }

        public void Clear()
        {
            totalOrders.Destroy();
            totalFailedOrders.Destroy();
            totalDeliveredOrders.Destroy();
            totalCoins.Destroy();
            totalTrashes.Destroy();
            totalBurns.Destroy();
            elapsedTime.Destroy();
        }

        public void SetTimeFreeze(bool isFreezed)
        {
            isTimeFreezed = isFreezed;
        }

        public void UpdateTime(float dt)
        {
            if (!isTimeFreezed)
            {
                // Freezing skips the whole tick, so time that passes while frozen is never
                // counted.
                elapsedTime.SetValue(elapsedTime.Value() + dt);                
            }
        }

        public void IncrementOrders()
        {
            // Reads the value and writes it back plus one, so each call raises the count by
            // exactly one.
            totalOrders.SetValue(totalOrders.Value() + 1);
        }

        public void IncrementDeliveredOrders()
        {
            totalDeliveredOrders.SetValue(totalDeliveredOrders.Value() + 1);
        }

        public void AddScore(int amount)
        {
            totalCoins.SetValue(totalCoins.Value() + amount);
        }

        public void IncrementFailedOrders()
        {
            totalFailedOrders.SetValue(totalFailedOrders.Value() + 1);
        }

        public void IncrementTrashes()
        {
            totalTrashes.SetValue(totalTrashes.Value() + 1);
            Debug.Log("Trashes " + totalTrashes.Value());
        }

        public void IncrementBurnedFood()
        {
            totalBurns.SetValue(totalBurns.Value() + 1);
        }
    }
}
