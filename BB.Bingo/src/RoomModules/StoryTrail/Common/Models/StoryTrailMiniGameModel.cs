/*
 * Live state of one mini-game: world, position, quest, level data, tutorial settings and grand
 * rewards. Position, round progress and the over-complete flag can be updated in place; the rest
 * is fixed at construction. Progress is measured in hundreds per level, and GetCurrentProgress
 * maps the current road position onto that scale.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailMiniGameModel
    {
        public StoryTrailCurrentPositionModel CurrentPosition { get; set; }
        public readonly StoryTrailWorldModel World;
        public int RoundProgress { get; set; }
        public bool IsOverComplete { get; set; }
        public readonly int RoadChoiceDurationMs;
        public readonly StoryTrailQuestModel Quest;
        public readonly int WonBingoCount;
        public readonly int ModeIndex;
        public readonly bool IsShowTutorial;
        public readonly int TutorialBubbleDurationMs;
        public readonly int CurrentLevel;
        public readonly int MaxProgress;
        public readonly IReadOnlyList<RewardModel> GrandRewards;
        public StoryTrailMiniGameModel(
            StoryTrailCurrentPositionModel currentPosition,
            StoryTrailWorldModel world,
            int roundProgress,
            int wonBingoCount,
            int roadChoiceDurationMs,
            int modeIndex,
            StoryTrailQuestModel quest,
            bool shouldTutorialBeShown,
            int tutorialBubbleDurationMs,
            int currentLevel,
            int totalLevels,
            IReadOnlyList<RewardModel> grandRewards)
        {
            CurrentPosition = currentPosition;
            World = world;
            RoundProgress = roundProgress;
            WonBingoCount = wonBingoCount;
            RoadChoiceDurationMs = roadChoiceDurationMs;
            ModeIndex = modeIndex;
            Quest = quest;
            IsShowTutorial = shouldTutorialBeShown;
            TutorialBubbleDurationMs = tutorialBubbleDurationMs;
            CurrentLevel = currentLevel;
            GrandRewards = grandRewards;
            // Only the product is kept, not totalLevels itself; 5 levels give a MaxProgress of
            // 500.
            MaxProgress = totalLevels * 100;
        }

        /// <summary>
        /// Counts 100 for each finished level, plus the current road's completion as a percentage
        /// with integer division. For example, level 3 at position 25 on a road of length 40 gives
        /// 200 + 2500/40, which is 200 + 62 = 262.
        /// </summary>
        public int GetCurrentProgress()
        {
            var roadId = CurrentPosition.RoadId;
            var position = CurrentPosition.Position;
            // GetRoadById uses First, so an unknown road id throws instead of returning null.
            var length = World.GetRoadById(roadId).Length;

            var levelsCompleted = CurrentLevel - 1;
            // A zero-length road counts as 0% rather than dividing by zero.
            var percentOfCurrentLevelCompleted = length == 0 ? 0 : position * 100 / length;
            
            return levelsCompleted * 100 + percentOfCurrentLevelCompleted;
        }
    }
}
