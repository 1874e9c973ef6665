/*
 * Orders section data by ascending Index for Array.Sort; the same reference compares equal and a
 * null entry sorts before any non-null one.
 */
using System.Collections.Generic;

namespace BB.App.Map.Sections
{
    internal sealed class MapSectionsComparer : IComparer<MapSectionData>
    {
        public int Compare(MapSectionData x, MapSectionData y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (ReferenceEquals(y, null))
            {
                return 1;
            }
            if (ReferenceEquals(x, null))
            {
                return -1;
            }
            return x.Index.CompareTo(y.Index);
        }
    }
}
