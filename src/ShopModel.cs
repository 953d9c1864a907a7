/*
 * Handles shop purchases and lists the shop items loaded from Resources at Setup. Purchase stores
 * the success and failure callbacks in fields. Real-money items go to the market callback given at
 * Setup, and the result returns through OnMarketPurchase. Gem and gold items are charged from the
 * player directly. A charge succeeds only when the balance covers the cost; it then lowers the
 * balance, raises the change event, runs the success callback, logs a message and publishes a
 * CurrencySpentEvent. The callback fields are shared, so a later Purchase replaces the callbacks
 * of one still awaiting a market result.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using TelreTro;
using Shop;
using LorviRa.Foundation.Base.Logging;

public class ShopModel
{
    public static readonly string NotFound = "not found";
    public static readonly string NotEnough = "not enough";

    private Game gameManager;
    private Action<int, string, int> onMarketPurchaseFunc;
    private Action onPurchaseSucceedCallback;
    private Action onPurchaseFailedCallback;

    private List<ShopItemConfig> resourceShopItems = new List<ShopItemConfig>();

    public ShopModel()
    {

    }

    public ShopModel Setup(Game gameManager, Action<int, string, int> onMartketPurchase)
    {
        this.gameManager = gameManager;
        resourceShopItems = new List<ShopItemConfig>(Resources.LoadAll<ShopItemConfig>("GameObjects/ShopItems"));
        this.onMarketPurchaseFunc = onMartketPurchase;
        return this;
    }

    public void Purchase(ShopItemConfig item, Action onPurchaseSucceed, Action onPurchaseFailed, string sinkAndSourceEventType)
    {
        this.onPurchaseSucceedCallback = onPurchaseSucceed;
        this.onPurchaseFailedCallback = onPurchaseFailed;

        if (item.mainPrice.type == Currency.Type.RealMoney)
        {
            onMarketPurchaseFunc(item.id, item.Sku, item.GetPrice());
            // For real-money items, the CurrencySpentEvent is published when the market request is
            // made, before OnMarketPurchase reports the outcome.
            ServiceLocator.Find<EventManager>().Propagate(new CurrencySpentEvent(item.mainPrice.type, item.GetPrice()), this);
        }
        else
        {
            Purchase(item.mainPrice.type, item.mainPrice.value, sinkAndSourceEventType);
        }
    }

    private void Purchase(Currency.Type currencyType, int cost, string sinkAndSourceEventType)
    {
        switch (currencyType)
        {
            case Currency.Type.Gem:
                // For example, 50 gems and a cost of 30 leave 20; a cost of 60 runs only the
                // failure callback and changes nothing.
                if (gameManager.player.totalGems >= cost)
                {
                    gameManager.player.SetTotalGem(gameManager.player.totalGems - cost, sinkAndSourceEventType);
                    gameManager.gemChangeEvent.Invoke();
                    this.OnPurchaseSucceed();
                    ServiceLocator.Find<EventManager>().Propagate(new CurrencySpentEvent(currencyType, cost), this);
                }
                else
                {
                    this.onPurchaseFailedCallback();
                }
                break;
            case Currency.Type.Gold:
                if (gameManager.player.totalCoins >= cost)
                {
                    gameManager.player.SetTotalCoin(gameManager.player.totalCoins - cost, sinkAndSourceEventType);
                    gameManager.coinChangeEvent.Invoke();
                    this.OnPurchaseSucceed();
                    ServiceLocator.Find<EventManager>().Propagate(new CurrencySpentEvent(currencyType, cost), this);
                }
                else
                {
                    this.onPurchaseFailedCallback();
                }
                break;
        }
        // The profile is saved after every charge attempt, including failed ones and currency
        // types matched by neither case.
        gameManager.SaveProfile();

    }

    public void OnMarketPurchase(int id, bool success, string msg)
    {
        if (!success)
        {
            this.onPurchaseFailedCallback();
            return;
        }

        // A market success still counts as a failure when the id matches no loaded item.
        ShopItemConfig item = resourceShopItems.Find(x => x.id == id);

        if (item == null)
        {
            this.onPurchaseFailedCallback();
            return;
        }

        this.OnPurchaseSucceed();
    }

    public void Purchase(Currency.Type currencyType, int cost, Action onPurchaseSucceed, Action onPurchaseFailed, string sinkAndSourceEventType)
    {
        this.onPurchaseSucceedCallback = onPurchaseSucceed;
        this.onPurchaseFailedCallback = onPurchaseFailed;

        Purchase(currencyType, cost, sinkAndSourceEventType);
    }

    public List<ShopItemConfig> GetShopItems(ResourceType resourceType)
    {
        return resourceShopItems.FindAll(x => x.Type == resourceType);
    }

    public List<string> GetSkuList()
    {
        var sku = new List<string>();
        foreach (var item in resourceShopItems)
        {
            if (item.Sku.IsNullOrEmpty())
                continue;
            sku.Add(item.Sku);
        }
        return sku;
    }

    public List<T> GetShopItems<T>() where T : ShopItemConfig
    {
        // The is test also matches subclasses of T.
        return resourceShopItems.FindAll(x => x is T).Cast<T>().ToList();
    }

    private void OnPurchaseSucceed()
    {
        this.onPurchaseSucceedCallback();
        ServiceLocator.Find<InGameMessageLogger>().Log(KitchenManagerUtility.GetPurchaseSucceededText());
    }
}
