/*
 * Wraps another HttpServer and, when mocking is on, answers requests from a list of canned
 * responses instead of passing them on. Init hands the instance to the configuration manager. A
 * request goes to the first enabled entry whose postfix appears in its URL. If no entry matches,
 * or mocking is off, the request is forwarded unchanged to the wrapped server, which also receives
 * every token change.
 */
using System.Collections.Generic;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.Server;
using UnityEngine;

namespace Network
{
    public class HttpMock : HttpServer
    {
        #region Members

        private HttpServer defaultServer;
        private bool tryMock;
        private List<RequestMockData> requestsMockData = new List<RequestMockData>();
        
        #endregion

        #region Methods

        public HttpMock(HttpServer defaultServer, bool tryMock)
        {
            this.tryMock = tryMock;
            this.defaultServer = defaultServer;
            Init();
        }

        public void Init()
        {
            ServiceLocator.Find<ConfigurationManager>().Configure(this);
        }
        
        public void AddMock(RequestMockData mock)
        {
            requestsMockData.Add(mock);
        }

        public void SetAccessToken(string accessToken)
        {
            // The mock keeps no token of its own; forwarding keeps the wrapped server's headers
            // correct for requests that fall through.
            defaultServer.SetAccessToken(accessToken);
        }

        void HttpServer.SendRequest(HTTPRequest request, System.Action<string> onSuccess, System.Action<string> onFailure)
        {
            if (tryMock)
            {
                Debug.LogWarning("Mock http server SendRequest: " + request.url);
                // List order sets precedence: the first match wins, so a broad postfix placed
                // earlier shadows later, more specific ones.
                foreach (RequestMockData data in requestsMockData)
                {
                    if (data.DoesMatch(request.url))
                    {
                        if (data.shouldFail)
                        {
                            // The callback runs synchronously, inside this SendRequest call.
                            onFailure.Invoke(data.CurrentResponse());
                        }
                        else
                        {
                            onSuccess.Invoke(data.CurrentResponse());
                        }
                        // Returning here skips the fallback below, so a matched request does not
                        // reach the wrapped server.
                        return;
                    }
                }
                defaultServer.SendRequest(request, onSuccess, onFailure);
            }
            else
            {
                defaultServer.SendRequest(request, onSuccess, onFailure);
            }
        }

        #endregion

        [System.Serializable]
        public class RequestMockData
        {
            #region Fields

            public string urlPostFix;

            public bool isDisabled;
            
            public bool shouldFail;

            public int currentResponseIndex;
            
            public Response[] possibleResponses;
            
            #endregion
            
            #region Methods

            /// <summary>
            /// Throws if currentResponseIndex is outside possibleResponses; this class never
            /// advances the index, so the same response repeats.
            /// </summary>
            public string CurrentResponse()
            {
                return possibleResponses[currentResponseIndex].responseMessage;
            }

            public bool DoesMatch(string url)
            {
                if (isDisabled)
                {
                    return false;
                }
                
                // This is a substring test, not a true suffix test: "login" matches both "/login"
                // and "/login/refresh", and an empty postfix matches every URL.
                return url.Contains(urlPostFix);
            }
            
            #endregion

            [System.Serializable]
            public struct Response
            {
                #region Fields
                public string description;
                public string responseMessage;
                #endregion
            }
        }
    }
}
