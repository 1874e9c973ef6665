/*
 * Summary entry for a milestone, holding only its rewards.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailSummaryMilestoneModel
    {
        public readonly IReadOnlyList<RewardModel> Rewards;
        public StoryTrailSummaryMilestoneModel(IReadOnlyList<RewardModel> rewards)
        {
            Rewards = rewards;
        }
    }
}
