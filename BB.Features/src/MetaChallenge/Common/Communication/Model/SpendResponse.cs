/*
 * Reply to the spend call: the updated challenge payload, a maintenance flag, features, rewards,
 * and flags for event and round completion.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.MetaChallenge.Common.Communication.Dto;

namespace BB.Features.MetaChallenge.Common.Communication.Model
{
    public class SpendResponse : IDataEnumerator<FeatureDto>, IDataEnumerator<RewardDto>
    {
        public MetaChallengeDto meta_challenge;
        public bool is_maintenance;
        public FeatureDto[] features;
        public RewardDto[] rewards;
        public bool is_event_completed;
        public bool is_round_completed;

        /// <summary>
        /// Both explicit enumerations substitute an empty sequence for a null array, so one
        /// response can be read as features and as rewards without null checks.
        /// </summary>
        IEnumerable<FeatureDto> IDataEnumerator<FeatureDto>.Enumerate() => features ?? Enumerable.Empty<FeatureDto>();

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
