/*
 * Request body that reports whether a game's tutorial was shown or skipped.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastTutorialImpressionRequestDto : AuthenticatedRequestBase
    {
        public int blast_id;
        public bool skipped;
    }
}
