/*
 * Status response base that also carries an array of features.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Common
{
    public class ChefFeaturedStatusResponseDtoBase : ChefStatusResponseDtoBase
    {
        public FeatureDto[] features;
    }
}
