using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    /// <summary>
    /// Sync request; its fields match the submit and close requests, declared in a different order.
    /// </summary>
    internal class ColoringSyncDrawingRequestDto : AuthenticatedRequestBase
    {
        public int drawingId;
        public int coloringId;
        public ColoringDrawingRequestDto drawingData;
    }
}
