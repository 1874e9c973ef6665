/*
 * Processes one reward model and returns nothing.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public interface IRewardProcessor
    {
        void Process(RewardModel reward);
    }
}
