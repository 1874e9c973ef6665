/*
 * Attaches a position number to a reward model within a big-win wheel.
 */
using BB.Features.Models.Rewards;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BigWinWheelRewardModel
    {
        public int Position;
        public RewardModel Reward;
    }
}
