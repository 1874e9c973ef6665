/*
 * Orders floats but treats values closer than epsilon as equal; with Default's 1E-5, 1.000001 and
 * 1.000005 compare as 0.
 */
using System;
using System.Collections.Generic;

namespace BB.Utils
{
    public sealed class FloatComparer : IComparer<float>
    {
        public static readonly FloatComparer Default = new FloatComparer(1E-5F);

        private readonly float _epsilon;

        public FloatComparer(float epsilon)
        {
            if(epsilon < 0)
                throw new ArgumentOutOfRangeException(nameof(epsilon));

            _epsilon = epsilon;
        }

        public int Compare(float x, float y)
        {
            if (Math.Abs(x - y) < _epsilon)
                return 0;

            return x.CompareTo(y);
        }
    }
}
