/*
 * Holds one float and calls a single listener after each real change; setting the same value again
 * stays silent.
 */
using System;

namespace TelreTro
{
    /// <summary>
    /// A float that reports its changes: the listener gets (old, new) whenever Current changes.
    /// </summary>
    public class Value
    {
        private float current;
        private Action<float, float> onValueChanged;

        public virtual float Current
        {
            get { return current; }
            set
            {
                float old = current;
                current = value;
                // The field is stored before the listener runs, so reading Current inside the
                // listener gives the new value.
                if (old != value && onValueChanged != null)
                {
                    onValueChanged(old, value);
                }
            }
        }

        /// <summary>
        /// Replaces any earlier listener; null stops notifications.
        /// </summary>
        public void SetOnValueChanged(Action<float, float> onValueChanged)
        {
            this.onValueChanged = onValueChanged;
        }

        /// <summary>
        /// Truncates toward zero: 2.7 gives 2, and -2.7 gives -2.
        /// </summary>
        public static explicit operator int(Value value)
        {
            return (int)value.Current;
        }

        public override string ToString()
        {
            return current.ToString();
        }
    }
}
