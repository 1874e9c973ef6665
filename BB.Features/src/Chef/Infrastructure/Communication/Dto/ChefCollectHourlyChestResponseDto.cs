/*
 * Reply to collecting the hourly chest: the chest's new state, the granted rewards, and a settable
 * Timestamp from INeedTimestamp. Enumerate yields the rewards, or an empty sequence when the array
 * is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefCollectHourlyChestResponseDto : ChefFeaturedStatusResponseDtoBase, IDataEnumerator<RewardDto>, INeedTimestamp
    {
        public ChefTiersHourlyChestDto hourlyChest;
        public RewardDto[] rewards;
        
        public DateTime Timestamp { get; set; }

        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
    }
}
