/*
 * Lose popup offering a paid retry. Setup fetches the SecondChance for the current level's star
 * rating, then shows what fell short (coins or delivered orders) and what the retry grants (extra
 * time or extra customers). The click handler runs whichever action SetupSecondChance stored. A
 * successful retry executes the shared restart command, marks the second chance used and closes.
 * Declining or going back closes the popup and opens the win/lose popup as a loss.
 */
using LorviRa;
using LorviRa.Game.Gameplay;
using LorviRa.Presentation;
using LorviRa.Presentation.Shop.Resource;
using Network;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

using LorviRa.Utiltiy.Base;

public class Popup_SecondChance : GameState
{
        [Header("Cause")]
        public Image causeIcon;
        public LocalText gainedAmount;
        public Image lostIcon;

        [Header("Reward")]
        public LocalText secondChanceRewardDescription;
        public Image secondChanceRewardIcon;
        public LocalText timeLabel;

        [Space]
        public RectTransform adCost;
        public RectTransform gemCost;

        [Header("Sprites")]
        public Sprite coinIcon;
        public Sprite timeIcon;
        public Sprite customerIcon;

        /// <summary>
        /// Filled by Setup and SetupSecondChance; secondChanceCommand is the same command object
        /// that SecondChanceManager retunes on each request.
        /// </summary>
        private WinCondition winCondition;
        private LevelStateController stateController;
        private SecondChance secondChance;
        private Command secondChanceCommand;
        private System.Action secondChanceAction;

        public Popup_SecondChance Setup(WinCondition winCondition, LevelStateController stateController)
        {
                this.winCondition = winCondition;
                this.stateController = stateController;

                // Must run before the reward labels, which read secondChance.
                SetupSecondChance();
                SetupLostReasonLabels();
                SetupSecondChanceRewardLabels();

                return this;
        }

        private void SetupSecondChance()
        {
                this.secondChance = ServiceLocator.Find<SecondChanceManager>().GetSecondChance(KitchenManager.level.levelConfig.star);
                // The action and command are assigned, and the gem cost panel shown, only for a
                // Gem requirement.
                if (secondChance.requirementType == SecondChance.RequirementType.Gem)
                {
                        SetupGemButton();
                        secondChanceAction = SecondChanceGem;
                        secondChanceCommand = secondChance.command;
                }
        }

        private void SetupLostReasonLabels()
        {
                if (winCondition is CoinWinCondition)
                        SetupCoinLoseCause();
                else if (winCondition is DeliveryWinCondition)
                        SetupDeliveryLoseCause();
        }

        private void SetupCoinLoseCause()
        {
                causeIcon.sprite = coinIcon;
                // Shows collected against required, e.g. 120/200.
                gainedAmount.SetText(stateController.totalCoins.Value() + "/" +
                                     winCondition.As<CoinWinCondition>().RequiredAmount());
        }

        private void SetupDeliveryLoseCause()
        {
                causeIcon.sprite = customerIcon;
                gainedAmount.SetText(stateController.totalDeliveredOrders.Value() + "/" +
                                     winCondition.As<DeliveryWinCondition>().RequiredAmount());
        }

        private void SetupSecondChanceRewardLabels()
        {
                // Picks icon and text by the command's concrete type; any other command leaves the
                // reward labels unchanged.
                if (this.secondChance.command is SecondChanceManager.RestartGameWithExtraTimeCommand)
                        ExtraTimeLabels(this.secondChance.command as SecondChanceManager.RestartGameWithExtraTimeCommand);
                else if (this.secondChance.command is SecondChanceManager.RestartGameWithExtraCustomerCommand)
                        ExtraCustomerLabels(this.secondChance.command as SecondChanceManager.RestartGameWithExtraCustomerCommand);
        }

        private void ExtraTimeLabels(SecondChanceManager.RestartGameWithExtraTimeCommand command)
        {
                string timeMessage = KitchenManagerUtility.GetTimeRewardSecondChanceMessage();
                // The localized message is a format string that receives the seconds to be added.
                timeMessage = string.Format(timeMessage, command.ExtraTime());
                secondChanceRewardDescription.SetText(timeMessage);

                this.secondChanceRewardIcon.sprite = timeIcon;
        }

        private void ExtraCustomerLabels(SecondChanceManager.RestartGameWithExtraCustomerCommand command)
        {
                string customerMessage = KitchenManagerUtility.GetCustomerRewardSecondChanceMessage();
                customerMessage = string.Format(customerMessage, command.ExtraCustomer());
                secondChanceRewardDescription.SetText(customerMessage);

                this.secondChanceRewardIcon.sprite = customerIcon;
        }

        private void SetupAdButton()
        {
                adCost.gameObject.SetActive(true);
                gemCost.gameObject.SetActive(false);
        }

        private void SetupGemButton()
        {
                gemCost.gameObject.SetActive(true);
                adCost.gameObject.SetActive(false);
        }

        public void OnSecondChanceClick()
        {
                this.secondChanceAction();
        }

        private void SecondChanceAd()
        {
                AnalyticsManager.SendAdEventAdjust(AnalyticsEventType.AdYes, "time", "null");
                Popup_Loading loading = gameManager.OpenPopup<Popup_Loading>();

                // The loading popup stays open until the video callback; only a successful view
                // restarts the level.
                gameManager.adModel.DisplayVideo(VideoAdModel.AdReason.ExtraTime, VideoAdConfig.Provider.Tapligh, (bool status, int reward) =>
                {
                        gameManager.ClosePopup(loading);
                        if (status)
                        {
                                secondChanceCommand.Execute();
                                KitchenManagerUtility.secondChanceUsed = true;

                                // base.Back skips the override, so no loss popup opens after a
                                // retry.
                                base.Back();
                        }
                }, "Popup_SecondChance");

                // Logged as soon as the video is requested, before its outcome is known.
                AnalyticsManager.SendResultEventAdjust(AnalyticsEventType.ResultLoseRetry, "0", "ad");
        }

        private void SecondChanceGem()
        {
                // Charges 3 gems, matching the amount given to the gem SecondChance in
                // SecondChanceManager.Init; secondChance.amount is not read here.
                gameManager.shopModel.Purchase(Shop.Currency.Type.Gem, 3, () =>
                {
                        secondChanceCommand.Execute();
                        KitchenManagerUtility.secondChanceUsed = true;

                        base.Back();
                }, () =>
                {
                        // On failure, announces the gem shortage and opens the resources popup on
                        // its gem section while this popup stays open.
                        ServiceLocator.Find<EventManager>().Propagate(new NotEnoughResourceEvent(Shop.ResourceType.Gem), this);
                        gameManager.OpenPopup<Popup_Resources>().Setup((bool res) => { }, "Lose_Popup").GoToResource(Shop.ResourceType.Gem);
                }, "Purchase_Popup_SecondChance");

                // Logged right after the purchase request, whatever its result.
                AnalyticsManager.SendResultEventAdjust(AnalyticsEventType.ResultLoseRetry, "0", "gem");
        }

        public void OnNoClick()
        {
                Back();
        }

        public override void Back()
        {
                base.Back();

                // Reports a loss with zero values and no granted items.
                gameManager.OpenPopup<Popup_WinLose>().Setup(false, 0, 0, CollectionUtilities.Empty<GrantableItemInfo>());
        }
}
