/*
 * Pick request body: the authenticated base fields plus the game id and the chosen cell index.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastPickCellRequestDto : AuthenticatedRequestBase
    {
        public int blast_id;
        public int cell_index;
    }
}
