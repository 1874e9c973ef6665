/*
 * Collect-all garden response carrying the updated spots, rewards, garden status, tips and
 * tutorial state, with a settable Timestamp for INeedTimestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using Core.Utils;
using Object = System.Object;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefCollectAllGardenIngredientsResponseDto : ChefStatusResponseDtoBase,
        IDataEnumerator<RewardDto>, IDataEnumerator<ChefExternalTipDto>, INeedTimestamp
    {
        public IEnumerable<ChefGardenSpotDto> spots;
        public IEnumerable<RewardDto> rewards;
        public ChefGardenStatusDto gardenStatus;
        public ChefExternalTipDto[] tips;
        public int tutorialState;
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Both Enumerate methods are explicit interface implementations, so a caller picks rewards
        /// or tips by the interface type it casts to. Each returns an empty sequence when its field
        /// is null.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            return rewards ?? Enumerable.Empty<RewardDto>();
        }

        IEnumerable<ChefExternalTipDto> IDataEnumerator<ChefExternalTipDto>.Enumerate()
        {
            return tips ?? Enumerable.Empty<ChefExternalTipDto>();
        }
    }
}
