using System;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Foundation.Base.Server;
using LorviRa.Foundation.Unity;
using LorviRa.Game.PvP;
using NiceJson;
using UnityEngine;

namespace Network
{
    /// <summary>
    /// The game's single door to its server. HTTP goes through HttpMock over HttpMainServer (the
    /// mock answers when its configurer is registered, else every request goes to the real
    /// server); the real-time side is RealtimeMock. Failed HTTP requests are turned into
    /// HttpExceptionEvent, and incoming real-time messages into their RealTimeEvent.
    /// </summary>
    public class ServerManager : Service
    {
        private readonly HttpServer httpServer;
        private readonly RealtimeServer realtimeServer;
        private MatchMakingHelper matchMakingHelper;

        public ServerManager()
        {
            var useMock = ServiceLocator.Find<ConfigurationManager>().FindConfigurer<HttpMock>() != null;
            var mainServer = new HttpMainServer();
            mainServer.Init();
            // HttpMock runs its own Init (which loads the mocks) in its constructor.
            httpServer = new HttpMock(mainServer, useMock);
            realtimeServer = new RealtimeMock();
            realtimeServer.Init();
        }

        public RealtimeServer RealtimeServer()
        {
            return realtimeServer;
        }

        public void SetAccessToken(string accessToken)
        {
            httpServer.SetAccessToken(accessToken);
        }

        public void SetRealTimeAddress(string address, int port)
        {
            realtimeServer.SetRealTimeAddress(address, port);
        }

        #region HTTP

        /// <summary>
        /// A reply that isn't JSON counts as a failure. On failure onFailure runs first, then an
        /// HttpExceptionEvent is propagated with the msgType and data of the server's error reply
        /// (empty when the error has no such JSON, e.g. no connection).
        /// </summary>
        public void SendHttpRequest(HTTPRequest request, Action<JsonNode> onSuccess, Action onFailure)
        {
            httpServer.SendRequest(request, response =>
            {
                JsonNode data = null;
                try
                {
                    data = JsonNode.ParseJsonString(response);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Reply of {0} isn't JSON: {1}\n{2}", request.url, response, e);
                }

                if (data != null)
                    onSuccess(data);
                else
                    OnHttpFailure(string.Empty, onFailure);
            }, error =>
            {
                Debug.LogWarningFormat("Request {0} failed: {1}", request.url, error);
                OnHttpFailure(error, onFailure);
            });
        }

        private void OnHttpFailure(string error, Action onFailure)
        {
            string msgType = string.Empty;
            string data = string.Empty;
            try
            {
                var json = JsonNode.ParseJsonString(error) as JsonObject;
                if (json != null && json.ContainsKey("msgType"))
                    msgType = (string) json["msgType"];
                if (json != null && json.ContainsKey("data"))
                {
                    var node = json["data"];
                    data = node is JsonObject || node is JsonArray ? node.ToJsonString() : (string) node;
                }
            }
            catch (Exception)
            {
                // Not a server error reply (a transport error text): the event carries no type.
            }

            onFailure();
            ServiceLocator.Find<EventManager>().Propagate(new HttpExceptionEvent(msgType, data), this);
        }

        #endregion

        #region Real time

        public void RealTimeServerLoginAndConnect(Action onConnected, Action onFailed)
        {
            realtimeServer.LoginAndConnect(onConnected, onFailed, OnRealTimeMessageRecieved, OnRealTimeDisconnected,
                OnOpponentLeaveOrJoin);
        }

        public void TryRealTimeServerLoginAndConnect(Action onConnected, Action onFailed)
        {
            realtimeServer.TryLoginAndConnect(onConnected, onFailed, OnRealTimeMessageRecieved, OnRealTimeDisconnected,
                OnOpponentLeaveOrJoin);
        }

