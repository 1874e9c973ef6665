/*
 * One studio page: its order number, its drawings and the number of the last active drawing.
 */
using BB.Features.Coloring.Common.Communication.Dto.Drawing;

namespace BB.Features.Coloring.Common.Communication.Dto
{
    internal class ColoringPageDto
    {
        public int orderNumber;
        public int lastActiveDrawingNumber;
        public ColoringDrawingDto[] drawings;
    }
}
