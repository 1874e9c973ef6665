/*
 * Studio state: its pages, the last active page number, a bonus drawing and whether the tutorial
 * is active.
 */
using BB.Features.Coloring.Common.Communication.Dto.Drawing;

namespace BB.Features.Coloring.Common.Communication.Dto
{
    internal class ColoringStudioDto
    {
        public int lastActivePageNumber;
        public ColoringPageDto[] pages;
        public ColoringDrawingDto bonusDrawing;
        public bool isTutorialActive;
    }
}
