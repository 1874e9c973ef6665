/*
 * Immutable pyramid tile with its number, its type and two reward lists, current and old. The
 * tile's number is what step lookups match on, and it can differ from the tile's index in its
 * floor.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidTileModel
    {
        public readonly Int32 Number;
        public readonly PyramidTileTypes Type;
        /// <summary>
        /// PyramidMinigameModel reads the jackpot tile's Credits and Coupon rewards from this list.
        /// </summary>
        public readonly IReadOnlyList<RewardModel> CurrentRewards;
        public readonly IReadOnlyList<RewardModel> OldRewards;

        public PyramidTileModel(Int32 number, PyramidTileTypes type,
            IReadOnlyList<RewardModel> currentRewards, IReadOnlyList<RewardModel> oldRewards)
        {
            Number = number;
            Type = type;
            CurrentRewards = currentRewards;
            OldRewards = oldRewards;
        }
    }
}
