/*
 * Reacts to real-time connection problems broadcast on the EventManager. RealTimeExceptionManager
 * registers itself as a listener in its constructor. On a disconnect during pre-fight or in-game
 * PvP, it logs a localized message and tries to return to the hub. When an opponent leaves, it
 * marks the current PvP match data and, in those same two states, shows a message.
 */
using LorviRa.Foundation.Base.Logging;
using LorviRa.Game.PvP;
using TelreTro;

namespace Network
{
    public class RealtTimeExceptionEvent : GameEvent
    {
    }

    public class RealTimeDisconnectedEvent : RealtTimeExceptionEvent
    {
    }

    public class RealTimeOpponentLeftEvent : RealtTimeExceptionEvent
    {
    }

    public class RealTimeExceptionManager : Service, EventListener
    {
        public RealTimeExceptionManager()
        {
            ServiceLocator.Find<EventManager>().Register(this);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            // A disconnect outside pre-fight or in-game PvP gets no response from this handler.
            if(evt is RealTimeDisconnectedEvent)
            {
                var currentState = Base.gameManager.CurrentState;
                if (currentState is State_PreFight || currentState is State_InGamePvp)
                {
                    ServiceLocator.Find<InGameMessageLogger>().Log(LocalizationService.Get(112315));
                    NetworkExceptionHandlingUtilities.TryGoToHub();
                }
            }
            if(evt is RealTimeOpponentLeftEvent)
            {
                // The flag is set whatever the current state is; only the message depends on the
                // state.
                ServiceLocator.Find<PvpProfileManager>().GetPvpMatchData().isOpponentLeft = true;
                var currentState = Base.gameManager.CurrentState;
                if (currentState is State_PreFight || currentState is State_InGamePvp)
                {
                    ServiceLocator.Find<InGameMessageLogger>()
                        .Log("حریف بازی رو ترک کرد");
                }
            }
        }
    }
}
