using System;
using UnityEngine;
using LorviRa.Foundation.Base.Configuration;
using TelreTro;

using LorviRa.Game.PowerUp;

[CreateAssetMenu(menuName = "Game/PowerUp/Instant Convert")]
public class InstantConvertConfig : PowerUpConfig
{
    /// <summary>
    /// Gives no power-up object, so callers must handle a null result for this asset.
    /// </summary>
    public override PowerUp CreatePowerUp()
    {
        return null;
    }
}
