/*
 * Base asset for every power-up type. It holds shared data such as price, art, duration kind and
 * texts in two languages, and each subclass decides which runtime power-up CreatePowerUp builds.
 * Granting and stock checks go through the ConsumableInventory service and wrap this config in a
 * new ConsumablePowerUP on each call.
 */
using LorviRa.Game;
using LorviRa.Game.PowerUp;
using TelreTro;
using UnityEngine;

public abstract class PowerUpConfig : ScriptableObject, GrantableType
{
    /// <summary>
    /// Values are set explicitly; Unity stores enums as integers in assets, so renumbering would
    /// change what saved configs mean.
    /// </summary>
    public enum FunctionType
    {
        LimitedAction = 0,
        LimitedTime = 1,
    }

    public int id;
    public Sprite icon;
    [SpritePreview]
    public Sprite image;
    public FunctionType functionType;
    public float activeTime;
    public Shop.Currency mainPrice;

    public abstract PowerUp CreatePowerUp();

    [PersianPreview]
    public string displayName = string.Empty;
    public string displayName_en = string.Empty;
    [PersianPreview]
    public string description = string.Empty;
    public string description_en = string.Empty;

    /// <summary>
    /// English text when the localization service is set to English, otherwise the non-English
    /// field; Description follows the same rule.
    /// </summary>
    public string DisplayName => LocalizationService.IsEnglish ? displayName_en : displayName;

    public string Description => LocalizationService.IsEnglish ? description_en : description;

    public void Grant(int amount, string sinkAndSourceEventType)
    {
        ServiceLocator.Find<ConsumableInventory>().Add(new ConsumablePowerUP(this), amount, sinkAndSourceEventType);
    }

    public int OwnedAmount()
    {
        return ServiceLocator.Find<ConsumableInventory>().GetStockNumber(new ConsumablePowerUP(this));
    }
}
