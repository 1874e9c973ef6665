/*
 * Response body of the piggy getData call, carrying the piggy state and its featured-system
 * feature.
 */
using BB.Features.Communication.Converters;
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Features.Piggy.Common.Communication.Dto
{
    internal class GetPiggyDataResponseDto
    {
        [JsonConverter(typeof(DefaultInstanceInsteadOfEmptyArrayConverter))]
        public PiggyDto piggyInfo;
        public FeatureDto feature;
    }
}
