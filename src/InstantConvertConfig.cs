/*
 * Asset type, created from the Game/PowerUp menu, whose CreatePowerUp returns a new
 * InstantConvertPowerUp bound to this config.
 */
using System;
using UnityEngine;
using LorviRa.Foundation.Base.Configuration;
using TelreTro;

using LorviRa.Game.PowerUp;

[CreateAssetMenu(menuName = "Game/PowerUp/Instant Convert")]
public class InstantConvertConfig : PowerUpConfig
{
    public override PowerUp CreatePowerUp()
    {
        return new InstantConvertPowerUp(this);
    }
}
