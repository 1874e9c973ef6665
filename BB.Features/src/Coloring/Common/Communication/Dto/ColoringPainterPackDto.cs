/*
 * Describes one painter pack: its id, name, key and column count, whether it is available, a
 * linked feature, an optional expiry and duration, and painter ids grouped by painter type.
 */
using System.Collections.Generic;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto
{
    internal class ColoringPainterPackDto
    {
        public int id;
        public string name;
        public int columnsCount;
        public string key;
        public bool isAvailable;
        public FeatureDto feature;
        public long? availableUntil;
        public int? duration;
        public Dictionary<ColoringPainterType, int[]> painters;
    }
}
