/*
 * Shows the daily reward strip inside the shop and controls its claim button. Setup announces
 * itself as an opened popup and rebuilds one presenter per reward in the current collection. It
 * then sets up the button. If a reward is available, the button shows the claim label and
 * onRewardReady fires. Otherwise onRewardNotReady fires and a once-per-second countdown starts on
 * the UnityClock. When the countdown ends, the button is set up again, and OnDestroy unschedules
 * both callbacks.
 */
using TelreTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LorviRa.Foundation.SystemUtilities;
using LorviRa.Foundation.Unity;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Presentation.DailyRewardPresentation;

namespace LorviRa.Presentation.Shop.Resource
{
    public class ShopDailyRewardPresenter : Base
    {
        public RectTransform rewardsContent;
        public DailyRewardPresenter dailyRewardPrefab;
        [Space(10)]
        public LocalText claimButtonLabel;
        [Space(10)]
        public UnityEvent onRewardReady;
        public UnityEvent onRewardNotReady;
        private DailyRewardManager rewardManager;
        private DailyRewardCollection rewardCollection;
        /// <summary>
        /// Seconds left until the next reward, reduced by one on each tick.
        /// </summary>
        private int remainingTime;

        public ShopDailyRewardPresenter Setup()
        {
            ServiceLocator.Find<EventManager>().Propagate(new PopupOpenEvent(GetType()), this);
            rewardManager = ServiceLocator.Find<DailyRewardManager>();
            rewardCollection = rewardManager.CurrentRewardCollection();
            var rewardIndex = rewardManager.CurrentRewardIndex();
            rewardsContent.RemoveChildren();
            // Adds presenters until the collection reports the index is past its end; each one
            // gets its own index and the current reward index.
            for (var i = 0; !rewardCollection.IsBeyondLast(i); i++)
                dailyRewardPrefab.Clone(rewardsContent).Setup(rewardCollection.Get(i), i, rewardIndex);
            SetupClaimButton();
            return this;
        }

        void SetupClaimButton()
        {
            if (rewardManager.IsRewardAvailable())
            {
                claimButtonLabel.SetText(KitchenManagerUtility.GetClaimButtonLabel());
                onRewardReady.Invoke();
            }
            else
            {
                var nextRewardDate = rewardManager.NextRewardDate();
                // Whole seconds until the next reward date, measured by the SystemClock; the cast
                // drops any fractional seconds.
                remainingTime = (int)(nextRewardDate - ServiceLocator.Find<SystemClock>().CurrentDate()).TotalSeconds;
                onRewardNotReady.Invoke();
                UpdateButtonTimer();
            }
        }

        void UpdateButtonTimer()
        {
            // Splits the seconds into hours, minutes and seconds; for example, 3725 gives 1, 2 and
            // 5, shown as 01:02:05.
            var hourSpan = remainingTime / 3600;
            var minSpan = (remainingTime % 3600) / 60;
            var secondSpan = remainingTime % 60;

            claimButtonLabel.SetText(GetDoubleDigitTime(hourSpan) + ":" +
                GetDoubleDigitTime(minSpan) + ":" +
                GetDoubleDigitTime(secondSpan));

            remainingTime--;
            // After 00:00:00 is shown, the value drops to -1, so the next tick runs
            // SetupClaimButton instead of the timer.
            if (remainingTime >= 0)
                ServiceLocator.Find<UnityClock>().Schedule(1, UpdateButtonTimer);
            else
                ServiceLocator.Find<UnityClock>().Schedule(1, SetupClaimButton);
        }


        string GetDoubleDigitTime(int time)
        {

            var localizedString = string.Empty;
            // Pads single digits with a leading zero: 7 gives 07, while 24 stays 24.
            if (time == 0)
                localizedString += "00";
            else if (time < 10)
                localizedString += "0" + time.ToString();
            else
                localizedString += time.ToString();

            return localizedString;
        }

        // UI Event
        public void OnClickClaimButton()
        {
            if (rewardManager.IsRewardAvailable())
            {
                rewardManager.TryClaimCurrentDayReward();
                // Rebuilds the whole strip so the claimed reward and the new button mode are
                // shown.
                Setup();
            }
        }
        private void OnDestroy()
        {
            ServiceLocator.Find<UnityClock>().UnSchedule(UpdateButtonTimer);
            ServiceLocator.Find<UnityClock>().UnSchedule(SetupClaimButton);
        }
    }
}
