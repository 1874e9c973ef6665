/*
 * Holds a tile index and its rewards. The readonly field keeps the given collection reference, so
 * it does not stop that collection's contents from changing.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.DiceMetaChallange.Infrastructure.Models
{
    public class DiceMetaStepModel
    {
        public readonly IReadOnlyCollection<RewardModel> Rewards;
        public readonly int TileIndex;

        public DiceMetaStepModel(int tileIndex,
            IReadOnlyCollection<RewardModel> rewards)
        {
            TileIndex = tileIndex;
            Rewards = rewards;
        }
    }
}
