/*
 * A processed tier: its number and two reward lists, rewardViews and rewards, converted
 * separately.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Craft.Common.Communication.Dto
{
    internal class CraftProcessedTierDto
    {
        public int tierNumber;
        public RewardDto[] rewardViews;
        public RewardDto[] rewards;
    }
}
