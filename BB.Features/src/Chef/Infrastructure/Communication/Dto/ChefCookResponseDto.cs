/*
 * Reply to a cook request: granted rewards, rewards to display, and a category completion feature.
 * Enumerate yields only rewards, never displayingRewards, and an empty sequence when rewards is
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefCookResponseDto : ChefResponseDtoBase, IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;
        public RewardDto[] displayingRewards;
        public FeatureDto categoryCompletionFeature;

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
    }
}
