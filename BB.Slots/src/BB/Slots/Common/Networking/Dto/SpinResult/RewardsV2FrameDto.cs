/*
 * Wraps only a rewards array in a frame; Enumerate yields those rewards, or an empty sequence when
 * the array is null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class RewardsV2FrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;

        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
