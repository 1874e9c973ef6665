/*
 * Spin result that exposes its contents through three IDataEnumerator views: granted rewards,
 * collect-banner rewards and the updated wheel group. The RewardDto view is public; the other two
 * are explicit and reachable only through their interface.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.DailyBonus;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.DailyWheel.Communication.Models
{
    public class SpinResponse 
        : IDataEnumerator<RewardDto>, IDataEnumerator<DailyWheelCollectBannerRewardsDto>, IDataEnumerator<DailyBonusWheelGroup>
    {
        public int next_level;
        public int wedge;
        public RewardDto[] rewards;
        public RewardDto[] collect_banner_rewards;
        public DailyBonusWheelDto wheel;
        public Dictionary<int, int> trs_multipliers;
        public SpinStatus status_code;

        public RenderingDto[] feature_structures;

        public IEnumerable<RewardDto> Enumerate()
        {
            // A null rewards array enumerates as empty rather than throwing.
            return rewards ?? Enumerable.Empty<RewardDto>();
        }

        IEnumerable<DailyWheelCollectBannerRewardsDto> IDataEnumerator<DailyWheelCollectBannerRewardsDto>.Enumerate()
        {
            // Always yields exactly one wrapper, even when collect_banner_rewards is null.
            yield return new DailyWheelCollectBannerRewardsDto(collect_banner_rewards);
        }

        IEnumerable<DailyBonusWheelGroup> IDataEnumerator<DailyBonusWheelGroup>.Enumerate()
        {
            // The wheel group is yielded only when wheel is present.
            if (wheel != null)
            {
                yield return new DailyBonusWheelGroup(wheel, next_level, trs_multipliers);
            }
        }
    }
}
