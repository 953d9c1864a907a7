/*
 * Runs a real-money store purchase from start to consumption. Purchase hands the SKU to
 * BazaarBridge. A store success sends the SKU and token to a server verification request, and only
 * a verified token that differs from the last one reports success to the caller and raises the
 * persisted purchase count. After a verified response is handled, the purchase is consumed, and
 * the consume callbacks only log and send analytics. Initialize has to run first so the bridge
 * callbacks reach this object.
 */
using System;
using System.Collections.Generic;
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
using NiceJson;

public class PurchaseSystem : MonoBehaviour
{
    /// <summary>
    /// Count of verified purchases with a new token, kept through PlayerPrefsEx under a fixed key;
    /// it reads 0 before any purchase.
    /// </summary>
    public int TotalPurchases { get { return PlayerPrefsEx.GetInt("PurchaseSystem.TotalPurchases", 0); } set { PlayerPrefsEx.SetInt("PurchaseSystem.TotalPurchases", value); } }

    /// <summary>
    /// Token of the last verified purchase, kept so that a repeated token is not counted twice; it
    /// is empty until the first success.
    /// </summary>
    string LastToken { get { return PlayerPrefsEx.GetString("PurchaseSystem.LastToken", string.Empty); } set { PlayerPrefsEx.SetString("PurchaseSystem.LastToken", value); } }

    /// <summary>
    /// The callback, price and SKU belong to the latest Purchase call only. A later call replaces
    /// them, and the store, verification and consume handlers all read these shared values.
    /// </summary>
    Action<bool, string> callbackFunc;

    int itemPrice;
    string itemSku = string.Empty;

    public void Initialize(List<string> skuList)
    {
        BazaarBridge.Instance.SetBazaarSKUList(skuList);
        BazaarBridge.Instance.OnConsumeFailed = OnBazaarConsumeFailed;
        BazaarBridge.Instance.OnConsumeSucceed = OnBazaarConsumeSucceed;
        BazaarBridge.Instance.OnPurchaseFailed = OnBazaarPurchaseFailed;
        BazaarBridge.Instance.OnPurchseSucceed = OnBazaarPurchasedSucceed;
    }

    public void Purchase(string sku, int price, Action<bool,string> callback)
    {
        // Without the store package the callback fires at once with failure and an empty message,
        // and no purchase state is stored.
        if (!BazaarBridge.Instance.IsStorePackageInstalled())
        {
            Debug.LogWarning("The Store is Not Installed!");
            callback(false, string.Empty);
            return;
        }

        Debug.Log("Purchase started for " + sku + "Price is: " + price);
        itemPrice = price;
        itemSku = sku;
        callbackFunc = callback;
        BazaarBridge.Instance.Purchase(sku);
    }

    void OnBazaarPurchaseFailed(string error)
    {
        Debug.LogError("Purchase Failed: " + error);
        callbackFunc(false, error);
    }

    void OnBazaarPurchasedSucceed(string sku, string token)
    {
        // A store success is not reported to the caller yet, because the token must first pass
        // server verification.
        PaymentVerification(sku,token);
    }

    void OnBazaarConsumeFailed(string error)
    {
        Debug.LogError("Consume Failed: " + error);
        AnalyticsManager.SendShopRealMoneyEventAdjust(AnalyticsEventType.ShopPurchaseFailed, error, 0, itemSku);
    }

    void OnBazaarConsumeSucceed(string sku, string token)
    {
        Debug.Log("Consuming item with sku " + sku + " succeed");
        AnalyticsManager.SendShopRealMoneyEventAdjust(AnalyticsEventType.ShopPurchaseSucceed, token, itemPrice, sku);
        AnalyticsManager.SendFirstTimeEventAdjust(AnalyticsEventType.FlagFirstPurchaes, sku, itemPrice.ToString()); 
    }


    void PaymentVerification(string sku,string token)
    {
        Debug.Log("PaymentVerification sku is : " + sku);
        // GET request with the SKU and token escaped into the path. A server error goes to the
        // failure handler, and any response body goes to the success handler for checking.
        var builder = new HTTPRequestBuilder().SetType(HTTPRequestType.GET)
            .SetURL(string.Format("https://verify.example/api/v1/market/MCB/verify/com.example.lorvira/sku/{0}/token/{1}", Uri.EscapeDataString(sku), Uri.EscapeDataString(token)));
        ServiceLocator.Find<ServerConnection>().Request(builder.Build(), PaymentVerificationSucceed,
            (string err) =>
            {
                PaymentVerificationFailed();
                return;
            });
    }

    void PaymentVerificationSucceed(string rawResponse)
    {
        Debug.Log("PaymentVerification_Succeed");
        var json = JsonNode.ParseJsonString(rawResponse);
        // Accepts only a response whose msg equals ok in any letter case and which carries
        // data.token. Anything else counts as a failed verification.
        if (!json["msg"].ToString().ToLower().Equals("ok") || !json.ContainsKey("data") || !json["data"].ContainsKey("token"))
        {
            PaymentVerificationFailed();
            return;
        }

        var token = (string)json["data"]["token"];
        Debug.Log("Purchasing item succeed");

        // A token equal to the stored one reports failure with that token, so a repeated
        // verification is neither counted nor granted. On both branches the purchase is then
        // consumed.
        if (token != LastToken)
        {
            LastToken = token;
            TotalPurchases++;
            callbackFunc(true, token);
        }
        else
        {
            callbackFunc(false, token);
        }

        BazaarBridge.Instance.Consume();
    }

    void PaymentVerificationFailed()
    {
        Debug.Log("PaymentVerification_Faild");
        // Shows a fixed in-game message and reports failure with an empty string. No consume is
        // requested on this path.
        ServiceLocator.Find<InGameMessageLogger>().Log("پرداخت ناموفق");
        callbackFunc(false, string.Empty);
    }
}
