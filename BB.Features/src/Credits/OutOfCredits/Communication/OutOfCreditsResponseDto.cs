/*
 * Server reply holding a flag that asks for the piggy screen and a list of offers; Enumerate
 * yields nothing when offers is null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Credits.OutOfCredits.Communication
{
    internal class OutOfCreditsResponseDto : IDataEnumerator<FeatureDto>
    {
        public bool showPiggy;
        public FeatureDto[] offers;

        public IEnumerable<FeatureDto> Enumerate() => offers ?? Enumerable.Empty<FeatureDto>();
    }
}
