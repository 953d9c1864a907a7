/*
 * An inspector attribute that carries the type a field is restricted to.
 */
using System;
using UnityEngine;

public class TypeRestrictorAttribute : PropertyAttribute
{
    public Type type;

    public TypeRestrictorAttribute(Type type)
    {
        this.type = type;
    }
}
