using UnityEngine;

namespace TelreTro
{
    /// <summary>
    /// Inspector hint: choose this string field's value from the project's tags.
    /// </summary>
    public class TagSelectorAttribute : PropertyAttribute
    {
    }
}
