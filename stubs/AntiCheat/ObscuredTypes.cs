// Stand-in for Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): no obscuring is
// done. Each Obscured type holds its plain value and converts implicitly to and from it;
// ObscuredPrefs writes plain strings to UnityEngine.PlayerPrefs under the same key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>A int held as it is.</summary>
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// The real ObscuredInt keeps the value encrypted with a random key, plus a decoy copy that
        /// its cheating detector compares. Here neither exists, so an edited value goes unnoticed.
        /// </summary>
        private readonly int _value;

        private ObscuredInt(int value)
        {
            _value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value._value;
        }

        public static bool operator ==(ObscuredInt a, ObscuredInt b)
        {
            return a._value.Equals(b._value);
        }

        public static bool operator !=(ObscuredInt a, ObscuredInt b)
        {
            return !a._value.Equals(b._value);
        }

        public bool Equals(ObscuredInt other)
        {
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && Equals((ObscuredInt)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    /// <summary>A bool held as it is.</summary>
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private readonly bool _value;

        private ObscuredBool(bool value)
        {
            _value = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value._value;
        }

        public static bool operator ==(ObscuredBool a, ObscuredBool b)
        {
            return a._value.Equals(b._value);
        }

        public static bool operator !=(ObscuredBool a, ObscuredBool b)
        {
            return !a._value.Equals(b._value);
        }

        public bool Equals(ObscuredBool other)
        {
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredBool && Equals((ObscuredBool)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    /// <summary>A float held as it is.</summary>
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private readonly float _value;

        private ObscuredFloat(float value)
        {
            _value = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value._value;
        }

        public static bool operator ==(ObscuredFloat a, ObscuredFloat b)
        {
            return a._value.Equals(b._value);
        }

        public static bool operator !=(ObscuredFloat a, ObscuredFloat b)
        {
            return !a._value.Equals(b._value);
        }

        public bool Equals(ObscuredFloat other)
        {
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat && Equals((ObscuredFloat)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    /// <summary>A decimal held as it is.</summary>
    [Serializable]
    public struct ObscuredDecimal : IEquatable<ObscuredDecimal>
    {
        private readonly decimal _value;

        private ObscuredDecimal(decimal value)
        {
            _value = value;
        }

        public static implicit operator ObscuredDecimal(decimal value)
        {
            return new ObscuredDecimal(value);
        }

        public static implicit operator decimal(ObscuredDecimal value)
        {
            return value._value;
        }

        public static bool operator ==(ObscuredDecimal a, ObscuredDecimal b)
        {
            return a._value.Equals(b._value);
        }

        public static bool operator !=(ObscuredDecimal a, ObscuredDecimal b)
        {
            return !a._value.Equals(b._value);
        }

        public bool Equals(ObscuredDecimal other)
        {
            return _value.Equals(other._value);
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredDecimal && Equals((ObscuredDecimal)obj);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    /// <summary>A string held as it is; a null string converts to a null ObscuredString and back.</summary>
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        private readonly string _value;

        private ObscuredString(string value)
        {
            _value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : value._value;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return string.Equals((string)a, (string)b);
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return !string.Equals((string)a, (string)b);
        }

        public bool Equals(ObscuredString other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ObscuredString);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
