/*
 * In-place random reordering and element swapping for any IList.
 */
using System;
using System.Collections.Generic;

namespace BB.Utils
{
    public static class ListExtensions
    {
        public static void Shuffle<T>(this IList<T> list, Random random = null)
        {
            random = random ?? new Random();
            // Fisher-Yates shuffle modern algorithm
            for (int n = list.Count - 1; n > 0; n--)
            {
                // k ranges over 0..n inclusive, so an element may stay put; lists with fewer than
                // two items are left unchanged.
                int k = random.Next(n + 1);
                list.Swap(n, k);
            }
        }

        public static void Swap<T>(this IList<T> list, int index1, int index2)
        {
            var temp = list[index1];
            list[index1] = list[index2];
            list[index2] = temp;
        }
    }
}
