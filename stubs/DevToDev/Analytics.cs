// Stand-in for the DevToDev SDK 1.x's DevToDev.Analytics and CustomEventParams (not DevToDev's code): events are recorded in a list and printed; nothing is sent.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace DevToDev
{
    public class CustomEventParams
    {
        internal readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        /// <summary>The stand-in's own record (not DevToDev's API): the parameters in the order added.</summary>
        public IReadOnlyList<KeyValuePair<string, object>> StandInParameters => parameters;

        public void AddParam(string key, string value)
        {
            parameters.Add(new KeyValuePair<string, object>(key, value));
        }

        public void AddParam(string key, int value)
        {
            parameters.Add(new KeyValuePair<string, object>(key, value));
        }

        public void AddParam(string key, long value)
        {
            parameters.Add(new KeyValuePair<string, object>(key, value));
        }

        public void AddParam(string key, double value)
        {
            parameters.Add(new KeyValuePair<string, object>(key, value));
        }

        public override string ToString()
        {
            return "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
        }
    }

    public static class Analytics
    {
        /// <summary>The stand-in's own record (not DevToDev's API): every custom event of this run as (name, parameters).</summary>
        public static readonly List<KeyValuePair<string, CustomEventParams>> StandInCustomEvents = new List<KeyValuePair<string, CustomEventParams>>();

        /// <summary>The user's DevToDev id: the device's id, so it stays the same from run to run.</summary>
        public static string UserId
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        public static void CustomEvent(string eventName, CustomEventParams eventParams)
        {
            StandInCustomEvents.Add(new KeyValuePair<string, CustomEventParams>(eventName, eventParams));
            Debug.Log("[DevToDev stand-in] CustomEvent " + eventName + " " + eventParams);
        }
    }
}
