/*
 * Draws the one hint hand the hint steps share. It appears either as a tap sign that blinks
 * between hand-up and hand-down images or as a drag sign sliding from a source to a destination.
 * Every show call hides the current sign first, so only one hint shows at a time. The blink runs
 * on Unity's InvokeRepeating. The drag motion runs through the time manager's gameplay channel and
 * is registered only while a drag sign is shown. Setup stores the game state and hides the sign.
 */
using LorviRa.Foundation.Base;
using LorviRa.Foundation.Base.TimeManagement;
using UnityEngine;

namespace LorviRa.Presentation.HintSystem
{
    public class DynamicHintPresenter : MonoBehaviour, EventListener, Updatable
    {
        public GameObject hintSign;

        public GameObject handUp;

        public GameObject handDown;

        private State_InGame gameState;

        private Vector3 hintStartPosition = Vector3.zero;

        private Vector3 hintEndPosition = Vector3.zero;

        private float hintSignTimer;
        
        public void Setup(State_InGame gameState)
        {
            this.gameState = gameState;
            HideHintSign();
        }

        public void ShowTapHintSign(Vector3 position)
        {
            HideHintSign();
            hintSign.transform.position = position;
            // Click swaps the hands every 0.3 seconds, starting at once, so one up-down-up cycle
            // takes 0.6 seconds.
            InvokeRepeating("Click", 0f, 0.3f);
        }

        public void ShowDragHintSign(Vector3 source, Vector3 destination)
        {
            HideHintSign();
            hintSignTimer = 0f;
            hintStartPosition = source;
            hintEndPosition = destination;
            hintSign.transform.position = hintStartPosition;
            ServiceLocator.Find<TimeManager>().RegisterUpdatable(this, State_InGame.generalGameplayTimeChannel);
        }

        public void HideHintSign()
        {
            CancelInvoke("Click");
            // The sign is moved to x 2000 rather than deactivated, with the hands reset to
            // hand-up.
            hintSign.transform.position = new Vector3(2000f, 0f, 0f);
            handUp.SetActive(true);
            handDown.SetActive(false);
            ServiceLocator.Find<TimeManager>().UnRegisterUpdatable(this);
        }

        private void Click()
        {
            bool activeSelf = handUp.activeSelf;
            handUp.SetActive(!activeSelf);
            handDown.SetActive(activeSelf);
        }

        public void OnEvent(GameEvent evt, object sender)
        {
        }

        public void UpdateTime(float dt)
        {
            // The timer grows at half of dt, so one sweep from source to destination takes 2
            // seconds of channel time and then snaps back to the source; e.g. dt 0.016 gives about
            // 125 ticks per sweep.
            hintSignTimer += dt * 0.5f;
            if (hintSignTimer > 1f)
            {
                hintSignTimer = 0f;
            }

            hintSign.transform.position = Vector3.Lerp(hintStartPosition, hintEndPosition, hintSignTimer);
        }
    }
}
