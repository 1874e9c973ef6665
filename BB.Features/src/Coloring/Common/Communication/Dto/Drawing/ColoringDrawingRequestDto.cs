/*
 * Drawing payload sent by the sync, submit and close requests: painted areas plus the ids of
 * auto-painted areas.
 */
namespace BB.Features.Coloring.Common.Communication.Dto.Drawing
{
    internal class ColoringDrawingRequestDto
    {
        public ColoringDrawingAreaDto[] areas;

        public int[] autoPaintedAreaIds;
    }
}
