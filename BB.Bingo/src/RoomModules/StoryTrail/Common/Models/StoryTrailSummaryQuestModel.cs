/*
 * Summary entry for one quest, tracking rewards, required count and two collected counts that can
 * change independently.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    /// <summary>
    /// Quest progress for the summary; IsCompleted holds once the total reaches the
    /// required count.
    /// </summary>
    internal class StoryTrailSummaryQuestModel
    {
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly int InitialItemsCount;
        public readonly int RequiredItemsCount;
        public int TotalCollectedItemsCount { get; set; }
        public int CurrentCollectedItemsCount { get; set; }
        public bool IsCompleted => TotalCollectedItemsCount >= RequiredItemsCount;
        
        public StoryTrailSummaryQuestModel(
            IReadOnlyList<RewardModel> rewards,
            int initialItemsCount,
            int collectedItemsCount,
            int requiredItemsCount)
        {
            Rewards = rewards;
            RequiredItemsCount = requiredItemsCount;
            InitialItemsCount = initialItemsCount;
            // Total adds the count from before to the new count. With 3 initial and 2 collected
            // against 5 required, the total is 5, so IsCompleted is true.
            TotalCollectedItemsCount = initialItemsCount + collectedItemsCount;
            CurrentCollectedItemsCount = collectedItemsCount;
        }
    }
}
