/*
 * Extension helpers that map a flat or jagged array, element by element, through a conversion
 * function into a new array of the same shape.
 */
using System;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    internal static class ArrayUtils
    {
        /// <summary>
        /// The result has exactly source.Length slots, filled in index order; a null source throws
        /// when its Length is read.
        /// </summary>
        public static TDestType[] ConvertArray<TSourceType, TDestType>(this TSourceType[] source, Func<TSourceType, TDestType> convertionFunction)
        {
            var size = source.Length;
            var res = new TDestType[size];
            for (int i = 0; i < size; i++)
            {
                res[i] = convertionFunction(source[i]);
            }
            return res;
        }

        /// <summary>
        /// Each row keeps its own length, so a source with rows of 3 and 5 elements yields rows of
        /// 3 and 5; a null row throws.
        /// </summary>
        public static TDestType[][] ConvertArray<TSourceType, TDestType>(this TSourceType[][] source, Func<TSourceType, TDestType> convertionFunction)
        {
            var size1 = source.Length;
            var res = new TDestType[size1][];
            for (int i = 0; i < size1; i++)
            {
                var size2 = source[i].Length;
                res[i] = new TDestType[size2];
                for (var j = 0; j < size2; j++)
                {
                    res[i][j] = convertionFunction(source[i][j]);
                }
            }
            return res;
        }
    }
}
