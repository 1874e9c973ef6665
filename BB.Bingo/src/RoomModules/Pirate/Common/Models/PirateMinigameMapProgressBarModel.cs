/*
 * Minigame map progress bar: a fixed size and reward list, and a value that stays writable so
 * progress can move on the same instance.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    public class PirateMinigameMapProgressBarModel
    {
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly int ProgressBarSize;
        public int ProgressBarValue;

        public PirateMinigameMapProgressBarModel(int size, int value, IReadOnlyList<RewardModel> rewards)
        {
            ProgressBarSize = size;
            ProgressBarValue = value;
            Rewards = rewards;
        }

        /// <summary>
        /// True only on an exact match: size 3 with value 3 is complete, while value 4 is not.
        /// </summary>
        public bool IsCompleted => ProgressBarValue == ProgressBarSize;
    }
}
