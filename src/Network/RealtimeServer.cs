/*
 * Declares the real-time side of the game server: connecting, matchmaking, sending match messages
 * and leaving. Callers hand over their handlers when connecting, and incoming messages arrive as a
 * numeric code plus a JSON string.
 */
using System;

namespace Network
{
    /// <summary>
    /// The game server's real-time side (connection, matchmaking and match messages).
    /// </summary>
    public interface RealtimeServer
    {
        void Init();

        void SetRealTimeAddress(string address, int port);

        void SendData(RealTimeEvent data, Action<bool> callback, Action<string> errback);

        void ResetAll();

        void LeaveMatchAndPool();

        void StartMatchMaking(MatchMakingParamtersData paramtersData, Action<string> matchMakingSucceeded,
            Action matchMakingFailed);

        void LeaveMatch();

        /// <summary>
        /// ServerManager passes its own handlers here, and treats false in the last callback as the
        /// opponent having left.
        /// </summary>
        void LoginAndConnect(Action onConnectSucceeded, Action onConnectFailed, Action<int, string> onMessageRecieved,
            Action onDisconnect, Action<bool> OnOpponentLeaveOrJoin);

        void OnDisconnect();

        void TryLoginAndConnect(Action onConnectSucceeded, Action onConnectFailed, Action<int, string> onMessageRecieved,
            Action onDisconnect, Action<bool> OnOpponentLeaveOrJoin);

        bool IsMatchMakingCancelable();

        void CancelMatchMaking();
    }
}
