// Stand-in for the Adjust SDK's com.adjust.sdk.Adjust and AdjustEvent (not Adjust's code): events are recorded in a list and printed; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal readonly string eventToken;
        internal double? revenue;
        internal string currency;
        internal readonly List<KeyValuePair<string, string>> partnerParameters = new List<KeyValuePair<string, string>>();

        /// <summary>The stand-in's own record (not Adjust's API): the event's token and partner parameters, in the order added.</summary>
        public string StandInEventToken => eventToken;
        public IReadOnlyList<KeyValuePair<string, string>> StandInPartnerParameters => partnerParameters;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void setRevenue(double amount, string currency)
        {
            revenue = amount;
            this.currency = currency;
        }

        public void addPartnerParameter(string key, string value)
        {
            partnerParameters.Add(new KeyValuePair<string, string>(key, value));
        }

        public override string ToString()
        {
            string text = eventToken + " {" + string.Join(", ", partnerParameters.Select(p => p.Key + "=" + p.Value)) + "}";
            return revenue.HasValue ? text + " revenue " + revenue.Value + " " + currency : text;
        }
    }

    public static class Adjust
    {
        private static readonly string adid = Guid.NewGuid().ToString("N");

        /// <summary>The stand-in's own record (not Adjust's API): every event tracked in this run, oldest first.</summary>
        public static readonly List<AdjustEvent> StandInTrackedEvents = new List<AdjustEvent>();

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            StandInTrackedEvents.Add(adjustEvent);
            Debug.Log("[Adjust stand-in] trackEvent " + adjustEvent);
        }

        /// <summary>The device's Adjust id: made once per run.</summary>
        public static string getAdid()
        {
            return adid;
        }

        /// <summary>No advertising id exists here: the callback gets null.</summary>
        public static void getGoogleAdId(Action<string> onDeviceIdsRead)
        {
            onDeviceIdsRead(null);
        }
    }
}
