/*
 * Multiplier outcome for a duel: start and final reel values, reel count, jackpot flag and winner
 * rewards, plus a derived list of the rewards that are not credits.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpMultiplierModel
    {
        public readonly IReadOnlyList<int> FinalReels;
        public readonly IReadOnlyList<int> StartReels;
        public readonly int ReelsCount;
        public readonly bool IsJackpot;
        public readonly IReadOnlyList<RewardModel> WinnerRewards;
        public readonly IReadOnlyList<RewardModel> WinnerRewardsWithoutCredits;

        public PvpMultiplierModel(IReadOnlyList<int> startReels, IReadOnlyList<int> finalReels, int reelsCount, bool isJackpot, IReadOnlyList<RewardModel> winnerRewards)
        {
            StartReels = startReels;
            FinalReels = finalReels;
            ReelsCount = reelsCount;
            IsJackpot = isJackpot;
            WinnerRewards = winnerRewards;
            // Filtered once into a new array at construction, so winnerRewards must be non-null;
            // e.g. rewards of types Credits, X, Credits leave only the X reward.
            WinnerRewardsWithoutCredits = winnerRewards.Where(r => r.Type != RewardType.Credits).ToArray();
        }
    }
}
