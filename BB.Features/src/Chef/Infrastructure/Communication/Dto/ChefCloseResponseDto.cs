/*
 * Chef close reply carrying the base status plus a list of feature records.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefCloseResponseDto : ChefStatusResponseDtoBase
    {
        public FeatureDto[] features;
    }
}
