/*
 * Debug statistics collector for one stage at a time, active only when enabled in the inspector or
 * forced through Init. Once registered with the EventManager, it opens a tracking window on
 * StageStartedEvent and closes it on StageFinishEvent; in between, score events add to the
 * delivery and coin totals, and customer enter and miss callbacks from the customer controller add
 * timed entries. Each entry snapshots elapsed time, the recipe and flow values as it is built.
 * Closing the window formats a text report, stores it in logs and writes it to the Unity console.
 */
using UnityEngine;
using System.Collections.Generic;
using LorviRa.Game.Gameplay;
using LorviRa.Data;
using System.Text;
using LorviRa.Game.Gameplay.Ordering;

namespace LorviRa.Overlay
{
    public class GameplayStatisticsTracker : MonoBehaviour, EventListener
    {
        /// <summary>
        /// Entries capture their values at construction, so the report shows the state at event
        /// time, not at report time.
        /// </summary>
        private class EventData{ public float eventTime; public EventData(float eventTime){ this.eventTime = eventTime; } }
        private class CustomerEventData:EventData
        {
            public RecipeConfig recipe;
            public float levelFlowValue;
            public float foodFlowValue;

            /// <summary>
            /// Elapsed stage time is read here, which stamps each entry with the moment it is
            /// created.
            /// </summary>
            public CustomerEventData(Customer customer,State_InGame gameState):base(gameState.stateController.elapsedTime.Value())
            {
                recipe = customer.Order().recipe;
                // The as cast is null for other controller types; StartTracking only begins
                // tracking when the controller is chunk-based.
                levelFlowValue = (gameState.orderingFlowController as ChunkBasedLevelOrderingFlowController).CurrentFlowValue();                
                foodFlowValue = FlowValueOf( recipe,gameState);                
            }

            /// <summary>
            /// Returns the flow value of the first chunk that contains this recipe, or -1 when no
            /// chunk has it.
            /// </summary>
            float FlowValueOf(RecipeConfig recipe,State_InGame gameState)
            {
                var controller = gameState.orderingFlowController as ChunkBasedLevelOrderingFlowController;
                foreach (var chunk in controller.Chunks())
                {
                    if (chunk.HasRecipe(recipe)) return chunk.flowValue;
                }
                return -1;
            }
        }
        private class CustomerEnteringEventData:CustomerEventData{
            public CustomerEnteringEventData(Customer customer,State_InGame gameState):base(customer,gameState){}
        }
        private class CustomerMissedEventData:CustomerEventData
        {
            public CustomerMissedEventData(Customer customer, State_InGame gameState) : base(customer, gameState){}
        }
        private class CustomerServicedEventData : CustomerEventData { 
            public float remainingTime;
            public CustomerServicedEventData(CustomerScoreAppliedEvent evt,State_InGame state_InGame):base(evt.customer,state_InGame){
                // Stored as a fraction of the order's lifetime, e.g. RemaingTime 3 and LifeTime 12
                // give 0.25.
                remainingTime = evt.customer.Order().RemaingTime() / evt.customer.Order().LifeTime();
            }
        }

        /// <summary>
        /// Inspector switch; Init does nothing unless this or forceEnable is true.
        /// </summary>
        public bool enable = false;
        bool isTracking = false;
        /// <summary>
        /// isEnabled stops a second Init from registering again; isTracking marks the span between
        /// stage start and stage finish.
        /// </summary>
        bool isEnabled = false;
        Summary summary = new Summary(); 
        List<EventData> eventsData = new List<EventData>();
        List<string> logs = new List<string>();

        /// <summary>
        /// Value type, so StartTracking resets every counter by assigning a fresh instance.
        /// </summary>
        public struct Summary
        {
            public int totalMisses;
            public int totalDeliveries;
            public int totalTips;
            public int totalPremiums;
            public int totalBaseCoins;
        }

        public void Init(bool forceEnable = false)
        {
            if (!enable && !forceEnable) return;
            if (isEnabled) return;
            isEnabled = true;
            Debug.LogError("GameplayStatisticsTracker is enabled. Please disable this in production build.");
            ServiceLocator.Find<EventManager>().Register(this);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            // Start and stop are handled before the tracking check, so the finishing event itself
            // is never passed on as a tracking event, while the starting one is.
            if (evt.IsTypeOf<StageStartedEvent>())
            {
                StartTracking();
            }
            else if (evt.IsTypeOf<StageFinishEvent>())
            {
                StopTacking();
            }
            if (isTracking)
            {
                ProcessTrackingEvents(evt);
            }
        }

