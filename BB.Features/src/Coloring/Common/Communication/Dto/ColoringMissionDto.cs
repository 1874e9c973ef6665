/*
 * Describes a mission: the painted-areas target, the rewards won and their separate view entries.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto
{
    internal class ColoringMissionDto
    {
        public int areasPaintedTarget;
        public RewardDto[] wonRewards;
        public RewardDto[] wonRewardViews;
    }
}
