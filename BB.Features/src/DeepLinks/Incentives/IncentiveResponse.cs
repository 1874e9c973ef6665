/*
 * Wire shape of the incentive reply, exposing its features, rewards and inbox timers to generic
 * consumers through three enumerator interfaces.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.DeepLinks.Incentives.Api;
using BB.Features.FeaturedSystem.Dto;
using BB.Utils;

namespace BB.Features.DeepLinks.Incentives
{
    public class IncentiveResponse : IDataEnumerator<FeatureDto>, IDataEnumerator<RewardDto>, IDataEnumerator<InboxTimerDto>
    {
        public FeatureDto[] features;
        public IncentiveDto[] incentives;
        public InboxTimerDto[] timers;
        /// <summary>
        /// Gathers rewards from every feature first, then from incentives marked successful that
        /// carry a reward; null or empty arrays add nothing.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            var rewards = new List<RewardDto>();

            if (!features.IsNullOrEmpty())
            {
                foreach (FeatureDto feature in features)
                {
                    if (!feature.rewards.IsNullOrEmpty())
                    {
                        rewards.AddRange(feature.rewards);
                    }
                }
            }

            if (incentives.IsNullOrEmpty())
            {
                return rewards;
            }

            // A failed incentive's reward is skipped even when present, so only granted rewards
            // are enumerated.
            rewards.AddRange(incentives.Where(x => x.success && x.data?.reward != null).Select(x => x.data.reward));
            return rewards;
        }

        /// <summary>
        /// Returns the features array as is, with no null substitution.
        /// </summary>
        public IEnumerable<FeatureDto> Enumerate()
        {
            return features;
        }

        IEnumerable<InboxTimerDto> IDataEnumerator<InboxTimerDto>.Enumerate()
        {
            // A missing timers array is replaced by an empty one.
            return timers ?? System.Array.Empty<InboxTimerDto>();
        }
    }
}
