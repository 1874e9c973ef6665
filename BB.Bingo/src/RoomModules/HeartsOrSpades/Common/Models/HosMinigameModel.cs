/*
 * Holds the minigame's settings, its levels and item collection counts as read-only values.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common.Models
{
    public class HosMinigameModel
    {
        public readonly int TimeLimitMs;
        public readonly int LivesCount;
        public readonly int JokerLevelUp;
        [NotNull]
        public readonly IReadOnlyList<HosLevelModel> Levels;
        public readonly int ItemsToActivate;
        public readonly int CollectedItems;

        /// <summary>
        /// Nothing is validated; the levels list reference is stored as given.
        /// </summary>
        public HosMinigameModel(int timeLimitS, int livesCount, int jokerLevelUp, [NotNull] IReadOnlyList<HosLevelModel> levels, int itemsToActivate, int collectedItems)
        {
            // The constructor takes seconds and stores milliseconds: a limit of 30 becomes 30000.
            TimeLimitMs = timeLimitS * 1000;
            LivesCount = livesCount;
            JokerLevelUp = jokerLevelUp;
            Levels = levels;
            ItemsToActivate = itemsToActivate;
            CollectedItems = collectedItems;
        }
    }
}
