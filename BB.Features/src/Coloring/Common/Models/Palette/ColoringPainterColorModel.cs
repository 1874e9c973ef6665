/*
 * Color painter. The base constructor fixes its Type to Color, and GetPainter relies on that type
 * to choose the Colors table.
 */
using Monosyne;

namespace BB.Features.Coloring.Common.Models.Palette
{
    internal class ColoringPainterColorModel : ColoringPainterModelBase
    {
        public readonly Color Color;

        public ColoringPainterColorModel(int id, Color color) : base(id, ColoringPainterType.Color)
        {
            Color = color;
        }
    }
}
