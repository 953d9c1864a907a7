/*
 * Asset-menu config whose factory method builds an InstantDeliveryPowerUp bound to this config.
 */
using LorviRa.Game.PowerUp;
using UnityEngine;

[CreateAssetMenu(menuName ="Game/PowerUp/Flash Cook")]
public class FlashCookConfig : PowerUpConfig
{
    public override PowerUp CreatePowerUp()
    {
        return new InstantDeliveryPowerUp(this);
    }
}
