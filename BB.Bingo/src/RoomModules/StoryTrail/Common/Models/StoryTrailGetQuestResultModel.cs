/*
 * Immutable quest data from the service: cycle, required item count and rewards. The processor
 * copies these into StoryTrailGetQuestMessageResult unchanged.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailGetQuestResultModel
    {
        public readonly int Cycle;
        public readonly int RequiredItemsCount;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public StoryTrailGetQuestResultModel(
            int cycle,
            int requiredItemsCount,
            IReadOnlyList<RewardModel> rewards)
        {
            Cycle = cycle;
            RequiredItemsCount = requiredItemsCount;
            Rewards = rewards;
        }
    }
}
