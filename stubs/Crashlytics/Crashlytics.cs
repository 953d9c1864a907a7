// Stand-in for Fabric's Fabric.Crashlytics.Crashlytics (not Fabric's code): reports are printed; nothing is sent.
using UnityEngine;

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
            Debug.Log("[Crashlytics stand-in] " + name + ": " + reason);
        }
    }
}
