/*
 * Holds the rewards collected from one wheel, tagged with that wheel's type, and exposes the
 * reward array through the shared reward enumeration interface.
 */
using System.Collections.Generic;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class CollectedRewardDto : IDataEnumerator<RewardDto>
    {
        public RewardDto[] collectedRewards;
        public WheelType wheelType;

        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate() => collectedRewards;
    }
}
