/*
 * Sells a fixed number of power-ups or premium ingredients for gems from a popup. Setup picks a
 * branch by the item's config type, fills the display, and sends an open analytics event. The buy
 * button charges price gems through the shop model. On success it adds number consumables and
 * closes; on shortage it opens the gem shop. Closing through Back sends a close event and calls
 * onFailure, while a successful buy closes with base.Back, so neither of those happens.
 */
using System;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using LorviRa;
using LorviRa.Presentation;
using LorviRa.Presentation.Shop.Resource;

public class Popup_OnDemandPurchase : GameState
{
    public Image icon;
    public LocalText nameLabel;
    public LocalText description;
    public LocalText priceTag;

    [Header("Config Settings")] 
    public int price = 10;
    public int number = 3;

    ScriptableObject data;
    string displayName_en = string.Empty;
    string currencyType = string.Empty;
    Action onSuccess;
    Action onFailure;
    
    public Popup_OnDemandPurchase Setup(ScriptableObject item, Action onSuccess, Action onFailure)
    {
        this.onSuccess = onSuccess;
        this.onFailure = onFailure;
        // An item of any other type leaves data null and the display unfilled, and the buy button
        // then does nothing.
        if (item is PowerUpConfig)
        {
            SetupPowerUpIcon(item as PowerUpConfig);
        }else if (item is FoodConfig)
        {
            SetupPremiumIngredentIcon(item as FoodConfig);
        }
        
        return this;
    }

    void SetupPowerUpIcon(PowerUpConfig item)
    {
        data = item;
        icon.sprite = item.image;
        nameLabel.SetText(item.DisplayName);
        description.SetText(item.Description);     
        priceTag.SetText(price.ToString());

        displayName_en = item.displayName_en;
        // Both branches report the currency as "GEM", matching the gem-only purchases below.
        currencyType = "GEM";
        AnalyticsManager.SendOnDemandPurchaseEventAdjust(AnalyticsEventType.PowerupPopupOpen, displayName_en, price.ToString(), currencyType);
    }

    void SetupPremiumIngredentIcon(FoodConfig item)
    {
        data = item;
        icon.sprite = item.image;
        nameLabel.SetText(item.DisplayName);
        // The description is a shared premium-ingredient text rather than the item's own.
        description.SetText(KitchenManagerUtility.GetPremiumIngredientOnDemandShopDescription());     
        priceTag.SetText(price.ToString());

        displayName_en = item.displayName_en;
        currencyType = "GEM";
        AnalyticsManager.SendOnDemandPurchaseEventAdjust(AnalyticsEventType.PremiumIngredientPopupOpen, displayName_en, price.ToString(), currencyType);
    }

    public void OnClickBuyButton()
    {
        if (data is PowerUpConfig)
        {
            BuyPowerUp(data as PowerUpConfig);
        }else if (data is FoodConfig)
        {
            BuyPremiumIngredient(data as FoodConfig);
        }
    }

    void BuyPowerUp(PowerUpConfig item)
    {
        Base.gameManager.shopModel.Purchase(Shop.Currency.Type.Gem, price,
            () =>
            {
                SceneServices.consumableInventory.Add(new ConsumablePowerUP(item), number, "Popup_OnDemandPurchase");
                AnalyticsManager.SendOnDemandPurchaseEventAdjust(AnalyticsEventType.PowerupBuySucceed
                                                                , displayName_en, price.ToString(), currencyType);
                // base.Back is used instead of this class's Back, so a successful purchase sends
                // no close event and does not call onFailure. onSuccess runs after base.Back.
                base.Back();
                onSuccess.Invoke();
            },
            () =>
            {
                // On shortage this popup stays open, and the resources popup opens at the gem tab
                // with "Kitchen" as its source.
                SceneServices.eventManager.Propagate(new NotEnoughResourceEvent(Shop.ResourceType.Gem), this);
                Base.gameManager.OpenPopup<Popup_Resources>()
                    .Setup(_ =>
                    {
                    }, "Kitchen")
                    .GoToResource(Shop.ResourceType.Gem);
                 AnalyticsManager.SendOnDemandPurchaseEventAdjust(AnalyticsEventType.PowerupBuyFailed
                                                                , displayName_en, price.ToString(), currencyType);
            },
            "Purchase_Popup_OnDemandPurchase_PowerUp"
        );
    }
    
    void BuyPremiumIngredient(FoodConfig item)
    {
        Base.gameManager.shopModel.Purchase(Shop.Currency.Type.Gem, price,
            () =>
            {
                SceneServices.consumableInventory.Add(new ConsumablePremiumIngredient(item), number, "Popup_OnDemandPurchase");
                AnalyticsManager.SendOnDemandPurchaseEventAdjust(AnalyticsEventType.PremiumIngredientBuySucceed
                                                                , displayName_en, price.ToString(), currencyType);
                base.Back();
               
                onSuccess.Invoke();
            },
            () =>
            {
                SceneServices.eventManager.Propagate(new NotEnoughResourceEvent(Shop.ResourceType.Gem), this);
                Base.gameManager.OpenPopup<Popup_Resources>()
                    .Setup(_ =>
                    {
                    }, "Kitchen")
                    .GoToResource(Shop.ResourceType.Gem);

                AnalyticsManager.SendOnDemandPurchaseEventAdjust(AnalyticsEventType.PremiumIngredientBuyFailed
                                                                , displayName_en, price.ToString(), currencyType);
            },
            "Purchase_Popup_OnDemandPurchase_PremiumIngredient"
        );
    }
    

    public override void Back()
    {
        // Any data that is not a power-up, including null when Setup matched neither type, is
        // reported as a premium-ingredient close.
        if (data is PowerUpConfig)
        {
            AnalyticsManager.SendOnDemandPurchaseEventAdjust(AnalyticsEventType.PowerupPopupClose, displayName_en, price.ToString(), currencyType);
        }
        else
        {
            AnalyticsManager.SendOnDemandPurchaseEventAdjust(AnalyticsEventType.PremiumIngredientPopupClose, displayName_en, price.ToString(), currencyType);
        }

        base.Back();
        // onFailure runs on every close through this method, so the caller learns the popup was
        // dismissed without a purchase.
        onFailure.Invoke();
    }
}
