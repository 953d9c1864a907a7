/*
 * Shows one power-up button during play and decides what a tap does. Setup stores the power-up and
 * the in-game state, records the image's starting color and builds the display through ResetUI.
 * ResetUI is also the completion callback for every execution and every successful purchase, so
 * the button refreshes afterwards. A tap does nothing while the power-up is active and logs a
 * message when the usage limit is hit. With none owned, it pauses play and opens a purchase popup;
 * otherwise it executes the power-up. Update keeps the timer indicator filling while a timed
 * power-up runs.
 */
using DG.Tweening;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Game.PowerUp;
using LorviRa.Presentation.InGame;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

namespace LorviRa.Presentation.InGame
{
    public class InGamePowerUpPresenter : Base
    {
        public Image image;
        public LocalText label;
        public RectTransform priceTag;
        public Button button;
        public Image timerIndicator;
        [Space(10)]
        public Color inActiveColor;
        /// <summary>
        /// Captured from image in Setup, then restored to either image or timerIndicator by
        /// GrayImage.
        /// </summary>
        private Color originalColor;

        private PowerUp powerUp;
        private State_InGame gameState;

        public InGamePowerUpPresenter Setup(PowerUp powerUp, State_InGame gameState)
        {
            this.powerUp = powerUp;
            this.gameState = gameState;

            originalColor = image.color;
            image.sprite = powerUp.Config().image;
            timerIndicator.sprite = powerUp.Config().image;

            ResetUI();
            return this;
        }

        private void ResetUI()
        {

            // Three display states, tested in this order: owned, limit reached, none owned.
            if (powerUp.IsAvailable())
            {
                GrayImage(image);
                timerIndicator.fillAmount = 1;
                label.SetText(powerUp.AvailableNumber().ToString());
                // A smaller font for the count than for the plus sign below.
                label.target.fontSize = 23;
            }
            else
            if (powerUp.IsUsageLimitReached())
            {
                // With isGrayed false this restores the original color rather than graying it.
                GrayImage(timerIndicator);
                label.SetText(string.Empty);
            }
            else
            {
                // None owned: the button looks inactive and shows a plus to offer a purchase.
                GrayImage(image, true);
                label.SetText("+");
                label.target.fontSize = 32;
            }
        }

        public void OnClick()
        {

            if (powerUp.IsActive()) return;

            if (powerUp.IsUsageLimitReached())
            {
                // Logs a localized message through the in-game logger; returning here also skips
                // analytics.
                ServiceLocator.Find<InGameMessageLogger>().Log(LocalizationService.Get(112400));

                return;
            }

            if (!powerUp.IsAvailable())
            {
                PurchasePowerUp();
            }
            else
            {
                if (powerUp is InstantDeliveryPowerUp)
                {
                    // Execution happens only inside the first callback, once an order is supplied;
                    // the second callback does nothing.
                    gameState.FindAndReturnOrderForFoodDelivery(order =>
                    {
                        powerUp.As<InstantDeliveryPowerUp>().SetOrderTarget(order);
                        powerUp.Execute(() => ResetUI());
                        Tutorial.Check(Tutorial.ConditionType.PowerUpExecuted, powerUp.Config(), gameManager.TutorialSequenceNumber);
                    }, () => { });

                }
                else
                {
                    powerUp.Execute(() => ResetUI());

                    // Only timed power-ups reveal the indicator's parent, and Update fills it from
                    // then on.
                    if (powerUp.IsTimerActive())
                        timerIndicator.rectTransform.parent.gameObject.SetActive(true);

                    Tutorial.Check(Tutorial.ConditionType.PowerUpExecuted, powerUp.Config(), gameManager.TutorialSequenceNumber);
                }

                // Runs right after the request in both branches, not inside the instant delivery
                // callback.
                gameState.OnPowerUpUsed(powerUp);
                Tutorial.Check(Tutorial.ConditionType.Tap, powerUp.Config(), gameManager.TutorialSequenceNumber);
            }
            // Reached for purchases and uses alike; only the two early returns skip it.
            AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenItemPowerup, item: powerUp.Config().displayName_en);
        }




        private void PurchasePowerUp()
        {
            // Gameplay stays paused while the popup is open; both the success and cancel callbacks
            // unpause, and only success refreshes the button.
            gameState.SetGamePause(true);

            gameManager.OpenPopup<Popup_OnDemandPurchase>().Setup(powerUp.Config(), () =>
            {
                gameState.SetGamePause(false);
                ResetUI();
            }, () => gameState.SetGamePause(false));
            AnalyticsManager.SendShopPowerUpEventAdjust(AnalyticsEventType.PowerupPopupOpen, powerUp.Config().mainPrice.value.ToString(), paramName: powerUp.Config().displayName_en);
            AnalyticsManager.SendKitchenEventAdjust(AnalyticsEventType.KitchenShopPowerup, powerUp.Config().displayName_en, "Shop");
        }

        private void Update()
        {
            if (powerUp.IsTimerActive())
            {
                // Example: 3 seconds left of 10 gives a fill of 0.7, so the indicator fills up as
                // time runs out.
                timerIndicator.fillAmount = 1 - powerUp.RemainingTime() / powerUp.LifeTime();
            }
        }

        private void GrayImage(Image image, bool isGrayed = false)
        {
            if (isGrayed)
            {
                image.color = inActiveColor;
            }
            else
            {
                image.color = originalColor;
            }
        }

        public PowerUpConfig Config() => powerUp.Config();
    }
}
