using LorviRa.Game.PowerUp;
using UnityEngine;

/// <summary>
/// Asset type that uses PowerUpConfig's default behaviour unchanged.
/// </summary>
[CreateAssetMenu(menuName ="Game/PowerUp/Helping Hand")]
public class HelpingHandConfig : PowerUpConfig
{
}
