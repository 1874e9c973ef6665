/*
 * A length in millimetres stored as a float. Implicit conversions from float and int let plain
 * numbers be used, and Points converts to the 1/72-inch unit Skia expects. Arithmetic returns new
 * values. Equality allows a 0.001 mm tolerance, while ordering comparisons use the exact value.
 */
using lornerex.App.ReporterEngine;
using System;

namespace lornerex.App.ReporterEngine
{
    public readonly struct MM
    {
        private readonly float _value;
        public MM(float value)
        {
            _value = value;
        }

        /// <summary>
        /// Example: 25.4 mm is 72 points, and 210 mm is about 595.28 points.
        /// </summary>
        public float Points => _value * 72f / 25.4f;
        public static implicit operator MM(float value) => new MM(value);
        public static implicit operator MM(int value) => new MM(value);
        public static MM FromPoints(float points) => new MM(points * 25.4f / 72f);
        public static MM FromInches(float inches) => new MM(inches * 25.4f);
        public static MM operator +(MM a, MM b) => new MM(a._value + b._value);
        public static MM operator -(MM a, MM b) => new MM(a._value - b._value);
        public static MM operator *(MM a, MM b) => new MM(a._value * b._value);
        public static MM operator /(MM a, MM b) => new MM(a._value / b._value);
        public static MM operator *(MM a, float scalar) => new MM(a._value * scalar);
        public static MM operator /(MM a, float scalar) => new MM(a._value / scalar);
        public static MM operator *(float scalar, MM a) => new MM(a._value * scalar);
        /// <summary>
        /// Divides the scalar by the length, for example 1 / MM(4) gives MM(0.25).
        /// </summary>
        public static MM operator /(float scalar, MM a) => new MM(scalar / a._value);
        public static MM operator -(MM a) => new MM(-a._value);
        public static MM operator +(MM a) => a;
        /// <summary>
        /// Example: 1.0 and 1.0005 compare as equal here, yet 1.0 &lt; 1.0005 is also true.
        /// </summary>
        public static bool operator ==(MM a, MM b) => Math.Abs(a._value - b._value) < 0.001f;
        public static bool operator !=(MM a, MM b) => !(a == b);
        public static bool operator <(MM a, MM b) => a._value < b._value;
        public static bool operator >(MM a, MM b) => a._value > b._value;
        public static bool operator <=(MM a, MM b) => a._value <= b._value;
        public static bool operator >=(MM a, MM b) => a._value >= b._value;
        public int CompareTo(MM other) => _value.CompareTo(other._value);
        public override bool Equals(object? obj) => obj is MM other && this == other;
        public override int GetHashCode() => _value.GetHashCode();
        public static MM MaxValue => new(float.MaxValue);
        public static MM Zero => new(0f);

        public override string ToString() => _value.ToString();
    }
}
