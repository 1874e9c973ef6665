/*
 * Holds a coloring's completion percentage and its reward view entries.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Coloring.Common.Communication.Dto
{
    internal class ColoringProgressDto
    {
        public RewardDto[] rewardViews;
        public int completionPercent;
    }
}
