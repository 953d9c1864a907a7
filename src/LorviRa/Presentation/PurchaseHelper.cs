/*
 * Wraps shop purchases for presentation code. Purchase charges a price through the shop model.
 * When resources are short, it raises a not-enough-resource event and opens the resources popup at
 * the matching tab. PurchaseNormalItemUpgrade builds on Purchase to pay for a convertor's next
 * upgrade and applies it only after payment succeeds.
 */
using TelreTro;
using System;
using LorviRa.Presentation.Shop.Resource;

namespace LorviRa.Presentation
{
    public class PurchaseHelper
    {
        public void PurchaseNormalItemUpgrade(ConvertorData convertorData, Action onSuccess)
        {
            // NextUpgradeItem is read here for the price and again after payment, so the convertor
            // data must not change in between.
            Purchase(convertorData.NextUpgradeItem().price, () =>
            {
                UpgradeAndEquipeConvertor(convertorData);
                onSuccess();
            });
        }

        
        void UpgradeAndEquipeConvertor(ConvertorData convertorData)
        {
            InventoryModel model = Base.gameManager.inventoryModel;
            model.player.ownedConvertorItems.Add(convertorData.NextUpgradeItem());
            model.UpgradeAndEquipConvertor(convertorData);
        }
 

        /// <summary>
        /// Purchase with a specifc amount of each currency types
        /// </summary>
        public void Purchase(global::Shop.Currency price, Action onSuccess)
        {
            TelreTro.Game gameManager = Base.gameManager;
            gameManager.shopModel.Purchase(price.type
                , price.value
                , () =>
                {
                    onSuccess();
                }
                , () =>
                {
                    SceneServices.eventManager.Propagate(new NotEnoughResourceEvent(price.ResourceType()), this);
                    gameManager.OpenPopup<Popup_Resources>()
                    .Setup(res => { }, "ShopItem")
                    .GoToResource(price.ResourceType());
                }
                , "Purchase_PurchaseHelper"
            );
        }

    }
}
