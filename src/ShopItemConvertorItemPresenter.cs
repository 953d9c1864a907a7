/*
 * Shop tile for one convertor item. Setup shows the icon, the price with its matching currency
 * icon, either the price tag or the level requirement, and a notification dot. SetTicked, SetScale
 * and SetComingSoon adjust the tile afterwards. A click clears the item's shop notification,
 * refreshes the dot, runs the caller's callback and reports the tap to the tutorial.
 */
using TelreTro;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LorviRa;

public class ShopItemConvertorItemPresenter : Base
{
    public Image image;
    public float itemImageScale;
    public LocalText priceLabel;
    public Image priceCurrencyIcon;
    public List<Shop.CurrecnyIcon> currencyIcons;
    public Sprite comingSoonSprite;
    public LocalText requireLevel;
    public Image notificationImage;

    public ConvertorItemConfig item;


    private Action callbackFunc = () => { };
    private Action<SpecialConvertorItemConfig> specialItemAction;
    public GameObject priceTag, tickMark;

    public ShopItemConvertorItemPresenter Setup(ConvertorItemConfig item, Action callback)
    {
        callbackFunc = callback;
        this.item = item;
        image.sprite = item.icon;
        // The sprite is set to native size first, so itemImageScale is relative to the sprite's
        // pixel size: a value of 0.5 halves it.
        image.SetNativeSize();
        image.transform.localScale = Vector3.one * itemImageScale;
        priceLabel.SetText(item.price.value.ToString("N0"));
        priceCurrencyIcon.sprite = currencyIcons.Find(c => c.type == item.price.type).icon;
        priceTag.SetActive(item.IsAvailable());
        requireLevel.gameObject.SetActive(!item.IsAvailable());
        requireLevel.SetFormatetText(item.minRequiredStage.levelIndex);
        SetupNotification(item);
        return this;
    }

    private void SetupNotification(ConvertorItemConfig item)
    {
        // Notifications are keyed by the item id, as a string, under the ShopItem tag.
        if (ServiceLocator.Find<GameNotificationCenter>().HasNotification(GameNotificationTags.ShopItem, item.id.ToString()))
        {
            notificationImage.gameObject.SetActive(true);
        }
        else
        {
            notificationImage.gameObject.SetActive(false);
        }
    }

    public ShopItemConvertorItemPresenter SetTicked(bool isTicked)
    {
        // Passing false leaves the tile unchanged, so it never hides a tick mark that is already
        // shown.
        if (isTicked)
        {
            tickMark.SetActive(true);
            requireLevel.gameObject.SetActive(false);
            priceTag.SetActive(false);
        }
        return this;
    }

    public ShopItemConvertorItemPresenter SetScale(float scale)
    {
        image.transform.localScale = Vector3.one * scale;
        return this;
    }

    public void SetComingSoon(bool isComingSoon)
    {
        // Passing false does not restore the item's own sprite.
        if (isComingSoon)
        {
            image.sprite = comingSoonSprite;
        }
    }

    public void OnClick()
    {
        AnalyticsManager.SendShopItemEventAdjust(AnalyticsEventType.ShopItemSelect, null, null, item.displayName_en);
        // Consume runs before SetupNotification, so the re-check reflects the consumed
        // notification.
        ServiceLocator.Find<GameNotificationCenter>().Consume(GameNotificationTags.ShopItem, item.id.ToString());
        SetupNotification(item);
        callbackFunc();
        Tutorial.Check(Tutorial.ConditionType.Tap, item, gameManager.TutorialSequenceNumber);

    }
}
