using System;
using UnityEngine;

namespace LorviRa.Presentation.Shop.Resource
{
    /// <summary>
    /// Local position and size for an icon.
    /// </summary>
    [Serializable]
    public struct IconPlacement
    {
        public Vector3 position;
        public Vector2 size;
    }
}
