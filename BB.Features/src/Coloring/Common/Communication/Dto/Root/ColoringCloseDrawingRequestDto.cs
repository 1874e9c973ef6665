/*
 * Authenticated request that closes a drawing. It names the coloring and the drawing and carries
 * the current drawing data.
 */
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringCloseDrawingRequestDto : AuthenticatedRequestBase
    {
        public int coloringId;
        public int drawingId;
        public ColoringDrawingRequestDto drawingData;
    }
}
