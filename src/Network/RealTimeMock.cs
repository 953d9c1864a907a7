/*
 * Implements RealtimeServer without any network I/O. Each call writes a log line, and calls that
 * take callbacks invoke the success callback at once. SendData reports true, StartMatchMaking
 * succeeds with String.Empty as the result, and both login methods call onConnectSucceeded
 * immediately. The failure, disconnect and opponent callbacks are never invoked.
 */
using System;
using Random = UnityEngine.Random;

namespace Network
{
    public class RealtimeMock : RealtimeServer
    {
        /// <summary>
        /// Set by LoginAndConnect; TryLoginAndConnect leaves it unchanged.
        /// </summary>
        private Action<int, string> onMessageRecieved;

        public RealtimeMock()
        {
        }

        public void Init()
        {
            UnityEngine.Debug.Log("Mock realtime server Init");
        }

        public void SetRealTimeAddress(string address, int port)
        {
            UnityEngine.Debug.Log("Mock realtime server SetRealTimeAddress" + address + port);
        }

        public void SendData(RealTimeEvent data, Action<bool> callback, Action<string> errback)
        {
            UnityEngine.Debug.Log("Mock realtime server SendData, code: " + data.GetCode() + " data: " +
                                  data.GetJsonString());
            // Reports success synchronously, so the caller's callback runs before SendData
            // returns.
            callback(true);
        }

        public void ResetAll()
        {
            UnityEngine.Debug.Log("Mock realtime server ResetAll");
        }

        public void LeaveMatchAndPool()
        {
            UnityEngine.Debug.Log("Mock realtime server LeaveMatchAndPool");
        }

        public void StartMatchMaking(MatchMakingParamtersData paramtersData, Action<string> matchMakingSucceeded,
            Action matchMakingFailed)
        {
            UnityEngine.Debug.Log("Mock realtime server StartMatchMaking");
            // Matchmaking succeeds synchronously, inside the StartMatchMaking call;
            // matchMakingFailed is never called.
            matchMakingSucceeded(String.Empty);
        }

        public void LeaveMatch()
        {
            UnityEngine.Debug.Log("Mock realtime server LeaveMatchAndPool");
        }

        public void LoginAndConnect(Action onConnectSucceeded, Action onConnectFailed, Action<int, string> onMessageRecieved,
            Action onDisconnect, Action<bool> OnOpponentLeaveOrJoin)
        {
            this.onMessageRecieved = onMessageRecieved;
            onConnectSucceeded();
        }

        public void OnDisconnect()
        {
            UnityEngine.Debug.Log("Mock realtime server LeaveMatchAndPool");
        }

        public void TryLoginAndConnect(Action onConnectSucceeded, Action onConnectFailed, Action<int, string> onMessageRecieved,
            Action onDisconnect, Action<bool> OnOpponentLeaveOrJoin)
        {
            // The success callback runs before the log line is written.
            onConnectSucceeded();
            UnityEngine.Debug.Log("Mock realtime server TryLoginAndConnect");
        }
        /// <summary>
        /// Always reports that matchmaking can be cancelled, while CancelMatchMaking only logs.
        /// </summary>
        public bool IsMatchMakingCancelable()
        {
            UnityEngine.Debug.Log("Mock realtime server IsMatchMakingCancelable");
            return true;
        }

        public void CancelMatchMaking()
        {
            UnityEngine.Debug.Log("Mock realtime server CancelMatchMaking");
        }
    }
}
