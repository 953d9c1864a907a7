using System;

namespace TelreTro
{
    /// <summary>
    /// A Value that never goes above Max (no limit until Max is set); used as the energy counter.
    /// </summary>
    public class ValueMax : Value
    {
        private int max = int.MaxValue;

        public int Max
        {
            get { return max; }
            set { max = value; }
        }

        public bool IsMax
        {
            get { return Current >= max; }
        }

        public bool IsZero
        {
            get { return Current <= 0; }
        }

        public override float Current
        {
            get { return base.Current; }
            set { base.Current = Math.Min(value, max); }
        }
    }
}
