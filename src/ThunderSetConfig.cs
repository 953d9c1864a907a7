/*
 * Power-up asset whose CreatePowerUp returns a new FastConvertPowerUp from this config; it carries
 * a converter time modifier that defaults to 1.
 */
using System;
using UnityEngine;
using LorviRa.Foundation.Base.Configuration;
using TelreTro;

using LorviRa.Game.PowerUp;

[CreateAssetMenu(menuName = "Game/PowerUp/Thunder Set")]
public class ThunderSetConfig : PowerUpConfig
{
    [Space(10)]
    public float converterTimeModifier = 1;

    public override PowerUp CreatePowerUp()
    {
        return new FastConvertPowerUp(this);
    }
}
