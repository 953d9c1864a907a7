/*
 * Fills one resource shop tile. The title and icon come from the shop item, then the currency type
 * picks the amount and cost format strings and the item subtype that supplies the amount.
 */
using UnityEngine;
using TelreTro;
using DG.Tweening;
using UnityEngine.UI;
using LorviRa.Presentation.Shop;

public class ResourceShopItemPresenter : Base
{
    public LocalText resourceItemTitle;
    public Image resourceIcon;
    public LocalText resourceAmount;
    public LocalText resourceCost;
    public LocalText discountAmount;

    private Shop.ShopItemConfig data;

    public ResourceShopItemPresenter Setup(Shop.ShopItemConfig shopItem, System.Action callback)
    {
        this.data = shopItem;

        resourceItemTitle.SetText(data.Description);
        resourceIcon.sprite = data.image;

        // Both strings stay empty for any currency type the switch does not list, which leaves the
        // labels blank.
        string _key = string.Empty;
        string _costKey = string.Empty;


        // Each branch fetches a format string from KitchenManagerUtility and fills it with
        // string.Format. The amount comes from the subtype returned by As, so the item must really
        // be that subtype.
        switch (data.GetCurrencyType())
        {
            case Shop.Currency.Type.RealMoney:
                {
                    _key = KitchenManagerUtility.GetMegaResourceAmount();
                    // A mega-ingredient tile shows only the number from the first entry of
                    // megaIngredients, which must not be empty.
                    _key = string.Format(_key, data.As<Shop.MegaIngredientShopItem>().megaIngredients[0].number);
                    _costKey = KitchenManagerUtility.GetGemResourceCost();
                    _costKey = string.Format(_costKey, data.FinalPrice);
                    break;
                }
            case Shop.Currency.Type.Gem:
                {
                    _key = KitchenManagerUtility.GetGemResourceAmount();
                    _key = string.Format(_key, data.As<Shop.GemShopItem>().TotalGem);
                    _costKey = KitchenManagerUtility.GetGemResourceCost();
                    _costKey = string.Format(_costKey, data.FinalPrice);
                    break;
                }
            case Shop.Currency.Type.Gold:
                {
                    _key = KitchenManagerUtility.GetGoldResourceAmount();
                    _key = string.Format(_key, data.As<Shop.GoldShopItem>().TotalGold);
                    _costKey = KitchenManagerUtility.GetGoldResourceCost();
                    _costKey = string.Format(_costKey, data.FinalPrice);
                    break;
                }
        }
        // Both labels show the formatted strings chosen above.
        resourceAmount.SetText(_key);
        resourceCost.SetText(_costKey);
        return this;
    }
}
