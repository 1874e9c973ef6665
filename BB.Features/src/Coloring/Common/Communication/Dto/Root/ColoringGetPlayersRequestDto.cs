/*
 * Authenticated request for the players tied to one coloring.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringGetPlayersRequestDto : AuthenticatedRequestBase
    {
        public int coloringId;
    }
}
