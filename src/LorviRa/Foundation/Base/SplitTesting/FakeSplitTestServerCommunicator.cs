using System;
using LorviRa.Foundation.Base.Server;
using NiceJson;
using UnityEngine;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// Answers at once from the canned replies of a FakeServerConnection (filled by its
    /// configurer), in the server's format: cohortResponse like {"cohortVersion":2},
    /// configsResponse like {"configVersion":"5","configs":{...}}. An empty or unreadable reply
    /// counts as a failure.
    /// </summary>
    public class FakeSplitTestServerCommunicator : SplitTestServerCommunicator
    {
        private readonly FakeServerConnection connection = new FakeServerConnection();

        public void RequestCohort(Action<int> onSuccess, Action onFailure)
        {
            var reply = Parse(connection.cohortResponse);
            int cohortVersion;
            if (reply != null && TryReadCohort(reply, out cohortVersion))
                onSuccess(cohortVersion);
            else
                onFailure();
        }

        private static bool TryReadCohort(JsonObject reply, out int cohortVersion)
        {
            cohortVersion = 0;
            try
            {
                if (!reply.ContainsKey("cohortVersion"))
                    return false;
                cohortVersion = (int) reply["cohortVersion"];
                return true;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Fake split test server: unreadable cohort:\n{0}", e);
                return false;
            }
        }

        /// <summary>
        /// The canned configs are the same for every cohort.
        /// </summary>
        public void RequestBalanceConfig(int cohortVersion, Action<JsonObject> onSuccess, Action onFailure)
        {
            var reply = Parse(connection.configsResponse);
            if (reply != null)
                onSuccess(reply);
            else
                onFailure();
        }

        private static JsonObject Parse(string response)
        {
            if (string.IsNullOrEmpty(response))
                return null;
            try
            {
                return JsonNode.ParseJsonString(response) as JsonObject;
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Fake split test server: couldn't parse \"{0}\":\n{1}", response, e);
                return null;
            }
        }
    }
}
