// Stand-in for the Cafe Bazaar billing plugin's BazaarBridge component (not its code): answers unpaid (store not installed, purchase failed) unless a test sets it to pay.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public class BazaarBridge : MonoBehaviour
{
    /// <summary>The stand-in's own switch (not the plugin's API), set only by tests: the store app is installed.</summary>
    public static bool StandInStoreInstalled;

    /// <summary>The stand-in's own switch (not the plugin's API), set only by tests: a purchase of a listed sku is paid.</summary>
    public static bool StandInPays;

    private static BazaarBridge instance;

    [NonSerialized] public Action<string> OnPurchaseFailed;
    [NonSerialized] public Action<string, string> OnPurchseSucceed;
    [NonSerialized] public Action<string> OnConsumeFailed;
    [NonSerialized] public Action<string, string> OnConsumeSucceed;

    [NonSerialized] private readonly List<string> skus = new List<string>();
    [NonSerialized] private string paidSku;
    [NonSerialized] private string paidToken;
    [NonSerialized] private int purchaseCount;

    public static BazaarBridge Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("BazaarBridge");
                instance = go.AddComponent<BazaarBridge>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public void SetBazaarSKUList(List<string> skuList)
    {
        skus.Clear();
        if (skuList != null)
            skus.AddRange(skuList);
    }

    public bool IsStorePackageInstalled()
    {
        return StandInStoreInstalled;
    }

    /// <summary>Answers on the next frame: paid with a new token when a test set StandInPays and the sku is listed, else failed.</summary>
    public void Purchase(string sku)
    {
        Host.NextFrame(() =>
        {
            if (StandInStoreInstalled && StandInPays && skus.Contains(sku))
            {
                paidSku = sku;
                paidToken = "stand-in-purchase-" + ++purchaseCount + "-" + Guid.NewGuid().ToString("N");
                OnPurchseSucceed?.Invoke(sku, paidToken);
            }
            else
            {
                OnPurchaseFailed?.Invoke("Purchase of " + sku + " was not paid");
            }
        });
    }

    /// <summary>Consumes the last paid purchase on the next frame; with none, the consume fails.</summary>
    public void Consume()
    {
        Host.NextFrame(() =>
        {
            if (paidSku == null)
            {
                OnConsumeFailed?.Invoke("Nothing to consume");
                return;
            }
            string sku = paidSku, token = paidToken;
            paidSku = paidToken = null;
            OnConsumeSucceed?.Invoke(sku, token);
        });
    }
}
