/*
 * Immutable tier entry: a tier number paired with the reward currently attached to that tier.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    internal class PirateTierModel
    {
        public readonly int Number;
        public readonly RewardModel CurrentReward;

        public PirateTierModel(int number, RewardModel currentReward)
        {
            Number = number;
            CurrentReward = currentReward;
        }
    }
}
