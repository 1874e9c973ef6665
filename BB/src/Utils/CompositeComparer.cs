/*
 * Orders items by a first comparer and breaks ties with a second, which is consulted only for
 * items the first ranks equal; nesting instances chains further keys.
 */
using System.Collections.Generic;

namespace BB.Utils
{
    public class CompositeComparer<T> : IComparer<T>
    {
        private readonly IComparer<T> _firstComparer, _secondComparer;

        public CompositeComparer(IComparer<T> firstComparer, IComparer<T> secondComparer)
        {
            _firstComparer = firstComparer;
            _secondComparer = secondComparer;
        }

        public int Compare(T x, T y)
        {
            int itemsComparisonResult = _firstComparer.Compare(x, y);

            // if items are the same, use the second comparer
            return itemsComparisonResult == 0 ? _secondComparer.Compare(x, y) : itemsComparisonResult;
        }
    }
}
