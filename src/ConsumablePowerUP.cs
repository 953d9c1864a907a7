/*
 * Wraps a PowerUpConfig as an inventory key. Equality compares the wrapped config with ==, and the
 * hash and GetId both use the config id.
 */
using UnityEngine;

public class ConsumablePowerUP : ConsumableType
{
    private PowerUpConfig powerUp;

    /// <summary>
    /// The config is dereferenced by GetHashCode, so a null config fails on first use as a key.
    /// </summary>
    public ConsumablePowerUP(PowerUpConfig powerUp)
    {
        this.powerUp = powerUp;
    }

    public override bool Equals(object obj)
    {
        return obj != null && obj is ConsumablePowerUP &&
               (obj as ConsumablePowerUP).powerUp == powerUp;
    }

    public override int GetHashCode()
    {
        return powerUp.id;
    }

    public int GetId()
    {
        return powerUp.id;
    }

    public override string ToString()
    {
        return string.Format("{0}:{1}", GetType(), powerUp.displayName_en);
    }
}
