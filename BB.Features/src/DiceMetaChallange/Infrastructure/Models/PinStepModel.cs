/*
 * One pin step: the tile it lands on and at most one reward, where a null reward means nothing was
 * won on that step.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.DiceMetaChallange.Infrastructure.Models
{
    internal class PinStepModel
    {
        public readonly RewardModel Reward;
        public readonly int TileIndex;

        public PinStepModel(int tileIndex, RewardModel reward)
        {
            TileIndex = tileIndex;
            Reward = reward;
        }

        public bool RewardWon => Reward != null;
    }
}
