/*
 * Orders strings with an ordinal comparison that ignores case, so "a" and "A" compare equal; null
 * sorts before any string.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.Utils
{
    public class DefaultAlphabeticalComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
        }
    }
}
