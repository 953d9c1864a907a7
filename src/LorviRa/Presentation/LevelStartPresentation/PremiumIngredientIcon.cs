/*
 * Shows one premium ingredient on the level start page, along with its stock count. Setup binds
 * the ingredient and the ConsumableInventory, then raises onUnselected when the ingredient is
 * stocked or onNotAvailable when it is not. Setup must run before OnClick. OnClick toggles whether
 * the ingredient is in KitchenManager.level.premiumIngredients when stocked, or opens a purchase
 * popup when not. isSelected tracks whether this icon has added its ingredient to that list, so
 * each toggle adds or removes exactly once.
 */
using System.Collections.Generic;
using TelreTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorviRa.Presentation.LevelStartPresentation
{
    public class PremiumIngredientIcon : Base
    {
        private ConsumableInventory consumableInventory;
        private bool isSelected;

        public Image premiumIngredientImage;
        public LocalText numberLabel;

        [Space(10)]
        public UnityEvent onNotAvailable;

        public UnityEvent onSelected;
        public UnityEvent onUnselected;

        public FoodConfig data;

        /// <summary>
        /// Both properties wrap data in a new ConsumablePremiumIngredient and query the inventory
        /// live on every read.
        /// </summary>
        private bool IsAvailable
        {
            get
            {
                return consumableInventory.Has(new ConsumablePremiumIngredient(data));
            }
        }

        private int StockNumber
        {
            get
            {
                return consumableInventory.GetStockNumber(new ConsumablePremiumIngredient(data));
            }
        }

        public void Setup(FoodConfig premiumIngredient)
        {
            data = premiumIngredient;
            consumableInventory = ServiceLocator.Find<ConsumableInventory>();

            premiumIngredientImage.sprite = premiumIngredient.image;
            UpdateStockNumber();

            if (IsAvailable)
            {
                onUnselected.Invoke();
            }
            else
            {
                onNotAvailable.Invoke();
            }
        }

        private void UpdateStockNumber()
        {
            numberLabel.SetText(StockNumber.ToString());
        }

        /// <summary>
        /// Keeps isSelected and the level's ingredient list in step, and raises the matching event
        /// so the visuals follow.
        /// </summary>
        private void ToggleSelectness()
        {
            if (isSelected)
            {
                KitchenManager.level.premiumIngredients.Remove(data);
                isSelected = false;
                onUnselected.Invoke();
            }
            else
            {
                KitchenManager.level.premiumIngredients.Add(data);
                isSelected = true;
                onSelected.Invoke();
            }
        }

        private void Purchase()
        {
            // The first callback runs after a purchase: it refreshes the count and toggles the
            // icon, which selects it when it was unselected.
            gameManager.OpenPopup<Popup_OnDemandPurchase>().Setup(
                data,
                () =>
                {
                    UpdateStockNumber();
                    ToggleSelectness();
                },
                () =>
                {
                });
        }

        public void OnClick()
        {
            AnalyticsManager.SendMainMenuEventAdjust(AnalyticsEventType.StagePopPremiumIngredient, null, data.displayName_en, null);

            if (IsAvailable)
            {
                ToggleSelectness();
            }
            else
            {
                Purchase();
            }

            Tutorial.Check(Tutorial.ConditionType.Tap, data, gameManager.TutorialSequenceNumber);
        }
    }
}
