using System;
using LorviRa.Foundation.Base.Server;
using NiceJson;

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
            var reply = SplitTestServerReply.Parse(connection.cohortResponse);
            int cohortVersion;
            if (SplitTestServerReply.TryReadCohort(reply, out cohortVersion))
                onSuccess(cohortVersion);
            else
                onFailure();
        }

        /// <summary>
        /// The canned configs are the same for every cohort.
        /// </summary>
        public void RequestBalanceConfig(int cohortVersion, Action<JsonObject> onSuccess, Action onFailure)
        {
            var reply = SplitTestServerReply.Parse(connection.configsResponse);
            if (reply != null)
                onSuccess(reply);
            else
                onFailure();
        }
    }
}
