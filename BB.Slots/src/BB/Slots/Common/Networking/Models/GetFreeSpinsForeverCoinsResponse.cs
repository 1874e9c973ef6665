/*
 * Holds the reward array returned by the free-spins coins call and exposes it through the data
 * enumerator interface, yielding an empty sequence instead of null when no rewards array arrived.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Slots.Common.Networking.Models
{
    public class GetFreeSpinsForeverCoinsResponse : IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;


        public IEnumerable<RewardDto> Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
    }
}
