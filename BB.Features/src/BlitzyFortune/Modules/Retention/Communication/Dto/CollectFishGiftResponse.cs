/*
 * Response to collecting a fish gift; its rewards are those of fishGift, and a missing gift gives
 * an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Dto
{
    internal class CollectFishGiftResponse: IDataEnumerator<RewardDto>
    {
        public FishGiftDto fishGift;
        
        public IEnumerable<RewardDto> Enumerate() => fishGift?.Enumerate() ?? Enumerable.Empty<RewardDto>();
    }
}
