using UnityEngine;

namespace TelreTro
{
    /// <summary>
    /// Inspector hint: draw a thumbnail of this Sprite field, size pixels wide.
    /// </summary>
    public class SpritePreviewAttribute : PropertyAttribute
    {
        public readonly int size;

        public SpritePreviewAttribute(int size = 64)
        {
            this.size = size;
        }
    }
}
