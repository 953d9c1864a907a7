/*
 * Unity property attribute that names the asset type a path should point to, TextAsset by default,
 * and whether the path is treated as a resource.
 */
using System;
using UnityEngine;

namespace LorviRa.Foundation.Unity.Attribute
{
    public class AssetPathAttribute : PropertyAttribute
    {
        public Type type;
        public bool treatAsResource;

        public AssetPathAttribute()
        {
            type = typeof(TextAsset);
        }

        public AssetPathAttribute(Type type): this(type, false)
        {
        }

        public AssetPathAttribute(Type type, bool treatAsResource)
        {
            this.type = type;
            this.treatAsResource = treatAsResource;
        }
    }
}
