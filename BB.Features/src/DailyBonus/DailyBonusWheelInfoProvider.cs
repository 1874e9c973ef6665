/*
 * Holds the latest wheel data and collect-banner rewards, filled in by two request collectors that
 * each read the first item from their data enumerator. A wheel counts as available whenever one is
 * stored.
 */
namespace BB.Features.DailyBonus
{
    using System.Collections.Generic;
    using System.Linq;
    using BB.Features.Communication;
    using BB.Features.Communication.Rewards.Dto;
    using DailyWheel.Communication.Dto;

    internal class DailyBonusWheelInfoProvider : IDailyBonusWheelInfoProvider,
        IRequestCollector<DailyBonusWheelGroup>,
        IRequestCollector<DailyWheelCollectBannerRewardsDto>

    {
        public bool IsWheelAvailable => DailyBonusWheel != null;
        public DailyBonusWheelDto DailyBonusWheel { get; private set; }
        public int NextLevel { get; private set; }
        public Dictionary<int, int> TrsMultipliers { get; private set; }
        public RewardDto[] CollectBannerRewards { get; private set; }

        public void Collect(IDataEnumerator<DailyWheelCollectBannerRewardsDto> enumerator)
        {
            // First throws when the enumerator yields nothing, whereas the wheel collector below
            // treats an empty sequence as no wheel.
            DailyWheelCollectBannerRewardsDto dailyWheelCollectBannerRewardsDto = enumerator.Enumerate().First();
            CollectBannerRewards = dailyWheelCollectBannerRewardsDto.CollectBannerRewards;
        }

        public void Collect(IDataEnumerator<DailyBonusWheelGroup> enumerator)
        {
            var wheels = enumerator.Enumerate().FirstOrDefault();

            if (wheels != null)
            {
                DailyBonusWheel = wheels.DailyBonusWheel;
                NextLevel = wheels.NextLevel;
                TrsMultipliers = wheels.TrsMultipliers;

            }
            else
            {
                // Only the wheel is cleared: NextLevel and TrsMultipliers keep their earlier
                // values while IsWheelAvailable turns false.
                DailyBonusWheel = null;
            }
        }
    }
}
