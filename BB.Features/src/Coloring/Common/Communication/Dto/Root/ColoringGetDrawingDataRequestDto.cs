/*
 * Authenticated request for one drawing's data, identified by coloring id, drawing id and a
 * gallery user id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGetDrawingDataRequestDto : AuthenticatedRequestBase
    {
        public int coloringId;
        public int drawingId;
        public string galleryUserId;
    }
}
