/*
 * Serializable holder that wraps one parameterless action delegate for a button.
 */
using System;

namespace RalbeRio.ShapeRunner.Utility
{
    [Serializable]
    public class ButtonAction
    {
        public Action action;

        public ButtonAction(Action action)
        {
            this.action = action;
        }
    }
}
