/*
 * Marks a field with a Unity property attribute that carries one property name string.
 */
using UnityEngine;

public class AutoFillAssetArrayAttribute : PropertyAttribute
{
    public readonly string propertyName;

    public AutoFillAssetArrayAttribute(string propertyName)
    {
        this.propertyName = propertyName;
    }
}
