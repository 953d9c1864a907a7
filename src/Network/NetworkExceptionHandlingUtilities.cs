/*
 * Static helpers that move the player to the map or the hub after a network error, doing nothing
 * if the player is already there.
 */
using LorviRa.Foundation.Base.PlatformFunctionality;
using LorviRa.Presentation;

namespace Network
{
    public static class NetworkExceptionHandlingUtilities
    {
        public static void TryGoToMap()
        {
            if (Base.gameManager.CurrentState is State_Map)
            {
                return;
            }

            // The map route resets the realtime server, while the hub route only leaves the match
            // and pool.
            ServiceLocator.Find<ServerManager>().ResetRealTimeServer();
            Base.gameManager.ClosePopup(true);
            ServiceLocator.Find<GameStateTransitionManager>().GoToMap(true);
        }
        
        public static void TryGoToHub()
        {
            if (Base.gameManager.CurrentState is State_HubDivision)
            {
                return;
            }

            ServiceLocator.Find<ServerManager>().LeaveMatchAndPool();
            Base.gameManager.ClosePopup(true);
            Base.gameManager.OpenState<State_HubDivision>();
        }
    }
}
