/*
 * Immutable record of one tier's extra rewards: the tier id, whether it was won, its expiration,
 * and the reward list stored as the given reference.
 */
using BB.Features.Models.Rewards;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFireExtraRewardsModel
    {
        public readonly int TierId;
        public readonly bool IsWon;
        public readonly DateTime Expiration;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public CatchAndFireExtraRewardsModel(int tierId, bool isWon, DateTime expiration, IReadOnlyList<RewardModel> rewards)
        {
            TierId = tierId;
            IsWon = isWon;
            Expiration = expiration;
            Rewards = rewards;
        }
    }
}
