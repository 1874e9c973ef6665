/*
 * Holds bonus wheels keyed by int, each with its winning item and the mini-game items on it, plus
 * shared mini-game data and rewards.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class BonusWheelDto
    {
        public int winItem;
        public MiniGameItemDto[] items;
    }
    
    public class BonusWheelFrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public Dictionary<int, BonusWheelDto> wheels;
        public MiniGameCommonDataDto commonData;
        public RewardDto[] rewards;

        /// <summary>
        /// Returns rewards unchanged, or an empty sequence when the array is null, so callers need
        /// no null check.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
