/*
 * Represents a regular spin frame: reel stops per cell group, progression, winning paylines,
 * rewards, scattered symbols and per-reel anticipation. CheatFrameDto and
 * ProgressiveJackpotsFrameDto derive from it unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Slots.Common.Networking.Converters.Dto;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class SpinFrameDataPaylineDto
    {
        public int id;
        public int steps;
        public int multiply;
        /// <summary>
        /// coinsWon is a long, while the other payline values are int.
        /// </summary>
        public long coinsWon;
        public int[] animatedIds;
    }

    public class SpinFrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public int[] cellGroupStops;
        public CityProgressDto progression;
        public SpinFrameDataPaylineDto[] paylines;
        public RewardDto[] rewards;
        public ScatteredSymbolsDto scatteredSymbols;

        /// <summary>
        /// anticipation goes through AnticipationDtoConverter, as in ActionDto.
        /// </summary>
        [JsonConverter(typeof(AnticipationDtoConverter))]
        public Dictionary<int, AnticipationDto> anticipation;

        /// <summary>
        /// A null rewards array yields an empty sequence.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
