/*
 * Asset-menu config whose factory method builds a HelpingHandPowerUp bound to this config.
 */
using LorviRa.Game.PowerUp;
using UnityEngine;

[CreateAssetMenu(menuName ="Game/PowerUp/Helping Hand")]
public class HelpingHandConfig : PowerUpConfig
{
    public override PowerUp CreatePowerUp()
    {
        return new HelpingHandPowerUp(this);
    }
}
