/*
 * Stores an int as two redundant fields: the encoded value and its complement against a constant.
 * An edit to only one field is therefore noticed and repaired on read. Reads decode both halves,
 * and if they disagree, the smaller is written back and returned.
 */
using System;
using UnityEngine;

namespace LorviRa.AntiCheat
{
    [Serializable]
    public struct SecretInt
    {
        [SerializeField] private int _value;

        [SerializeField] private int _inverseValue;

        [SerializeField] private const int _maxValue = 42658924;

        public SecretInt(int value)
        {
            _value = 0;
            _inverseValue = 0;
            SetValue(value);
        }

        public int GetValue()
        {
            var value = DecryptValue(_value);
            // Undoing the subtraction yields the encoded value again, so untouched halves decode
            // to the same number. Example: SetValue(5) stores 19 and both halves decode to 5. If
            // _value alone becomes 209, which decodes to 100, GetValue returns 5 and restores both
            // fields.
            var inverseValue = DecryptValue(_maxValue - _inverseValue);
            if (value == inverseValue)
            {
                return value;
            }

            var valueToSet = Math.Min(value, inverseValue);
            SetValue(valueToSet);

            return valueToSet;
        }

        public void SetValue(int value)
        {
            _value = EncryptValue(value);
            _inverseValue = _maxValue - _value;
        }

        public int DecryptValue(int value)
        {
            // EncryptValue always yields odd numbers, and integer division truncates. Values
            // round-trip only while value*2+9 fits in an int.
            return (value - 9) / 2;
        }

        public int EncryptValue(int value)
        {
            return value * 2 + 9;
        }

        public static implicit operator int(SecretInt data)
        {
            return data.GetValue();
        }

        public static implicit operator SecretInt(int value)
        {
            return new SecretInt(value);
        }

        public static SecretInt operator ++(SecretInt data)
        {
            data.SetValue(data.GetValue() + 1);
            return data;
        }

        public static SecretInt operator --(SecretInt data)
        {
            data.SetValue(data.GetValue() - 1);
            return data;
        }

        public override string ToString()
        {
            return (GetValue()).ToString();
        }

        public int GetStraightValue()
        {
            return DecryptValue(_value);
        }

        public int GetInverseValue()
        {
            return DecryptValue(_maxValue - _inverseValue);
        }
    }
}
