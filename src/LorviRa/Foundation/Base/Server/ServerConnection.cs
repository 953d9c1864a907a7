using System;

namespace LorviRa.Foundation.Base.Server
{
    /// <summary>
    /// Sends one HTTP request. Exactly one of the callbacks runs, with the reply text on success
    /// or an error text on failure.
    /// </summary>
    public interface ServerConnection : Service
    {
        void Request(HTTPRequest request, Action<string> onSuccess, Action<string> onFailure);
    }
}
