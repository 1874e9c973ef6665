/*
 * Progress snapshot for the trail. MaxProgress and CurrentProgress are fixed at construction.
 * Position, world, quest and grand rewards are settable properties that can be replaced later
 * without rebuilding the object. No check ties CurrentProgress to MaxProgress or to the position
 * it holds.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailProgressModel
    {
        public readonly int MaxProgress;
        public readonly int CurrentProgress;
        public StoryTrailCurrentPositionModel CurrentPosition { get; set; }
        public StoryTrailWorldModel World { get; set; }
        public StoryTrailQuestModel Quest { get; set; }
        public IReadOnlyList<RewardModel> GrandRewards { get; set; }
        public StoryTrailProgressModel(
            IReadOnlyList<RewardModel> grandRewards,
            StoryTrailCurrentPositionModel currentPosition,
            StoryTrailWorldModel world,
            int maxProgress,
            int currentProgress,
            StoryTrailQuestModel quest)
        {
            GrandRewards = grandRewards;
            CurrentPosition = currentPosition;
            World = world;
            MaxProgress = maxProgress;
            CurrentProgress = currentProgress;
            Quest = quest;
        }
    }
}
