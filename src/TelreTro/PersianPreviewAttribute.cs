using UnityEngine;

namespace TelreTro
{
    /// <summary>
    /// Inspector hint: show this Persian string shaped as it appears in the game.
    /// </summary>
    public class PersianPreviewAttribute : PropertyAttribute
    {
    }
}
