/*
 * Lazily combines three sequences element by element through func and stops when any of them runs
 * out; for example, lengths 3, 2 and 5 give 2 results.
 */
using System;
using System.Collections.Generic;

namespace BB.Bingo.Common.Extentions
{
    internal static class EnumerableExtensions
    {
        public static IEnumerable<TResult> Zip<T1, T2, T3, TResult>(
            this IEnumerable<T1> source,
            IEnumerable<T2> second,
            IEnumerable<T3> third,
            Func<T1, T2, T3, TResult> func)
        {
            using (var e1 = source.GetEnumerator())
            using (var e2 = second.GetEnumerator())
            using (var e3 = third.GetEnumerator())
            {
                // Because && short-circuits, later enumerators are not advanced once an earlier
                // one has ended.
                while (e1.MoveNext() && e2.MoveNext() && e3.MoveNext())
                {
                    yield return func(e1.Current, e2.Current, e3.Current);
                }
            }
        }
    }
}
