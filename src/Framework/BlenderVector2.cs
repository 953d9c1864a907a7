using System;
using UnityEngine;

/// <summary>
/// Eases a Vector2 toward a target: each Update moves current a speed × dt share of the remaining
/// way (all of it once speed × dt reaches 1).
/// </summary>
[Serializable]
public class BlenderVector2
{
    /// <summary>
    /// The target.
    /// </summary>
    public Vector2 value;
    public float speed;

    private Vector2 currentValue;

    public Vector2 current
    {
        get { return currentValue; }
    }

    public BlenderVector2(float x, float y, float speed)
    {
        value = currentValue = new Vector2(x, y);
        this.speed = speed;
    }

    /// <summary>
    /// Puts both the target and current at start, so nothing moves until a new target is set.
    /// </summary>
    public BlenderVector2 Setup(Vector2 start)
    {
        value = currentValue = start;
        return this;
    }

    /// <summary>
    /// Returns true when current moved in this step, false once it rests on the target.
    /// </summary>
    public bool Update(float dt)
    {
        if (currentValue == value)
        {
            return false;
        }

        float t = speed * dt;
        if (t >= 1f || (value - currentValue).sqrMagnitude < 0.0001f)
        {
            currentValue = value;
        }
        else
        {
            currentValue += (value - currentValue) * t;
        }
        return true;
    }
}
