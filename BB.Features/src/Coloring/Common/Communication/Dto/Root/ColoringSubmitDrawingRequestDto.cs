/*
 * Authenticated request that submits a drawing, identified by coloring and drawing ids, with its
 * current drawing data.
 */
using BB.Features.Coloring.Common.Communication.Dto.Drawing;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringSubmitDrawingRequestDto : AuthenticatedRequestBase
    {
        public int coloringId;
        public int drawingId;
        public ColoringDrawingRequestDto drawingData;
    }
}
