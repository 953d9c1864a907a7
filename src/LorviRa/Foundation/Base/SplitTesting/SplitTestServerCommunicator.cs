using System;
using NiceJson;

namespace LorviRa.Foundation.Base.SplitTesting
{
    /// <summary>
    /// Talks to the split test server: which cohort the user belongs to, and the balance config of
    /// a cohort. Exactly one callback runs per request.
    /// </summary>
    public interface SplitTestServerCommunicator : Service
    {
        void RequestCohort(Action<int> onSuccess, Action onFailure);

        void RequestBalanceConfig(int cohortVersion, Action<JsonObject> onSuccess, Action onFailure);
    }
}
