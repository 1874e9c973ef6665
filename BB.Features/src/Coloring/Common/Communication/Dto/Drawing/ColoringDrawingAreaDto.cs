/*
 * Per-area entry of drawing data: the area id, a painter type in pt, and an integer pi.
 */
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.Communication.Dto.Drawing
{
    internal class ColoringDrawingAreaDto
    {
        public int id;

        public ColoringPainterType pt;

        public int pi;
    }
}
