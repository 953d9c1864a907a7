using LorviRa.Game.PowerUp;
using UnityEngine;

/// <summary>
/// Power-up asset, listed as Freeze Time, that builds a new TimeFreezePowerUp from itself.
/// </summary>
[CreateAssetMenu(menuName = "Game/PowerUp/Freeze Time")]
public class TimeFreezeConfig : PowerUpConfig
{
    public override PowerUp CreatePowerUp()
    {
        return new TimeFreezePowerUp(this);
    }
}
