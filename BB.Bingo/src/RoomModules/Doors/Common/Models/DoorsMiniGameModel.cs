/*
 * Holds a Doors mini-game's time limit, its ordered steps and its levels.
 */
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Doors.Common.Models
{
    public class DoorsMiniGameModel
    {
        public readonly int TimeLimitMs;
        public readonly IReadOnlyList<DoorsMiniGameStepModel> Steps;
        public readonly IReadOnlyList<DoorsMiniGameLevelModel> Levels;

        public DoorsMiniGameModel(int timeLimit, IReadOnlyList<DoorsMiniGameStepModel> steps,
            IReadOnlyList<DoorsMiniGameLevelModel> levels)
        {
            // The argument is in seconds and is stored as milliseconds, so 30 becomes 30000.
            TimeLimitMs = (int) TimeSpan.FromSeconds(timeLimit).TotalMilliseconds;
            Steps = steps;
            Levels = levels;
        }
    }
}
