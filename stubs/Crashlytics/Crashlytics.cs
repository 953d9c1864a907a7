// Stand-in for Fabric's Fabric.Crashlytics.Crashlytics (not Fabric's code): reports are recorded in a list and printed; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        /// <summary>The stand-in's own record (not Crashlytics' API): every custom exception of this run as "name: reason".</summary>
        public static readonly List<string> StandInRecordedExceptions = new List<string>();

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            StandInRecordedExceptions.Add(name + ": " + reason);
            Debug.Log("[Crashlytics stand-in] " + name + ": " + reason);
        }
    }
}
