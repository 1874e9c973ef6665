/*
 * Quest state for a mini-game. Items and start points are fixed at construction. The flags,
 * counts, cycle and rewards are settable, so they can be updated in place. Cycle,
 * RequiredItemsCount and Rewards have the same types as the fields of
 * StoryTrailGetQuestResultModel.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailQuestModel
    {
        public bool IsStarted { get; set; }
        public bool ShouldTutorialPopupBeShown { get; set; }
        public int CollectedItemsCount { get; set; }
        public int RequiredItemsCount { get; set; }
        public int Cycle { get; set; }
        public IReadOnlyList<RewardModel> Rewards { get; set; }
        /// <summary>
        /// Fixed list of items; only each item's own IsCollected can change.
        /// </summary>
        public readonly IReadOnlyList<StoryTrailQuestItemModel> Items;
        public readonly StoryTrailQuestStartPointsModel StartPoints;
        public StoryTrailQuestModel(
            bool isStarted,
            bool shouldTutorialPopupBeShown,
            int collectedItemsCount,
            int requiredItemsCount,
            IReadOnlyList<StoryTrailQuestItemModel> items,
            IReadOnlyList<RewardModel> rewards,
            StoryTrailQuestStartPointsModel startPoints,
            int cycle)
        {
            IsStarted = isStarted;
            ShouldTutorialPopupBeShown = shouldTutorialPopupBeShown;
            CollectedItemsCount = collectedItemsCount;
            RequiredItemsCount = requiredItemsCount;
            Items = items;
            Rewards = rewards;
            StartPoints = startPoints;
            Cycle = cycle;
        }
    }
}
