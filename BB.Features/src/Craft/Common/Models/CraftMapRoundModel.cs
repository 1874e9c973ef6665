/*
 * Describes one round on the craft map, with its state, rewards and position along the map's
 * progress line.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Craft.Common.Models
{
    internal class CraftMapRoundModel
    {
        public readonly int RoundNumber;
        public readonly int MaxRoundNumber;

        public readonly CraftRoundState State;
        public readonly RewardModel[] RewardViews;

        public CraftMapRoundModel(int roundNumber, int maxRoundNumber, CraftRoundState state, RewardModel[] rewardViews)
        {
            RoundNumber = roundNumber;
            RewardViews = rewardViews;
            MaxRoundNumber = maxRoundNumber;
            State = state;
        }

        /// <summary>
        /// Maps rounds 1..Max onto 0..1, e.g. round 1 of 5 gives 0, round 3 of 5 gives 2/4 = 0.5,
        /// round 5 of 5 gives 1; the last-round check also turns round 1 of 1 into 1 instead of
        /// 0/0.
        /// </summary>
        public float RoundProgressOffset => RoundNumber == MaxRoundNumber
            ? 1f
            : (RoundNumber - 1) / (float) (MaxRoundNumber - 1);
    }
}
