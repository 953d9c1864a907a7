/*
 * Draws one day card in the daily reward strip. Setup takes the reward, its zero-based position
 * and the current day's position. It writes a one-based day label, signals earlier days as claimed
 * through the IsClaimed event and highlights the current day. It then styles the card by the
 * reward's concrete type. Currency and mega ingredient rewards set an icon and an amount.
 * Fallbackable rewards switch on the special layout and, on the current day, resize the highlight
 * frame.
 */
using LorviRa.Game.DailyRewardManagement;
using LorviRa.Game.DailyRewardManagement.Base;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TelreTro;

namespace LorviRa.Presentation.DailyRewardPresentation
{
    public class DailyRewardPresenter : Base
    {
        public LocalText dayIndex;
        public RectTransform normalReward;
        public RectTransform specialReward;

        public Image icon;
        public LocalText rewardAmount;

        public RectTransform currentRewardContainer;

        /// <summary>
        /// Width and height given to the highlight frame when the current day holds a fallbackable
        /// reward.
        /// </summary>
        public Vector2 specialRewardCurrentDayContainerSize=new Vector2();
        [Header("Reward Sprites")]
        public Sprite coinIcon;
        public Sprite gemIcon;
        public Sprite saltIcon;
        public Sprite oilIcon;

        /// <summary>
        /// Raised from Setup for each day before the current one; listeners wired in the inspector
        /// decide what it changes.
        /// </summary>
        public UnityEvent IsClaimed = new UnityEvent();

        private int rewardIndex;
        private int currentRewardIndex;

        public DailyRewardPresenter Setup(DailyReward reward, int rewardIndex, int currentRewardIndex)
        {
            this.rewardIndex = rewardIndex;
            this.currentRewardIndex = currentRewardIndex;

            // Example: rewardIndex 0 shows day 1.
            dayIndex.SetFormatetText(rewardIndex + 1);

            // Days after the current one get neither the claimed event nor the highlight.
            if (rewardIndex < currentRewardIndex)
            {
                IsClaimed.Invoke();
            }
            else if (rewardIndex == currentRewardIndex)
            {
                currentRewardContainer.gameObject.SetActive(true);
            }

            // Checked in order and at most one branch runs; a reward of any other type keeps the
            // prefab's default visuals.
            if (reward is CurrencyDailyReward)
            {
                SetupCurrencyDailyReward(reward as CurrencyDailyReward);
            }
            else if (reward is MegaIngredientDailyReward)
            {
                SetupMegaIngredientDailyReward(reward as MegaIngredientDailyReward);
            }
            else if (reward is FallbackableDailyReward)
            {
                SetupConverterItemDailyReward(reward as FallbackableDailyReward);
            }
            return this;
        }

        private void SetupCurrencyDailyReward(CurrencyDailyReward reward)
        {
            var currency = reward.GetCurrency();

            // Currencies other than gem and gold keep the prefab icon, but the amount is still
            // written.
            if (currency.type == global::Shop.Currency.Type.Gem)
            {
                icon.sprite = gemIcon;
            }
            else if (currency.type == global::Shop.Currency.Type.Gold)
            {
                icon.sprite = coinIcon;
            }

            rewardAmount.SetFormatetText(currency.value);
        }

        private void SetupMegaIngredientDailyReward(MegaIngredientDailyReward reward)
        {
            var bundle = reward.GetMegaIngredientReward();
            var amount = reward.GetAmount();

            // Ingredient types other than these two keep the prefab icon; the amount is still
            // written.
            if (bundle.type == MegaIngredientConfig.Type.Type1)
            {
                icon.sprite = saltIcon;
            }
            else if (bundle.type == MegaIngredientConfig.Type.Type2)
            {
                icon.sprite = oilIcon;
            }

            rewardAmount.SetFormatetText(amount);
        }

        private void SetupConverterItemDailyReward(FallbackableDailyReward reward)
        {
            // No icon or amount is set for this reward kind.
            specialReward.gameObject.SetActive(true);

            if (rewardIndex == currentRewardIndex)
            {
                currentRewardContainer.SetAnchordWidth(specialRewardCurrentDayContainerSize.x);
                currentRewardContainer.SetAnchordHeight(specialRewardCurrentDayContainerSize.y);
            }
        }
    }
}
