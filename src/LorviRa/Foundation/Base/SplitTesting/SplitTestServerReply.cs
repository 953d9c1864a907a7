using System;
using NiceJson;
using UnityEngine;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// Reads the split test server's replies, for the real and the fake communicator alike: a
    /// JSON object, with {"cohortVersion":n} for a cohort. Unreadable replies give null/false.
    /// </summary>
    public static class SplitTestServerReply
    {
        public static JsonObject Parse(string reply)
        {
            if (string.IsNullOrEmpty(reply))
                return null;
            try
            {
                return JsonNode.ParseJsonString(reply) as JsonObject;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Split test server reply isn't JSON: \"{0}\"\n{1}", reply, e);
                return null;
            }
        }

        public static bool TryReadCohort(JsonObject reply, out int cohortVersion)
        {
            cohortVersion = 0;
            try
            {
                if (reply == null || !reply.ContainsKey("cohortVersion"))
                    return false;
                cohortVersion = (int) reply["cohortVersion"];
                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Split test server sent an unreadable cohort:\n{0}", e);
                return false;
            }
        }
    }
}
