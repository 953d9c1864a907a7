using UnityEngine;

namespace TelreTro
{
    /// <summary>
    /// Inspector hint: draw a button of the given width that calls methodName on the object.
    /// </summary>
    public class InspectorButtonAttribute : PropertyAttribute
    {
        public readonly int width;
        public readonly string label;
        public readonly string methodName;
        public readonly bool showField;

        public InspectorButtonAttribute(int width, string label, string methodName, bool showField = true)
        {
            this.width = width;
            this.label = label;
            this.methodName = methodName;
            this.showField = showField;
        }
    }
}
