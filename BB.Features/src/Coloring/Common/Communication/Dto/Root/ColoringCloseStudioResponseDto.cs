/*
 * Reply to closing the studio, carrying the features attached to that event.
 */
using BB.Features.FeaturedSystem.Dto;
using BB.Features.SaveUpGame.Common.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto.Root
{
    internal class ColoringCloseStudioResponseDto : SaveUpResponseDto
    {
        public FeatureDto[] featuresStudioClose;
    }
}
