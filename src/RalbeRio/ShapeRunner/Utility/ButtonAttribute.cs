using UnityEngine;

namespace RalbeRio.ShapeRunner.Utility
{
    /// <summary>
    /// Inspector hint: draw a button with this label that calls methodName on the object.
    /// </summary>
    public class ButtonAttribute : PropertyAttribute
    {
        public readonly string label;
        public readonly string methodName;

        public ButtonAttribute(string label, string methodName)
        {
            this.label = label;
            this.methodName = methodName;
        }
    }
}
