/*
 * Pairs a check on whether to intercept a reward with the interception itself.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public interface IRewardPreDispatchProcessor
    {
        bool ShouldIntercept(RewardModel reward);
        void Intercept(RewardModel reward);
    }
}
