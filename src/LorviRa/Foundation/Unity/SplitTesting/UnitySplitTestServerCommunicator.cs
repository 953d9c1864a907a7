/*
 * Both public requests build a GET on the configured URL and pass it to Send, which asks the
 * ServerConnection service. Send parses the reply text into a JsonObject and calls onFailure when
 * parsing gives null. RequestCohort also has to read a cohort version from that object.
 */
using System;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.Server;
using LorviRa.Foundation.Base.SplitTesting;
using NiceJson;
using UnityEngine;

namespace LorviRa.Foundation.Unity.SplitTesting
{
    /// <summary>
    /// Asks the split test server at the configured URL through the ServerConnection service:
    /// GET {url}/cohort answers {"cohortVersion":n}; GET {url}/configs?cohortVersion=n answers the
    /// balance config object. A failed request or an unreadable reply calls onFailure.
    /// </summary>
    public class UnitySplitTestServerCommunicator : SplitTestServerCommunicator
    {
        /// <summary>
        /// Paths are appended to this as is, so a trailing slash would give a double slash, as in
        /// "{url}//cohort".
        /// </summary>
        private string serverURL = string.Empty;

        public UnitySplitTestServerCommunicator()
        {
            // A ConfigurationManager service must be found at construction, since serverURL is
            // only set through it.
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }

        public void SetServerURL(string serverURL)
        {
            this.serverURL = serverURL;
        }

        public void RequestCohort(Action<int> onSuccess, Action onFailure)
        {
            var request = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.GET)
                .SetURL(serverURL + "/cohort")
                .Build();
            Send(request, reply =>
            {
                int cohortVersion;
                // A reply that parses but has no readable cohort version still ends in onFailure.
                if (SplitTestServerReply.TryReadCohort(reply, out cohortVersion))
                    onSuccess(cohortVersion);
                else
                    onFailure();
            }, onFailure);
        }


        public void RequestBalanceConfig(int cohortVersion, Action<JsonObject> onSuccess, Action onFailure)
        {
            // For example, cohort 4 gives "{url}/configs?cohortVersion=4".
            var request = new HTTPRequestBuilder()
                .SetType(HTTPRequestType.GET)
                .SetURL(serverURL + "/configs?cohortVersion=" + cohortVersion)
                .Build();
            Send(request, onSuccess, onFailure);
        }

        private void Send(HTTPRequest request, Action<JsonObject> onReply, Action onFailure)
        {
            ServiceLocator.Find<ServerConnection>().Request(request, text =>
            {
                // Null marks unreadable text, which turns a transport success into onFailure.
                JsonObject reply = SplitTestServerReply.Parse(text);
                if (reply != null)
                    onReply(reply);
                else
                    onFailure();
            }, error =>
            {
                // Only transport failures are logged; parse failures call onFailure without a log
                // entry.
                Debug.LogWarningFormat("Split test server request {0} failed: {1}", request.url, error);
                onFailure();
            });
        }
    }
}
