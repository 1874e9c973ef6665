/*
 * Describes one read-only step of the minigame ladder with its rewards.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Hammer.Common.Models
{
    public class HammerMinigameLadderLevelModel
    {
        /// <summary>
        /// Compared with the minigame's StepsWon to find the highest level reached.
        /// </summary>
        public readonly int Number;
        public readonly bool IsPromo;
        /// <summary>
        /// When true, the views factory reads the first entry of SpecialBoxRewards, so that
        /// collection must not be empty.
        /// </summary>
        public readonly bool ShowSurpriseBox;
        public readonly bool MagicDustAvailable;

        /// <summary>
        /// Rewards placed in the level's surprise-box container; CurrentRewards and OldRewards hold
        /// the level's present and previous reward sets.
        /// </summary>
        public readonly IReadOnlyCollection<RewardModel> SpecialBoxRewards;

        public readonly IReadOnlyCollection<RewardModel> CurrentRewards;
        public readonly IReadOnlyCollection<RewardModel> OldRewards;

        public HammerMinigameLadderLevelModel(int number, bool isPromo, bool showSurpriseBox, bool magicDustAvailable,
            IReadOnlyCollection<RewardModel> specialBoxRewards,
            IReadOnlyCollection<RewardModel> currentRewards,
            IReadOnlyCollection<RewardModel> oldRewards)
        {
            Number = number;
            IsPromo = isPromo;

            ShowSurpriseBox = showSurpriseBox;
            MagicDustAvailable = magicDustAvailable;

            SpecialBoxRewards = specialBoxRewards;

            CurrentRewards = currentRewards;
            OldRewards = oldRewards;
        }
    }
}
