/*
 * Long counterpart of SecretInt, with the same encoding, complement field and take-the-smaller
 * repair on read, but without accessors for the raw halves.
 */
using System;
using UnityEngine;

namespace LorviRa.AntiCheat
{
    [Serializable]
    public struct SecretLong
    {
        [SerializeField] private long _value;

        [SerializeField] private long _inverseValue;

        [SerializeField] private const long _maxValue = 85426573195486632;

        public SecretLong(long value)
        {
            _value = 0;
            _inverseValue = 0;
            SetValue(value);
        }

        public long GetValue()
        {
            var value = DecryptValue(_value);
            var inverseValue = DecryptValue(_maxValue - _inverseValue);
            if (value == inverseValue)
            {
                return value;
            }

            // Example: SetValue(7) stores 23 in _value. If the halves later decode to 7 and 40,
            // GetValue returns 7 and rewrites both fields from it.
            var valueToSet = Math.Min(value, inverseValue);
            SetValue(valueToSet);

            return valueToSet;
        }

        public void SetValue(long value)
        {
            _value = EncryptValue(value);
            _inverseValue = _maxValue - _value;
        }

        public long DecryptValue(long value)
        {
            return (value - 9) / 2;
        }

        public long EncryptValue(long value)
        {
            // Values round-trip only while value*2+9 fits in a long, and decoding truncates toward
            // zero.
            return value * 2 + 9;
        }

        public static implicit operator long(SecretLong data)
        {
            return data.GetValue();
        }

        public static implicit operator SecretLong(long value)
        {
            return new SecretLong(value);
        }

        /// <summary>
        /// x++ on a variable stores the returned copy back, so the increment persists.
        /// </summary>
        public static SecretLong operator ++(SecretLong data)
        {
            data.SetValue(data.GetValue() + 1);
            return data;
        }

        public static SecretLong operator --(SecretLong data)
        {
            data.SetValue(data.GetValue() - 1);
            return data;
        }

        public override string ToString()
        {
            return (GetValue()).ToString();
        }
    }
}
