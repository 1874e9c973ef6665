/*
 * Wraps a collect-banner reward array in a field set once by the constructor; SpinResponse builds
 * it from collect_banner_rewards, which may be null.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.DailyWheel.Communication.Dto
{
    public class DailyWheelCollectBannerRewardsDto
    {
        public readonly RewardDto[] CollectBannerRewards;

        public DailyWheelCollectBannerRewardsDto(RewardDto[] collectBannerRewards)
        {
            CollectBannerRewards = collectBannerRewards;
        }
    }
}
