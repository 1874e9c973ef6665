/*
 * Reply to the get-data call: the challenge payload, a maintenance flag and features.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.MetaChallenge.Common.Communication.Dto;

namespace BB.Features.MetaChallenge.Common.Communication.Model
{
    public class GetMetaChallengeResponse :IDataEnumerator<FeatureDto>
    {
        public MetaChallengeDto meta_challenge;
        public bool is_maintenance;
        public FeatureDto[] features;

        /// <summary>
        /// Yields an empty sequence when features is null, so enumerators never receive null.
        /// </summary>
        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate() => features ?? Enumerable.Empty<FeatureDto>();
    }
}
