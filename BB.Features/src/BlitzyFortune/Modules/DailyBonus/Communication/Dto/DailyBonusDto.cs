/*
 * Holds the coins and credits rewards sent for the daily bonus and exposes both, coins first,
 * through the data enumerator interface.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Communication.Dto
{
    internal class DailyBonusDto : IDataEnumerator<RewardDto>
    {
        public RewardDto coinsReward;
        public RewardDto creditsReward;
        
        IEnumerable<RewardDto> IDataEnumerator<RewardDto>.Enumerate()
        {
            return new[] { coinsReward, creditsReward };
        }
    }
}
