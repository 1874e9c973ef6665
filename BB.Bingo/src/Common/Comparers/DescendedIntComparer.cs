/*
 * Sorts ints largest first by negating the result of the normal ascending comparison.
 */
using System.Collections.Generic;

namespace BB.Bingo.Common.Comparers
{
    internal sealed class DescendedIntComparer : IComparer<int>
    {
        public int Compare(int x, int y) => -x.CompareTo(y);
    }
}
