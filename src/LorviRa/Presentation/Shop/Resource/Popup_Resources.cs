/*
 * Builds the resource shop popup. Setup stores the close callback and the caller's name, then
 * rebuilds five sections from the shop model: bundles, daily reward, gem packs, coin packs and
 * power-up packs. Every buy button is wired to OnClickBuyButton. A successful purchase applies the
 * item. A failed purchase priced in something other than gold propagates NotEnoughResourceEvent
 * and scrolls to the section that sells that currency. The GoTo methods scroll the shared
 * ScrollRect to a section after two frames, and most steps send analytics tagged with
 * parentPopupName.
 */
using System;
using DG.Tweening;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using LorviRa.Data.Configuration;

namespace LorviRa.Presentation.Shop.Resource
{
    public class Popup_Resources : GameState
    {
        /// <summary>
        /// Name of the popup that opened this one; it tags every analytics event sent from here.
        /// </summary>
        public string parentPopupName = string.Empty;
        public global::Shop.CurrencyIcons currencyIcons;
        private Action<bool> callbackFunc;
        [Space(10)]
        public ScrollRect scrollRect;
        public ShopBundleIcon bundlePrefab;
        public ShopDailyRewardPresenter dailyRewardPrefab;
        public ShopPackResourceItemIcon resourcePackPrefab;
        [Header("Contents")]
        public RectTransform bundleContent;
        public RectTransform dailyRewardContent;
        public RectTransform gemPacksContent;
        public RectTransform coinPacksContent;
        public RectTransform consumableItemsContent;


        /// <summary>
        /// Each section is cleared before it is filled, so calling Setup again rebuilds the items
        /// instead of duplicating them.
        /// </summary>
        public Popup_Resources Setup(Action<bool> callback, string parentPopupName)
        {
            callbackFunc = callback;
            this.parentPopupName = parentPopupName;
            AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceOpen, string.Empty, parentPopupName);
            SetupShopBundles();
            SetupDailyReward();
            SetupGemPacks();
            SetupCoinPacks();
            SetupPowerUpPacks();
            return this;
        }

        void SetupShopBundles()
        {
            bundleContent.RemoveChildren();
            // Each section asks the shop model only for items of one concrete shop item type.
            var bundles = gameManager.shopModel.GetShopItems<global::Shop.BundleShopItem>();
            foreach (var item in bundles)
                bundlePrefab.Clone(bundleContent).Setup(item, OnClickBuyButton, IconFor(item));
        }

        void SetupDailyReward()
        {
            dailyRewardContent.RemoveChildren();
            // Only one daily reward presenter is created; it builds its own reward list.
            dailyRewardPrefab.Clone(dailyRewardContent).Setup();
        }

        void SetupGemPacks()
        {
            gemPacksContent.RemoveChildren();
            var items = gameManager.shopModel.GetShopItems<global::Shop.GemShopItem>();
            foreach (var item in items)
                resourcePackPrefab.Clone(gemPacksContent).Setup(item, OnClickBuyButton, IconFor(item));
        }

        void SetupCoinPacks()
        {
            coinPacksContent.RemoveChildren();
            var items = gameManager.shopModel.GetShopItems<global::Shop.GoldShopItem>();
            foreach (var item in items)
                resourcePackPrefab.Clone(coinPacksContent).Setup(item, OnClickBuyButton, IconFor(item));
        }

        void SetupPowerUpPacks()
        {
            consumableItemsContent.RemoveChildren();
            var items = gameManager.shopModel.GetShopItems<global::Shop.PowerUpShopItem>();
            foreach (var item in items)
                resourcePackPrefab.Clone(consumableItemsContent).Setup(item, OnClickBuyButton, IconFor(item));
        }

        void OnClickBuyButton(global::Shop.ShopItemConfig item)
        {
            AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourcePackage, string.Empty, parentPopupName, item.displayName_en, item.GetPrice().ToString());
            gameManager.shopModel.Purchase(item,
            () => //on success purchase
            {
                item.Apply("Popup_Resources_Buy");
                AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceBuy, string.Empty, parentPopupName, item.displayName_en, item.GetPrice().ToString());
            },
            () => //on unsuccess purchase
            {
                // A failed gold purchase only logs and reports. Any other currency also sends the
                // player to buy more of it; for example, a failed gem-priced bundle jumps to the
                // gem packs.
                if (item.mainPrice.type != global::Shop.Currency.Type.Gold)
                {
                    ServiceLocator.Find<EventManager>().Propagate(new NotEnoughResourceEvent(item.mainPrice.ResourceType()), this);
                    GoToResource(item.mainPrice.ResourceType());
                }
                Debug.Log("Purchase unsuccessful!");
                AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceFailed, string.Empty, parentPopupName, item.displayName_en, item.GetPrice().ToString());
            },
            "Purchase_Popup_Resources");
        }

        public void GoToBundle()
        {
            StartCoroutine(DoGoTo(bundleContent));
            AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceCategory, string.Empty, parentPopupName, "Bundle");
        }

        public void GoToDailyReward()
        {
            StartCoroutine(DoGoTo(dailyRewardContent));
        }

        /// <summary>
        /// Only Gem, Gold and MegaIngredient are handled. MegaIngredient maps to the bundle
        /// section, and any other value does nothing.
        /// </summary>
        public void GoToResource(global::Shop.ResourceType resourceType)
        {
            if (resourceType == global::Shop.ResourceType.Gem)
            {
                StartCoroutine(DoGoTo(gemPacksContent));
                AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceCategory, string.Empty, parentPopupName, "Gem");
            }
            else if (resourceType == global::Shop.ResourceType.Gold)
            {
                StartCoroutine(DoGoTo(coinPacksContent));
                AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceCategory, string.Empty, parentPopupName, "Gold");
            }
            else if (resourceType == global::Shop.ResourceType.MegaIngredient)
            {
                StartCoroutine(DoGoTo(bundleContent));
                AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceCategory, string.Empty, parentPopupName, "MegaIngredient");
            }
        }

        public void GoToPowerUp()
        {
            StartCoroutine(DoGoTo(consumableItemsContent));
            AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceCategory, string.Empty, parentPopupName, "PowerUp");
        }

        IEnumerator DoGoTo(RectTransform content)
        {
            // Waits two frames before reading positions, so sections filled in the same frame as
            // Setup have been laid out.
            yield return null;
            yield return null;
            // The scroll offset is the section's distance from the content top minus its top edge.
            // For example, a section at y -800 with rect yMax 100 gives 800 - 100 = 700.
            var scrollAmount = Mathf.Abs(content.localPosition.y) - content.rect.yMax;
            scrollRect.content.localPosition = new Vector3(scrollRect.content.localPosition.x, scrollAmount);
        }

        public override void Back()
        {
            // The callback is optional and always receives true when the popup closes.
            if (callbackFunc != null)
                callbackFunc(true);
            AnalyticsManager.SendShopResourceEventAdjust(AnalyticsEventType.ShopResourceClose, string.Empty, parentPopupName, string.Empty);
            base.Back();
        }

        private Sprite IconFor(global::Shop.ShopItemConfig item)
        {
            // The price icon comes from the currency type of the item's main price.
            return currencyIcons.IconFor(item.mainPrice.type);
        }
    }
}
