/*
 * Immutable snapshot of a player's standing on the trail: whether the mini-game has never been
 * triggered, the current map position, the tool inventory and the levels. Values are set once in
 * the constructor, and the lists are held by reference.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailProgressModel
    {
        public readonly bool IsMinigameNeverTriggered;
        public readonly ObstacleTrailMapProgressModel CurrentProgress;
        public readonly IReadOnlyList<ObstacleTrailToolModel> Inventory;
        public readonly IReadOnlyList<ObstacleTrailLevelModel> Levels;

        public ObstacleTrailProgressModel(
            bool isMinigameNeverTriggered,
            ObstacleTrailMapProgressModel currentProgress,
            IReadOnlyList<ObstacleTrailToolModel> inventory,
            IReadOnlyList<ObstacleTrailLevelModel> levels)
        {
            IsMinigameNeverTriggered = isMinigameNeverTriggered;
            CurrentProgress = currentProgress;
            Inventory = inventory;
            Levels = levels;
        }
    }
}
