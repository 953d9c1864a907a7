/*
 * Shows the daily reward strip and a claim button that either offers a claim or counts down to the
 * next reward. Setup rebuilds the strip from scratch, so it serves both the first opening and the
 * refresh after a claim. When no reward is available, the countdown ticks once a second on the
 * UnityClock. Once it passes zero it runs SetupClaimButton again to recheck availability. Back
 * unschedules both tick callbacks, so neither fires after the popup closes.
 */
using System;
using LorviRa.Foundation.Base.Configuration;
using LorviRa.Game.DailyRewardManagement.Base;
using UnityEngine;
using UnityEngine.UI;
using TelreTro;
using LorviRa.Foundation.SystemUtilities;
using LorviRa.Foundation.Unity;

namespace LorviRa.Presentation.DailyRewardPresentation
{
    public class Popup_DailyReward : GameState
    {
        public RectTransform rewardsContent;
        public DailyRewardPresenter dailyRewardPrefab;

        [Space(10)]
        public LocalText claimButtonLabel;

        private DailyRewardManager rewardManager;
        private DailyRewardCollection rewardCollection;

        private int remainingTime;

        public Popup_DailyReward Setup()
        {

            ServiceLocator.Find<EventManager>().Propagate(new PopupOpenEvent(GetType()), this);

            rewardManager = ServiceLocator.Find<DailyRewardManager>();
            rewardCollection = rewardManager.CurrentRewardCollection();

            var currentRewardIndex = rewardManager.CurrentRewardIndex();

            // Clears cards from an earlier Setup, so a refresh after claiming does not duplicate
            // them.
            rewardsContent.RemoveChildren();

            // The index walks up from 0 until the collection reports it is past the last reward.
            for (int i = 0; !rewardCollection.IsBeyondLast(i); i++)
            {
                rewardsContent.Clone(dailyRewardPrefab).Setup(rewardCollection.Get(i), i, currentRewardIndex);
            }

            SetupClaimButton();

            return this;
        }

        private void SetupClaimButton()
        {
            if (rewardManager.IsRewardAvailable())
            {
                claimButtonLabel.SetText(KitchenManagerUtility.GetClaimButtonLabel());
            }
            else
            {
                DateTime nextRewardTime = rewardManager.NextRewardDate();
                // Whole seconds until the next reward, truncated toward zero.
                remainingTime = (int)(nextRewardTime - ServiceLocator.Find<SystemClock>().CurrentDate()).TotalSeconds;
                UpdateButtonTimer();
            }
        }

        /// <summary>
        /// Recursive (sort of) method that updates the claim timer every second
        /// </summary>
        private void UpdateButtonTimer()
        {
            // Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
            int hour =  remainingTime/ 3600;
            int minute = (remainingTime % 3600) / 60;
            // Same as remainingTime % 60, since 3600 is a multiple of 60.
            int second = (remainingTime % 3600) % 60;

            claimButtonLabel.SetText(GetDoubleDigitTime(hour) + ":" + GetDoubleDigitTime(minute) + ":" + GetDoubleDigitTime(second));
            // Decremented after display, so 00:00:00 shows at 0; the value then becomes -1 and the
            // next tick goes to SetupClaimButton.
            remainingTime--;

            if (remainingTime >= 0)
                ServiceLocator.Find<UnityClock>().Schedule(1.0f, UpdateButtonTimer);
            else
                ServiceLocator.Find<UnityClock>().Schedule(1.0f, SetupClaimButton); //setup claim all over again when the respective claim time is feteched
        }

        private string GetDoubleDigitTime(int time)
        {
            string ret = string.Empty;

            // Pads to two digits: 0 gives 00, 7 gives 07 and 42 gives 42; values of 100 or more
            // keep all their digits.
            if (time == 0)
            {
                ret = ret + "00";
            }
            else if (time < 10)
            {
                ret = ret + "0" + time.ToString();
            }
            else
            {
                ret = ret + time.ToString();
            }

            return ret;
        }

        public void OnClickClaimButton()
        {
            // Taps while no reward is available are ignored, and the countdown keeps running.
            if (rewardManager.IsRewardAvailable())
            {
                rewardManager.TryClaimCurrentDayReward();
                // Rebuilds the cards and the button so they show the claimed day.
                Setup();
            }
        }

        public override void Back()
        {
            base.Back();

            // stop the claim button updates when this popus is closed
            ServiceLocator.Find<UnityClock>().UnSchedule(UpdateButtonTimer);
            ServiceLocator.Find<UnityClock>().UnSchedule(SetupClaimButton);
        }
    }
}
