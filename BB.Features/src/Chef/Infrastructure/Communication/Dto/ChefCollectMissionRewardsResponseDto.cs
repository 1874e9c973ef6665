/*
 * Reply to collecting mission rewards: the rewards, the updated mission state and tips, plus a
 * settable Timestamp. Enumerate yields the rewards, or a new empty list when they are null, so
 * callers always get a non-null sequence.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefCollectMissionRewardsResponseDto : ChefFeaturedStatusResponseDtoBase, IDataEnumerator<RewardDto>, INeedTimestamp
    {
        public IEnumerable<RewardDto> rewards;
        public ChefMissionDto mission;
        public ChefExternalTipDto[] tips;

        public DateTime Timestamp { get; set; }

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? new List<RewardDto>();
        }
    }
}
