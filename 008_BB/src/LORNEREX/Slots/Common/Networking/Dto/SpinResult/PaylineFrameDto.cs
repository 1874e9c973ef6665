using System.Collections.Generic;
using System.Linq;
using LORNEREX.Features.Communication;
using LORNEREX.Features.Communication.Rewards.Dto;

namespace LORNEREX.Slots.Common.Networking.Dto.SpinResult
{
    /// <summary>
    /// Payline wins for a step; a null rewards array enumerates as empty.
    /// </summary>
    public class PaylineFrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public SpinFrameDataPaylineDto[] paylines;
        public RewardDto[] rewards;
        public ScatteredSymbolsDto scatteredSymbols;

        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
