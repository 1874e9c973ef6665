/*
 * Base response shape: a game status plus feature DTOs that the converter reads when the status is
 * not a success.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.SaveUpGame.Common.Dto
{
    public class SaveUpResponseDto
    {
        public SaveUpGameStatus status;
        public FeatureDto[] features;
    }
}
