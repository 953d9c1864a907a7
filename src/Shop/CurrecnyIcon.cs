using System;
using UnityEngine;

namespace Shop
{
    /// <summary>
    /// The icon shown for one currency type.
    /// </summary>
    [Serializable]
    public class CurrecnyIcon
    {
        public Sprite icon;
        public Currency.Type type;
    }
}
