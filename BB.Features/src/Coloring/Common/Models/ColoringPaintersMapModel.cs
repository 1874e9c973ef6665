/*
 * Lookup tables from painter id to painter, with one dictionary for colors and one for patterns.
 * GetPainter picks the table by painter type, so an id only needs to be unique within its own
 * type.
 */
using System;
using System.Collections.Generic;
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringPaintersMapModel
    {
        public readonly IReadOnlyDictionary<int, ColoringPainterColorModel> Colors;
        public readonly IReadOnlyDictionary<int, ColoringPainterPatternModel> Patterns;

        public ColoringPaintersMapModel(IReadOnlyDictionary<int, ColoringPainterColorModel> colors, IReadOnlyDictionary<int, ColoringPainterPatternModel> patterns)
        {
            Colors = colors;
            Patterns = patterns;
        }

        /// <summary>
        /// A missing id throws KeyNotFoundException from the dictionary indexer, and any other type
        /// throws ArgumentOutOfRangeException. For example, (Pattern, 5) reads Patterns[5] even
        /// when Colors also has key 5.
        /// </summary>
        public ColoringPainterModelBase GetPainter(ColoringPainterType painterType, int painterId)
        {
            switch (painterType)
            {
                case ColoringPainterType.Color:
                    return Colors[painterId];
                case ColoringPainterType.Pattern:
                    return Patterns[painterId];
                default:
                    throw new ArgumentOutOfRangeException(nameof(painterType), painterType, null);
            }
        }
    }
}
