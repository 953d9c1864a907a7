/*
 * Runs a pre-match countdown. A ring drains and a number counts down once per second from
 * countdownDuration to 0. Then a localized start text fades out while it scales, and the callback
 * given to Setup runs once that fade ends.
 */
using DG.Tweening;
using LorviRa.Foundation.Unity;
using TelreTro;
using UnityEngine.UI;

namespace LorviRa.Presentation.PvP
{
    public class Popup_MatchStartCountdown : GameState
    {
        public Image ringFiller;
        public LocalText text;
        public int countdownDuration;

        private System.Action onCoundownEndedAction;

        public Popup_MatchStartCountdown Setup(System.Action onCoundownEndedAction)
        {
            this.onCoundownEndedAction = onCoundownEndedAction;

            StartCountdown(countdownDuration);

            return this;
        }

        /// <summary>
        /// Each tick schedules the next one on UnityClock, and step goes down to -1. With
        /// countdownDuration 3 the label shows 3, 2, 1 and 0 at one-second intervals, then
        /// ShowStart runs, and the callback fires 1.5 later.
        /// </summary>
        private void StartCountdown(int step)
        {
            if (step < 0)
            {
                ShowStart();
            }
            else
            {
                ringFiller.fillAmount = 1f;
                ringFiller.DOFillAmount(0f, 1f).SetEase(Ease.Linear);
                text.SetText(step.ToString());

                UnityClock clock = ServiceLocator.Find<UnityClock>();
                clock.Schedule(1, () => { StartCountdown(step - 1); }, this);
            }
        }

        private void ShowStart()
        {
            float duration = 1.5f;
            var text = this.text.GetComponent<Text>();

            this.text.SetText(LocalizationService.Get(111000));
            text.DOFade(0f, duration);
            text.rectTransform.DOScale(1f, duration);
            ServiceLocator.Find<UnityClock>().Schedule(duration, onCoundownEndedAction, this);
        }

        /// <summary>
        /// Back does nothing here, so a back request cannot close the popup during the countdown.
        /// </summary>
        public override void Back() { }
    }
}
