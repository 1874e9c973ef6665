/*
 * A read-only view of the daily bonus wheel data: availability, the wheel DTO, the next level, the
 * multiplier table and the collect banner rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.DailyWheel.Communication.Dto;
using System.Collections.Generic;

namespace BB.Features.DailyBonus
{
    public interface IDailyBonusWheelInfoProvider
    {
        bool IsWheelAvailable { get; }
        DailyBonusWheelDto DailyBonusWheel { get; }
        int NextLevel { get; }
        Dictionary<int, int> TrsMultipliers { get; }
        RewardDto[] CollectBannerRewards { get; }
    }
}
