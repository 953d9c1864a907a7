/*
 * Listens for network exception events and reacts in the game UI. It registers with the event
 * manager on construction, so the manager must already be findable through the service locator.
 * Server errors open a popup or log a message by type, and then any payload can redirect the
 * player to the map or the hub. Parse errors redirect to the hub only for match-related types.
 */
using System;
using LorviRa.Foundation.Base.Logging;
using NiceJson;
using TelreTro;
using UnityEngine;

namespace Network
{
    
    public class HttpExceptionManager : Service, EventListener
    {
        #region Unity

        public HttpExceptionManager()
        {
            Init();
        }

        #endregion

        #region Methods

        private void Init()
        {
            // Registration happens in the constructor, so creating the instance is enough to start
            // receiving events.
            ServiceLocator.Find<EventManager>().Register(this);
        }
        
        public void OnEvent(GameEvent evt, object sender)
        {
            if (evt is HttpExceptionEvent)
                HandleHttpException(evt as HttpExceptionEvent);
            else if (evt is HttpParseExceptionEvent)
                HandleParseExpection(evt as HttpParseExceptionEvent);
        }
        
        private void HandleHttpException(HttpExceptionEvent evt)
        {
            switch (evt.msgType)
            {
                case "force_update":
                    Base.gameManager.OpenPopup<Popup_ForceUpdate>().Setup();
                    break;
                case "maintenance_mode":
                    Base.gameManager.OpenPopup<Popup_Notification>().Setup(LocalizationService.Get(112312));
                    break;
                default:
                    ServiceLocator.Find<InGameMessageLogger>().Log(LocalizationService.Get(112313));
                    break;
            }

            // This runs after the popup or log for every message type, so the payload can also
            // move the player.
            if (!evt.data.IsNullOrEmpty())
            {
                TryExecuteServerCommand(evt.data);
            }
        }

        private void HandleParseExpection(HttpParseExceptionEvent httpParseExceptionEvent)
        {
            var type = httpParseExceptionEvent.requestType;
            // Only parse failures of match sequence, PvP result and match parameter responses
            // leave the current screen; other types are ignored.
            if (type.Equals(typeof(HttpMatchSequenceEvent)) || type.Equals(typeof(HttpPvpResultEvent)) ||
                type.Equals(typeof(HttpMatchParametersEvent)))
            {
                NetworkExceptionHandlingUtilities.TryGoToHub();
            }
        }

        

        private void TryExecuteServerCommand(string data)
        {
            try
            {
                var jsonNode = JsonNode.ParseJsonString(data);
                // A payload without a goTo key is ignored, and unknown goTo values fall through
                // the switch with no effect.
                if (!jsonNode.ContainsKey("goTo"))
                {
                    return;
                }

                string goTo = (string) jsonNode["goTo"];
                // Lowercasing makes the match case-insensitive, so "Hub" and "HUB" both go to the
                // hub.
                switch (goTo.ToLower())
                {
                    case "map":
                        NetworkExceptionHandlingUtilities.TryGoToMap();
                        break;
                    case "hub" :
                        NetworkExceptionHandlingUtilities.TryGoToHub();
                        break;
                }
            }
            catch (Exception e)
            {
                // Any parse or cast error is logged here and does not propagate to the event
                // dispatcher.
                Debug.LogErrorFormat("Could not parse server exception command \"{0}\" with error:\n {1}", data, e);
            }
        }

        #endregion
    }
}
