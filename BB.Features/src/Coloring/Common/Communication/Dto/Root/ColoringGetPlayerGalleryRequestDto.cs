/*
 * Authenticated request for a user's gallery within one coloring.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGetPlayerGalleryRequestDto : AuthenticatedRequestBase
    {
        public int coloringId;
        public string userId;
    }
}
