/*
 * Close request body: the authenticated base fields plus the game id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastCloseRequestDto : AuthenticatedRequestBase
    {
        public int blast_id;
    }
}
