// Stand-in for the Cafe Bazaar billing plugin's BazaarBridge component (not its code): answers unpaid (store not installed, purchase failed, nothing to consume).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public class BazaarBridge : MonoBehaviour
{
    /// <summary>The stand-in's own switch (not the plugin's API), set only by tests: the store app is installed.</summary>
    public static bool StandInStoreInstalled;

    private static BazaarBridge instance;

    [NonSerialized] public Action<string> OnPurchaseFailed;
    [NonSerialized] public Action<string, string> OnPurchseSucceed;
    [NonSerialized] public Action<string> OnConsumeFailed;
    [NonSerialized] public Action<string, string> OnConsumeSucceed;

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
    }

    public bool IsStorePackageInstalled()
    {
        return StandInStoreInstalled;
    }

    /// <summary>Fails on the next frame.</summary>
    public void Purchase(string sku)
    {
        Host.NextFrame(() => OnPurchaseFailed?.Invoke("Purchase of " + sku + " was not paid"));
    }

    /// <summary>Fails on the next frame: nothing was paid.</summary>
    public void Consume()
    {
        Host.NextFrame(() => OnConsumeFailed?.Invoke("Nothing to consume"));
    }
}
