/*
 * Listens for game events and reacts to a burned-food event outside PvP by pausing the in-game
 * state and opening the burn tutorial popup. When the popup reports completion, it unpauses the
 * game and marks the tip as shown. Init must be called before any events are received.
 */
using LorviRa.Game.Gameplay;
using UnityEngine;

namespace LorviRa.UserTutorial
{
    public class FoodBurnTutorialManager : MonoBehaviour, Service, EventListener
    {
        public Popup_TutorialSuite burnTutorial;

        public bool IsShown { get; set; }

        public void Init()
        {
            ServiceLocator.Find<EventManager>().Register(this);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
            if (!(evt is FoodBurnedEvent)) return;
            
            // PvP states never show the tip, and IsShown stays false there, so the tip can still
            // appear in a later non-PvP game.
            if (!IsShown && !(Base.gameManager.CurrentState is State_InGamePvp))
                ShowTip();
        }

        void ShowTip()
        {
            State_InGame state = Base.gameManager.CurrentState as State_InGame;
            // Gameplay is halted before the popup opens and resumes only in OnTutorialFinished.
            state.SetGamePause(true, true);
            Base.gameManager.OpenPopup<Popup_TutorialSuite>((burnTutorial.gameObject)).Setup(OnTutorialFinished);
        }

        void OnTutorialFinished()
        {
            State_InGame state = Base.gameManager.CurrentState as State_InGame;
            state.SetGamePause(false, true);
            IsShown = true;
        }
    }
}
