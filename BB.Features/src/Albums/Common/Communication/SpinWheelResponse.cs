/*
 * Crafting data returned by a spin, plus a rewards array. Rewards are enumerated through the
 * explicit IDataEnumerator<RewardDto> interface and are empty when null. Features stay reachable
 * through the inherited public Enumerate.
 */
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

using System.Collections.Generic;
using System.Linq;

#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class SpinWheelResponse : GetCraftingDataResponse, IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }
    }
}
