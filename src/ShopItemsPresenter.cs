/*
 * Builds the shop page of convertor items and routes taps to the upgrade, equip or purchase flows.
 * Setup caches the inventory model and calls ReSetup, which rebuilds the special-item list and the
 * sorted normal-item rows from game data. A tap opens a popup whose callbacks either equip an item
 * or run PurchaseItem. A successful purchase records ownership, equips the item, runs its extra
 * step and rebuilds the whole page. A static flag makes the first-open event fire at most once per
 * session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using NiceJson;
using LorviRa;
using LorviRa.Game;
using LorviRa.Game.DailyRewardManagement.Base;
using LorviRa.Foundation.Base.Logging;
using LorviRa.Foundation.Base.Server;
using LorviRa.Presentation;
using LorviRa.Presentation.Shop;
using LorviRa.Presentation.Shop.Resource;
using TelreTro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Shop;

public class ShopItemsPresenter : Base
{
    public ShopItemConvertorItemPresenter convertorItemPresenterPrefab;

    public Transform specialItemContainer, topNormalItemContainer, bottomNormalItemContainer;

    public UnityEvent onFirstTimeOpenInSession;

    /// <summary>
    /// Static, so it survives across presenter instances for the whole run. It is set by the
    /// tutorial check or by the first Setup call.
    /// </summary>
    public static bool IS_PANNING_PLAYED_IN_THE_SESSION = false;

    public CurrencyIcons currencyIcons;

    InventoryModel inventoryModel;

    public ShopItemsPresenter Setup()
    {
        inventoryModel = KitchenManager.inventory;
        // inventoryModel must be set before ReSetup, because the sorted normal list looks up
        // convertor data through it.
        ReSetup();

        // When the shop-item tutorial step applies, the flag is set first, so the first-open event
        // is suppressed for this session.
        if(Tutorial.Check(Tutorial.ConditionType.ShopItemStart, (UnityEngine.Object)null, gameManager.TutorialSequenceNumber))
            IS_PANNING_PLAYED_IN_THE_SESSION = true;

        if (!IS_PANNING_PLAYED_IN_THE_SESSION)
        {
            IS_PANNING_PLAYED_IN_THE_SESSION = true;
            onFirstTimeOpenInSession.Invoke();
        }

        return this;
    }

    void ReSetup()
    {
        SetupSpecialItems(gameManager.inventoryModel.specialItemConfigs);

        SetupNormalItemsSorted(gameManager.player.currentConvertors);

    }

    void SetupNormalItems(List<ConvertorData> convertorsData)
    {
        topNormalItemContainer.RemoveChildren();
        bottomNormalItemContainer.RemoveChildren();
        foreach (var convertor in convertorsData)
        {
            Transform container = null;
            // The top row takes the first three presenters and the rest go to the bottom row.
            // Skipped types add no child, so they do not use up a top slot.
            if (topNormalItemContainer.childCount < 3)
            {
                container = topNormalItemContainer;
            }
            else
            {
                container = bottomNormalItemContainer;
            }


            // BBQ, Oven, Furnace and Serve convertors are left out of this list.
            switch (convertor.convertorRef.type)
            {
                case ConvertorConfig.Type.BBQ:
                case ConvertorConfig.Type.Oven:
                case ConvertorConfig.Type.Furnace:
                case ConvertorConfig.Type.Serve:
                    continue;
            }

            // A fully upgraded convertor shows its current item; any other shows the next upgrade
            // it can buy.
            var item = convertor.IsFullyUpgraded() ? convertor.CurrentLevelItem() : convertor.NextUpgradeItem();
            var itemPresenter = Instantiate(convertorItemPresenterPrefab, container, false);
            if (convertor.IsAvailable())
            {
                itemPresenter.Setup(item, () =>
                {
                    PromptUpgradeOrEquipeNormalItem(convertor);
                });
            }
            else
            {
                itemPresenter.Setup(item, () =>
                {
                    OpenComingSoonPopup();
                });
            }
            itemPresenter.SetTicked(convertor.IsFullyUpgraded());
            itemPresenter.SetComingSoon(!convertor.IsAvailable());

        }
    }

    void SetupNormalItemsSorted(List<ConvertorData> convertorsData)
    {
        topNormalItemContainer.RemoveChildren();
        bottomNormalItemContainer.RemoveChildren();

        // Items are collected first so they can be ordered by shopIndex before any presenter is
        // placed.
        List<ConvertorItemConfig> myList = new List<ConvertorItemConfig>();

        foreach (var convertor in convertorsData)
        {
            switch (convertor.convertorRef.type)
            {
                case ConvertorConfig.Type.BBQ:
                case ConvertorConfig.Type.Oven:
                case ConvertorConfig.Type.Furnace:
                case ConvertorConfig.Type.Serve:
                    continue;
            }

            var item = convertor.IsFullyUpgraded() ? convertor.CurrentLevelItem() : convertor.NextUpgradeItem();
            myList.Add(item);
        }

        // OrderBy is stable, so items with equal shopIndex keep the convertor order.
        var sortedList = myList.OrderBy(x => x.shopIndex);

        foreach (var item in sortedList)
        {
            Transform container = null;
            // Fills the top row up to three, then the bottom; for example, five items give three
            // on top and two below.
            if (topNormalItemContainer.childCount < 3)
            {
                container = topNormalItemContainer;
            }
            else
            {
                container = bottomNormalItemContainer;
            }
            var itemPresenter = Instantiate(convertorItemPresenterPrefab, container, false);
            // Convertor data is looked up again by item type, because the sorted list holds only
            // item configs.
            var convertor = inventoryModel.GetConvertorData(item.type);
            if (convertor.IsAvailable())
            {
                itemPresenter.Setup(item, () =>
                {
                    PromptUpgradeOrEquipeNormalItem(convertor);
                });
            }
            else
            {
                itemPresenter.Setup(item, () =>
                {
                    OpenComingSoonPopup();
                });
            }
            itemPresenter.SetTicked(convertor.IsFullyUpgraded());
            itemPresenter.SetComingSoon(!convertor.IsAvailable());
        }
    }

    void SetupSpecialItems(List<SpecialConvertorItemConfig> specialItemConfigs)
    {
        specialItemContainer.RemoveChildren();
        var sortedList = specialItemConfigs.OrderBy(s => s.shopIndex);

        foreach (var item in sortedList)
        {
            // Items the inventory reports as not displayable are skipped and get no presenter.
            if (!inventoryModel.CanDisaplySpecialItem(item))
                continue;

            var itemPresenter = Instantiate(convertorItemPresenterPrefab, specialItemContainer, false);
            // Owned special items get a tick, and these presenters are scaled to half size.
            itemPresenter
                .Setup(item, () =>
                {
                    PromptPurchaseOrEquipSpecialItem(item);
                })
                .SetTicked(item.IsOwned())
                .SetScale(.5f);
        }
    }

    void PromptUpgradeOrEquipeNormalItem(ConvertorData convertorData)
    {
        // The first callback equips the current-level item; the second tries to buy the next
        // upgrade.
        gameManager.OpenPopup<Popup_NormalConverterUpgrade>().Setup(convertorData, () =>
        {
            inventoryModel.EquipItem(convertorData.CurrentLevelItem());
        },
        () =>
        {
            PurchaseUpgrade(convertorData);
        });
    }

    void PromptPurchaseOrEquipSpecialItem(SpecialConvertorItemConfig item)
    {
        gameManager.OpenPopup<Popup_SpecialConverterPurchase>()
            .Setup(item, inventoryModel.GetConvertorData(item.type), () =>
            {
                inventoryModel.EquipItem(item);
            },
            () =>
            {
                PurchaseItem(item, () => { });
            }, currencyIcons);
    }

    void PurchaseUpgrade(ConvertorData convertorData)
    {
        // Nothing happens when there is no next upgrade available.
        if (!convertorData.NextUpgradeIsAvailable())
            return;

        var nextLevelItem = convertorData.NextUpgradeItem();
        PurchaseItem(nextLevelItem, () =>
        {
            // Runs after the item is recorded and equipped but before the page rebuild, so the
            // rebuilt list shows the new level.
            inventoryModel.UpgradeAndEquipConvertor(convertorData);
        });
    }

    void PurchaseItem(ConvertorItemConfig item, Action onSuccess)
    {
        // Unavailable or already owned items return without any callback, popup or analytics.
        if (!item.IsAvailable() || item.IsOwned())
            return;

        gameManager.shopModel.Purchase(item.price.type, item.price.value,
        () =>
        {
            gameManager.player.ownedConvertorItems.Add(item);
            gameManager.inventoryModel.EquipItem(item);
            onSuccess();
            ReSetup();
            AnalyticsManager.SendShopItemEventAdjust(AnalyticsEventType.ShopItemPurchase, item.price.ToString(), null, item.name, item.price.type.ToString()  ); 
        },
        () =>
        {
            AnalyticsManager.SendShopItemEventAdjust(AnalyticsEventType.ShopItemFail, item.price.ToString(), null, item.name, item.price.type.ToString());
            // On failure, the price's resource type is broadcast and the resource popup opens at
            // it. Gem maps to gems, and any other type maps to gold.
            ServiceLocator.Find<EventManager>().Propagate(new NotEnoughResourceEvent(item.price.ResourceType()), this);
            gameManager.OpenPopup<Popup_Resources>().Setup((bool res) => { }, "ShopItem")
                .GoToResource(
                item.price.ResourceType()
                );
        }, "Purchase_ShopItemsPresenter");
    }

    public void OpenComingSoonPopup()
    {
        gameManager.OpenPopup<Popup_Notification>().Setup(KitchenManagerUtility.GetComingSoonMessage());
    }
}
