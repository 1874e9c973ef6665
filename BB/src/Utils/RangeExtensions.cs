/*
 * Membership tests against a params list with default equality: a null source throws, and a null
 * list means no match, so NotIn then returns true.
 */
using System;
using System.Linq;

namespace BB.Utils
{
    public static class RangeExtensions
    {
        public static bool NotIn<T>(this T source, params T[] dataSet)
        {
            return !In(source, dataSet);
        }

        public static bool In<T>(this T source, params T[] dataSet)
        {
            if ((object) source == null)
                throw new ArgumentNullException(nameof(source));
            return dataSet != null && dataSet.Contains(source);
        }
    }
}
