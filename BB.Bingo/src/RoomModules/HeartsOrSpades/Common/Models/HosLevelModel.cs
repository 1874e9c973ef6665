using System.Collections.Generic;
using JetBrains.Annotations;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common.Models
{
    /// <summary>
    /// Contains information about one HeartsOrSpades level.
    /// </summary>
    public class HosLevelModel
    {
        public readonly bool IsAutoComplete;
        public readonly bool IsWon;
        public readonly bool IsJoker;
        public readonly int LivesUsed;

        /// <summary>
        /// A reward for a player on the next level if he  won this level,
        /// previous reward if that level was lost
        /// </summary>
        [NotNull]
        public readonly RewardModel CurrentReward;

        /// <summary>
        /// Previous reward for a player. Will not exist if the player had no rewards.
        /// </summary>
        [CanBeNull]
        public readonly RewardModel OldReward;

        /// <summary>
        /// Additional rewards of the level, if any.
        /// </summary>
        [CanBeNull]
        public readonly IReadOnlyList<RewardModel> AdditionalRewards;

        public HosLevelModel(bool isAutoComplete, bool isWon, bool isJoker, int livesUsed, [NotNull] RewardModel currentReward, [CanBeNull] RewardModel oldReward, IReadOnlyList<RewardModel> additionalRewards)
        {
            IsAutoComplete = isAutoComplete;
            IsWon = isWon;
            IsJoker = isJoker;
            LivesUsed = livesUsed;
            CurrentReward = currentReward;
            OldReward = oldReward;
            AdditionalRewards = additionalRewards;
        }

        /// <summary>
        /// True for any non-null list, even an empty one; an empty list still opens a banner pair
        /// on the ladder.
        /// </summary>
        public bool HasAdditionalRewards => AdditionalRewards != null;
    }
}
