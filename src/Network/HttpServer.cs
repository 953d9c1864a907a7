using System;
using LorviRa.Foundation.Base.Server;

namespace Network
{
    /// <summary>
    /// The game server's HTTP side: HttpMainServer sends for real, HttpMock answers from mock data.
    /// </summary>
    public interface HttpServer
    {
        void Init();

        void SetAccessToken(string accessToken);

        void SendRequest(HTTPRequest request, Action<string> onSuccess, Action<string> onFailure);
    }
}
