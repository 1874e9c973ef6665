/*
 * Close response: the save-up base fields plus the features returned on close.
 */
using BB.Features.FeaturedSystem.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Blast.Common.Communication.Dto
{
    internal class BlastCloseResponseDto : SaveUpResponseDto
    {
        public FeatureDto[] featuresClose;
    }
}
