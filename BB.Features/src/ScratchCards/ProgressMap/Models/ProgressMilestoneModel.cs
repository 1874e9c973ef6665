/*
 * Describes one milestone on the progress map: its start and end positions, its state, and two
 * reward lists kept for different displays.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.ScratchCards.ProgressMap.Models
{
    public class ProgressMilestoneModel
    {
        public readonly int StartPosition;
        public readonly int EndPosition;
        public readonly ProgressMilestoneState State;

        public readonly IReadOnlyList<RewardModel> DefaultRewardViews;
        public readonly IReadOnlyList<RewardModel> ProgressBarRewardViews;

        public ProgressMilestoneModel(int startPosition, int endPosition, ProgressMilestoneState state, IReadOnlyList<RewardModel> defaultRewardViews, IReadOnlyList<RewardModel> progressBarRewardViews)
        {
            StartPosition = startPosition;
            // ProgressMapMilestonesBuilder sets each milestone's progress bar from EndPosition.
            EndPosition = endPosition;
            State = state;
            // The builder fills milestone reward components from DefaultRewardViews.
            DefaultRewardViews = defaultRewardViews;
            ProgressBarRewardViews = progressBarRewardViews;
        }
    }
}
