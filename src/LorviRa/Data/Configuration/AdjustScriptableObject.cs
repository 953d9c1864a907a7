/*
 * Builds, for each analytics event type, the ordered list of parameter names the analytics sender
 * attaches to that event. A fixed base set is chosen from the numeric value of the event type.
 * Extra names come from the per-event flags stored in the asset's analyticsEventData list. The
 * names are lookup keys into the sender's parameter callback table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorviRa.Data.Configuration
{
    /// <summary>
    /// Lets instances of this asset be created from the Unity editor's Assets create menu.
    /// </summary>
    [CreateAssetMenu(menuName = "LorviRa/Configuration/AnalyticsEvents")]
    public class AdjustScriptableObject : ScriptableObject
    {
        [Serializable]
        public struct AnalyticsConfigData
        {
            public AnalyticsEventType EventType;
            public bool TimeInMatch;
            public bool TimeInShop;
            public bool TutorialStepTime;

            /// <summary>
            /// Adds the names of the set flags in a fixed order; with all three flags false the
            /// list is empty.
            /// </summary>
            public List<string> GetListOfParameters()
            {
                List<string> params_ = new List<string>();
                if (TimeInMatch)
                {
                    params_.Add("TimeInMatch");
                }
                if (TimeInShop)
                {
                    params_.Add("TimeInShop");
                }
                if (TutorialStepTime)
                {
                    params_.Add("TutorialStepTime");
                }
                return params_;
            }
        }
        /// <summary>
        /// Entries are matched by EventType, and only the first entry with a given type is used.
        /// </summary>
        public List<AnalyticsConfigData> analyticsEventData;
        public List<string> GetListOfParameters(AnalyticsEventType analyticsEventType)
        {
            List<string> params_ = new List<string>();
            AddBasicParameters(analyticsEventType, params_);
            // Base names come first and flagged extras follow, so one name can appear twice; for
            // example, a shop-range type whose entry also sets TimeInShop lists it twice.
            if (analyticsEventData.Exists(x => x.EventType == analyticsEventType))
            {
                var eventData = analyticsEventData.Find(x => x.EventType == analyticsEventType);
                params_.AddRange(eventData.GetListOfParameters());
            }
            return params_;
        }

        private void AddBasicParameters(AnalyticsEventType analyticsEventType, List<string> params_)
        {
            // These three launch types get no base parameters, so their list holds only the
            // flagged extras.
            if (analyticsEventType == AnalyticsEventType.AppOpen ||
                analyticsEventType == AnalyticsEventType.AppLoad ||
                analyticsEventType == AnalyticsEventType.FlagFirstOpen)
            {
                return;
            }
            else
            {
                params_.Add("PlayerLevel");
                params_.Add("MaxStage");
                params_.Add("MaxStar");
                params_.Add("Xp");
                params_.Add("Energy");
                params_.Add("Gold");
                params_.Add("Gem");
                params_.Add("Salt");
                params_.Add("Stage");
                params_.Add("Star");
                params_.Add("MatchId");
                params_.Add("InternetStatus");
                // Range bounds are exclusive: 25 gets TimeInShop, 95 gets TutorialStepTime, and
                // 20, 40 or 100 fall through to TimeInMatch.
                int type = (int)analyticsEventType;
                if ((type > 20 && type < 40) || (type > 190 && type < 200) || type == (int)AnalyticsEventType.LowEnergyRefillSuccess || type == (int)AnalyticsEventType.LowEnergyRefillFailed)
                {
                    params_.Add("TimeInShop");
                }
                else if (type > 90 && type < 100)
                {
                    params_.Add("TutorialStepTime");
                }
                else
                {
                    params_.Add("TimeInMatch");
                }
            }
        }
    }
}
