/*
 * Authenticated request for the studio data of one coloring.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGetStudioDataRequestDto : AuthenticatedRequestBase
    {
        public int coloringId;
    }
}
