/*
 * Models a big wheel frame with its features, coin multipliers, rewards and wheel set. BigWheelDto
 * as a whole is deserialized through BigWheelDtoConverter, and the frame exposes its rewards
 * through IDataEnumerator<RewardDto>.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.LootInformation.Dtos;
using BB.Slots.Common.Networking.Converters.Dto;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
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

    public class BigWheelFrameDto : FrameDto, IDataEnumerator<RewardDto>
    {
        public FeatureDto[] features;
        public int coinsMultiplier;
        public int coinsMultiplierForPurchase;
        public RewardDto[] rewards;
        public BigWheelDto bigWinWheels;

        /// <summary>
        /// This is an explicit interface implementation, so Enumerate can be reached only through
        /// an IDataEnumerator&lt;RewardDto&gt; reference; a null rewards array yields an empty
        /// sequence.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
