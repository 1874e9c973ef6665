/*
 * Single-spot garden collect response: the updated spot, garden status, at most one reward, tips
 * and tutorial state, with a settable Timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using Core.Utils;

namespace BB.Features.Chef.Infrastructure.Communication.Dto.Garden
{
    internal class ChefCollectGardenIngredientResponseDto : ChefStatusResponseDtoBase,
        IDataEnumerator<RewardDto>, IDataEnumerator<ChefExternalTipDto>, INeedTimestamp
    {
        public ChefGardenSpotDto spot;
        public ChefGardenStatusDto gardenStatus;
        public RewardDto reward;
        public ChefExternalTipDto[] tips;
        public int tutorialState;
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Wraps the single reward in a one-element array so it enumerates like a list; a null
        /// reward gives an empty sequence. Being explicit, it is reached only through
        /// IDataEnumerator&lt;RewardDto&gt;.
        /// </summary>
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            return reward != null ? new[] { reward } : Enumerable.Empty<RewardDto>();
        }

        IEnumerable<ChefExternalTipDto> IDataEnumerator<ChefExternalTipDto>.Enumerate()
        {
            return tips ?? Enumerable.Empty<ChefExternalTipDto>();
        }
    }
}
