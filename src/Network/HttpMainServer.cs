/*
 * Server that stamps each outgoing request with a JSON content type, the stored access token, the
 * market name and the client version code, then hands it to the shared server connection.
 */
using LorviRa.Foundation.Base.MarketFunctionality;
using LorviRa.Foundation.Base.PlatformFunctionality;
using LorviRa.Foundation.Base.Server;
using UnityEngine;

namespace Network
{
    
    public class HttpMainServer : HttpServer
    {
        #region Fields

        /// <summary>
        /// Stays empty until SetAccessToken is called, so requests made before that carry an empty
        /// token header.
        /// </summary>
        private string accessToken = string.Empty;

        #endregion

        public void Init()
        {
        }
        
        public void SetAccessToken(string accessToken)
        {
            this.accessToken = accessToken;
        }

        public void SendRequest(HTTPRequest request, System.Action<string> onSuccess, System.Action<string> onFailure)
        {
            request.headers.Add("Content-Type", "application/json");
            request.headers.Add("access-token", accessToken);
            request.headers.Add("market", ServiceLocator.Find<MarketFunctionalityManager>().MarketName());
            request.headers.Add("client-version", ServiceLocator.Find<PlatformFunctionalityManager>().VersionCode().ToString());
            ServiceLocator.Find<ServerConnection>().Request(request, onSuccess, onFailure);
        }
    }
}