        void ProcessTrackingEvents(GameEvent evt)
        {
            // Only score events are handled here; entering and missed customers arrive through
            // customer-controller callbacks instead.
            if (evt.IsTypeOf<CustomerScoreAppliedEvent>())
            {
                summary.totalDeliveries++;
                summary.totalTips += evt.As<CustomerScoreAppliedEvent>().orderTipScore;
                summary.totalPremiums += evt.As<CustomerScoreAppliedEvent>().orderPremiumIngredientScore;
                summary.totalBaseCoins += evt.As<CustomerScoreAppliedEvent>().orderBaseScore;
                eventsData.Add(new CustomerServicedEventData(evt.As<CustomerScoreAppliedEvent>(), GameState()));
            }
        } 
        
        void StartTracking()
        {
            // Tracking is skipped under other ordering controllers because every entry reads chunk
            // flow values from this controller type.
            if ((!(GameState().orderingFlowController is ChunkBasedLevelOrderingFlowController))) return;
            isTracking = true;
            // Summary and entries are cleared per stage, so each report covers a single stage.
            summary = new Summary();
            eventsData.Clear();
            GameState().customerController.AddOnCustomerAddedListener(TrackCustomerEnterance);
            GameState().customerController.AddOnCustomerMissedListener(TrackCustomerMissed);
        }

        void TrackCustomerMissed(Customer customer)
        {
            summary.totalMisses++;
            eventsData.Add(new CustomerMissedEventData(customer, GameState()));
            
        }

        void TrackCustomerEnterance(Customer customer)
        {
            eventsData.Add(new CustomerEnteringEventData(customer,GameState()));
        }

        void StopTacking()
        {
            // Ignores a finish event with no tracked stage, e.g. after StartTracking returned
            // early.
            if (!isTracking) return;
            isTracking = false;
            // The report is built twice: once for the stored logs and again inside LogStatistics
            // for the console.
            logs.Add(StringifyReport());
            LogStatistics();
        }

        void LogStatistics()
        {
            var str = StringifyReport();
            Debug.Log(str);
        }

        /// <summary>
        /// Returns the list itself, so callers see reports added later and lose them after
        /// ClearLogs.
        /// </summary>
        public List<string> Logs()
        {
            return logs;
        }

        public void ClearLogs()
        {
            logs.Clear();
        }

        string StringifyReport()
        {
            var builder = new StringBuilder();
            builder.AppendLine("________________________ STATISTICS REPORT __________________________");
            // Level index and star come from the static KitchenManager level, i.e. whatever level
            // is loaded when the stage ends.
            builder.AppendLine($"------------------------------ SUMMARY for {KitchenManager.level.levelRef.levelIndex}:{KitchenManager.level.levelConfig.star} -----------------------");
            builder.AppendLine($"TotalTime: {GameState().stateController.elapsedTime.Value().ToString("n2")}| Deliveries: {summary.totalDeliveries}| Misses: {summary.totalMisses}| BaseCoins: {summary.totalBaseCoins}| Tips: {summary.totalTips}| Premiums: {summary.totalPremiums}");
            builder.AppendLine($"------------------------------ EVENTS ----------------------------");
            // Each entry is followed by an empty line; entries of an unrecognized type print as
            // empty lines as well.
            foreach (var evt in eventsData) builder.AppendLine(Stringify(evt)).AppendLine(string.Empty);
            builder.AppendLine("__________________________________________________________________");
            return builder.ToString();
        }

        /// <summary>
        /// The three customer entry types are siblings, so the order of these checks does not
        /// change the result.
        /// </summary>
        string Stringify(EventData evt)
        {
            if (evt is CustomerEnteringEventData)
            {
                var parsed = evt.As<CustomerEnteringEventData>();
                return $"Enterance: time:{parsed.eventTime.ToString("n2")}| food: {parsed.recipe.displayName_en}| flowValue: {parsed.levelFlowValue}/{parsed.foodFlowValue}";
            }
            else if (evt is CustomerMissedEventData)
            {
                var parsed = evt.As<CustomerMissedEventData>();
                // Missed customers always report zero remaining time, since no fraction is stored
                // for them.
                return $"Missed: time:{parsed.eventTime.ToString("n2")}| food: {parsed.recipe.displayName_en}| remaining: 0";
            }
            else if (evt is CustomerServicedEventData)
            {
                var parsed = evt.As<CustomerServicedEventData>();
                return $"Delivery: time:{parsed.eventTime.ToString("n2")}| food: {parsed.recipe.displayName_en}| remaining: {parsed.remainingTime.ToString("n2")}";
            }
            return string.Empty;
        }

        /// <summary>
        /// Casts the current game state, so the tracker relies on running while the in-game state
        /// is current.
        /// </summary>
        State_InGame GameState()
        {
            return Base.gameManager.CurrentState.As<State_InGame>();
        }
    }
}
