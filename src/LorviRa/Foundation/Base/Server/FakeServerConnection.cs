/*
 * A server connection that holds canned config and cohort response strings, filled in by the
 * configuration manager when it is constructed, and that throws on any request.
 */
using System;
using LorviRa.Foundation.Base.Configuration;

namespace LorviRa.Foundation.Base.Server
{
    public class FakeServerConnection : ServerConnection
    {
        public string configsResponse;
        public string cohortResponse;

        public FakeServerConnection()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }

        public void Request(HTTPRequest request, Action<string> onSuccess, Action<string> onFailure)
        {
            throw new NotSupportedException("FakeServerConnection does not perform requests.");
        }
    }
}
