/*
 * State of one obstacle trail mini-game: tutorial settings, collected item count, starting
 * inventory, dropped tools and the trails played. Constructor values are fixed, and only the two
 * shown flags can change afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailMiniGameModel
    {
        public readonly bool TutorialShouldBeShown;
        public readonly int TutorialDisplayDurationMs;
        public readonly int CollectedItemsAmount;
        public readonly IReadOnlyList<ObstacleTrailToolModel> InitialInventoryTools;
        public readonly IReadOnlyList<ObstacleTrailToolModel> DroppedTools;
        public readonly IReadOnlyList<ObstacleTrailGameModel> Trails;

        public ObstacleTrailMiniGameModel(
            bool tutorialShouldBeShown,
            int tutorialDisplayDurationMs,
            int collectedItemsAmount,
            IReadOnlyList<ObstacleTrailToolModel> initialInventoryTools,
            IReadOnlyList<ObstacleTrailToolModel> droppedTools,
            IReadOnlyList<ObstacleTrailGameModel> trails)
        {
            TutorialShouldBeShown = tutorialShouldBeShown;
            TutorialDisplayDurationMs = tutorialDisplayDurationMs;
            CollectedItemsAmount = collectedItemsAmount;
            InitialInventoryTools = initialInventoryTools;
            DroppedTools = droppedTools;
            Trails = trails;
        }

        /// <summary>
        /// Both flags start false and have public setters. They are the only state here that can
        /// change after construction.
        /// </summary>
        public bool TutorialWasShown { get; set; }
        public bool InventoryWasShown { get; set; }

        public bool IsFirstStartOfMinigame()
        {
            // Only the trail with the lowest Id is checked. Example: with trails of Id 2 and 1,
            // where trail 1 starts at level 1, obstacle 1, progress 0, and every initial tool has
            // Amount 0, the result is true. If any tool has Amount 2, the result is false.
            var minTrail = Trails.MinBy(x => x.Id);
            if (minTrail.Id == 1 &&
                minTrail.StartPosition.LevelNumber == 1 &&
                minTrail.StartPosition.ObstacleNumber == 1 &&
                minTrail.StartPosition.ProgressOnObstacle == 0)
            {
                // All returns true for an empty inventory, so having no tools also counts as a
                // first start.
                return InitialInventoryTools.All(t => t.Amount == 0);
            }

            return false;
        }
    }
}
