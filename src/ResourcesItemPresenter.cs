/*
 * Gem pack tile that shows the price, description and gem total, and hands its item to the
 * callback when clicked.
 */
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

public class ResourcesItemPresenter : Base
{
    public LocalText priceTxt, describeTxt, currencyTxt, discountPercentTxt, discountTxt;
    public Image icon;
    public GameObject disCountLabel;
    private Shop.ShopItemConfig data;

    private System.Action<Shop.ShopItemConfig> callbackFunc;


    public void Setup(Shop.ShopItemConfig data, System.Action<Shop.ShopItemConfig> callback)
    {
        gameObject.SetActive(true);
        this.data = data;
        this.callbackFunc = callback;
        // The price is divided by 10 before display, so a price of 50 shows as 5.
        priceTxt.SetFormatetText(data.GetPrice() / 10);
        describeTxt.SetText(data.Description);
        currencyTxt.SetFormatetText(data.As<Shop.GemShopItem>().TotalGem);

        icon.sprite = data.image;
    }

    public void OnClick()
    {
        // Setup must have run first, or the callback is null.
        callbackFunc(data);
    }
}
