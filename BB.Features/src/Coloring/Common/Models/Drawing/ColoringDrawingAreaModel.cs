/*
 * One area of a drawing with the color or pattern painter applied to it. IsAutoPainted defaults to
 * false when the argument is left out.
 */
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.Models.Drawing
{
    internal class ColoringDrawingAreaModel
    {
        public readonly int AreaId;
        public readonly ColoringPainterModelBase Painter;
        public readonly bool IsAutoPainted;

        public ColoringDrawingAreaModel(int areaId, ColoringPainterModelBase painter, bool isAutoPainted = false)
        {
            AreaId = areaId;
            Painter = painter;
            IsAutoPainted = isAutoPainted;
        }
    }
}
