/*
 * Holds a round's progress bar state: the bar size, the current value, the rewards now on offer
 * and the rewards from before a promo. IsPromoChestActive is true as soon as the old reward list
 * has any entry, and false when it is empty. ProgressBarSize is fixed once built, while both
 * values can be reassigned. The constructor never sets PreviousProgressBarValue, so it stays 0
 * until something assigns it.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common.Models
{
    public class RoundBarModel
    {
        [NotNull, ItemNotNull]
        public readonly IReadOnlyList<RewardModel> CurrentProgressBarReward;

        [NotNull, ItemNotNull]
        public readonly IReadOnlyList<RewardModel> OldProgressBarReward;

        public readonly int ProgressBarSize;
        public int PreviousProgressBarValue;
        public int ProgressBarValue;

        public bool IsPromoChestActive => OldProgressBarReward.Any();

        public RoundBarModel(int progressBarSize, int progressBarValue, [NotNull] IReadOnlyList<RewardModel> currentProgressBarReward, [NotNull] IReadOnlyList<RewardModel> oldProgressBarReward)
        {
            ProgressBarSize = progressBarSize;
            ProgressBarValue = progressBarValue;
            CurrentProgressBarReward = currentProgressBarReward;
            OldProgressBarReward = oldProgressBarReward;
        }
    }
}
