/*
 * Returns the map's section data as a read-only list.
 */
using System.Collections.Generic;

namespace BB.App.Map.Sections
{
    public interface IMapSectionEnumerator
    {
        IReadOnlyList<MapSectionData> GetSections();
    }
}
