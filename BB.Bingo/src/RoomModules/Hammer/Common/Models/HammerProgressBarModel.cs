/*
 * Holds the progress bar's fixed size, its reward list and a current value that can change.
 * HammerInfoProvider.UpdateBadgeValue overwrites the value with its input taken modulo the size.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Hammer.Common.Models
{
    public class HammerProgressBarModel
    {
        public readonly int ProgressBarSize;
        public int ProgressBarValue { get; set; }

        public readonly IReadOnlyList<RewardModel> Rewards;

        public HammerProgressBarModel(int progressBarSize, int progressBarValue, IReadOnlyList<RewardModel> rewards)
        {
            ProgressBarSize = progressBarSize;
            ProgressBarValue = progressBarValue;

            Rewards = rewards;
        }
    }
}
