/*
 * Wraps a chest's rewards, storing the given array as an IReadOnlyList without copying it.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.Room.Round.Common.Models
{
    public class ChestModel
    {
        public readonly IReadOnlyList<RewardModel> Rewards;

        public ChestModel(RewardModel[] rewards)
        {
            Rewards = rewards;
        }
    }
}
