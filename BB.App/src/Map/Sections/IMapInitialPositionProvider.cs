/*
 * Keeps the last position and the last visible range, and derives a position and an index from
 * city, user level and section data.
 */
using System.Collections.Generic;
using Monosyne;

namespace BB.App.Map.Sections
{
    public interface IMapInitialPositionProvider
    {
        float LastPosition { get; set; }

        IntRange LastVisibleRange { get; set; }

        /// <summary>
        /// Unlike GetMapIndex, this call also takes the section size, since it returns a float
        /// position where the other returns an index.
        /// </summary>
        float GetMapPosition(int cityId, long userLevel, IReadOnlyList<MapSectionData> sectionsData, Size sectionSize);

        int GetMapIndex(int cityId, long userLevel, IReadOnlyList<MapSectionData> sectionsData);
    }
}
