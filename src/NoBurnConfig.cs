/*
 * Power-up asset whose CreatePowerUp returns a new NoBurnPowerUp bound to this config.
 */
using LorviRa.Game.PowerUp;
using UnityEngine;

[CreateAssetMenu(menuName = "Game/PowerUp/No Burn")]
public class NoBurnConfig : PowerUpConfig
{
    public override PowerUp CreatePowerUp()
    {
        return new NoBurnPowerUp(this);
    }
}
