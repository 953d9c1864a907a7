/*
 * Tells the player a resource is short and can open the resource shop at that resource. Setup must
 * run first, because the shop button reuses the stored type.
 */
using TelreTro;
using UnityEngine;
using LorviRa.Presentation.Shop.Resource;

public class Popup_LowCurrency : GameState
{
    public LocalText textLabel;
    Shop.ResourceType data;

    public Popup_LowCurrency Setup(Shop.ResourceType resourceType)
    {
        data = resourceType;
        textLabel.SetFormatetText(KitchenManagerUtility.GetLowResourcesText(resourceType));
        return this;
    }

    public void OnShopButtonClick()
    {
        // This popup closes itself whatever status the shop reports.
        gameManager.OpenPopup<Popup_Resources>().Setup((bool status) => {
            Back();
        }, "Popup_LowCurrency").GoToResource(data);
    }
}
