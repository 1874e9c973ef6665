/*
 * Carries a frame's winning paylines, rewards and scattered symbols; Enumerate returns the
 * rewards, or an empty sequence when the array is null.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class PaylineFrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public SpinFrameDataPaylineDto[] paylines;
        public RewardDto[] rewards;
        public ScatteredSymbolsDto scatteredSymbols;

        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
