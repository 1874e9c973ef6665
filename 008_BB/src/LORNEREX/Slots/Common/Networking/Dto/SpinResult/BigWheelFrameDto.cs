using System.Collections.Generic;
using System.Linq;
using LORNEREX.Features.Communication;
using LORNEREX.Features.Communication.Rewards.Dto;
using LORNEREX.Features.FeaturedSystem.Dto;
using LORNEREX.Features.LootInformation.Dtos;
using LORNEREX.Slots.Common.Networking.Converters.Dto;
using Newtonsoft.Json;

namespace LORNEREX.Slots.Common.Networking.Dto.SpinResult
{
    /// <summary>
    /// Deserialized through a custom converter rather than default field mapping.
    /// </summary>
    [JsonConverter(typeof(BigWheelDtoConverter))]
    public class BigWheelDto
    {
        public WheelDto[] wheels;
        public int[] activeWheelIndexes;
        public bool respin;
        public bool canPurchase;
        public bool generated;
        public LootInfoTooltipDto loot_info;
    }

    /// <summary>
    /// Big wheel step; only the rewards array is enumerated, not rewards held inside the wheels.
    /// </summary>
    public class BigWheelFrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public FeatureDto[] features;
        public int coinsMultiplier;
        public int coinsMultiplierForPurchase;
        public RewardDto[] rewards;
        public BigWheelDto bigWinWheels;

        /// <summary>
        /// Explicit interface implementation, so callers must go through IDataEnumerator; a null
        /// rewards array yields an empty sequence.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
