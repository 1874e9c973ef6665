/*
 * Impression response listing features; Enumerate yields an empty sequence instead of null when
 * the server sends no features array.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Piggy.Common.Communication.Dto
{
    public class PiggyImpressionResponseDto : IDataEnumerator<FeatureDto>
    {
        public FeatureDto[] features;

        public IEnumerable<FeatureDto> Enumerate() => features ?? System.Linq.Enumerable.Empty<FeatureDto>();
    }
}
