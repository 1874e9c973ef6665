/*
 * Readonly progress snapshot. CompletionPercent is stored without clamping, so nothing here keeps
 * it between 0 and 100.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringProgressModel
    {
        public readonly int CompletionPercent;
        public readonly RewardModel[] RewardViews;

        public ColoringProgressModel(int completionPercent, RewardModel[] rewardViews)
        {
            CompletionPercent = completionPercent;
            RewardViews = rewardViews;
        }
    }
}