        /// <summary>
        /// Asks the server for the matchmaking steps of this selection, then tries them in order.
        /// Each callback runs once at most; after a cancel neither runs.
        /// </summary>
        public void StartRealTimeMatchMaking(int[] selectedPremiumIngredients, int[] selectedPowerUps,
            Action<string> onMatchMade, Action onFailed)
        {
            StopMatchMaking();
            new NetworkHttpObject().SendMatchMakingParametersRequest(selectedPremiumIngredients, selectedPowerUps,
                parameters =>
                {
                    MatchMakingHelper helper = null;
                    helper = new MatchMakingHelper(realtimeServer, parameters.steps, matchId =>
                    {
                        if (matchMakingHelper != helper) return;
                        matchMakingHelper = null;
                        onMatchMade(matchId);
                    }, () =>
                    {
                        if (matchMakingHelper != helper) return;
                        matchMakingHelper = null;
                        onFailed();
                    });
                    matchMakingHelper = helper;
                    helper.Start();
                }, onFailed);
        }

        public bool IsMatchMakingCancelable()
        {
            return realtimeServer.IsMatchMakingCancelable();
        }

        public void CancelMatchMaking()
        {
            StopMatchMaking();
            realtimeServer.CancelMatchMaking();
        }

        public void LeaveMatchAndPool()
        {
            StopMatchMaking();
            realtimeServer.LeaveMatchAndPool();
        }

        public void ResetRealTimeServer()
        {
            StopMatchMaking();
            realtimeServer.ResetAll();
        }

        /// <summary>
        /// Stamps the player's id on the message. A failed send is tried again up to retries more
        /// times before errback runs.
        /// </summary>
        public void SendRealTimeData(RealTimeEvent data, Action<bool> callback, Action<string> errback, int retries = 0)
        {
            data.playerId = ServiceLocator.Find<PvpProfileManager>().GetUserProfileData().UserId;
            realtimeServer.SendData(data, callback, error =>
            {
                if (retries > 0)
                {
                    Debug.LogWarningFormat("Sending real-time message {0} failed ({1}), retrying", data.GetCode(), error);
                    SendRealTimeData(data, callback, errback, retries - 1);
                }
                else
                    errback(error);
            });
        }

        /// <summary>
        /// Turns a message from the real-time server into its event and propagates it; unknown
        /// codes and unreadable messages are logged and dropped.
        /// </summary>
        public void OnRealTimeMessageRecieved(int code, string json)
        {
            RealTimeEvent evt;
            try
            {
                evt = ParseRealTimeMessage(code, json);
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Unreadable real-time message {0}: {1}\n{2}", code, json, e);
                return;
            }

            if (evt == null)
            {
                Debug.LogWarningFormat("Unknown real-time message {0}: {1}", code, json);
                return;
            }
            ServiceLocator.Find<EventManager>().Propagate(evt, this);
        }

        private static RealTimeEvent ParseRealTimeMessage(int code, string json)
        {
            if (code == RealTimeMatchMadeEvent.Code())
                return JsonUtility.FromJson<RealTimeMatchMadeEvent>(json);
            if (code == RealTimeReadyEvent.Code())
                return JsonUtility.FromJson<RealTimeReadyEvent>(json);
            if (code == RealTimeMatchCommitedEvent.Code())
                return JsonUtility.FromJson<RealTimeMatchCommitedEvent>(json);
            if (code == RealTimeDeliverEvent.Code())
                return JsonUtility.FromJson<RealTimeDeliverEvent>(json);
            return null;
        }

        private void OnRealTimeDisconnected()
        {
            StopMatchMaking();
            ServiceLocator.Find<EventManager>().Propagate(new RealTimeDisconnectedEvent(), this);
        }

        private void OnOpponentLeaveOrJoin(bool joined)
        {
            if (!joined)
                ServiceLocator.Find<EventManager>().Propagate(new RealTimeOpponentLeftEvent(), this);
        }

        /// <summary>
        /// Drops the running matchmaking: its pending step timeout is cancelled and its late
        /// answers are ignored.
        /// </summary>
        private void StopMatchMaking()
        {
            if (matchMakingHelper == null)
                return;
            ServiceLocator.Find<UnityClock>().UnSchedule(matchMakingHelper);
            matchMakingHelper = null;
        }

        #endregion
    }
}
