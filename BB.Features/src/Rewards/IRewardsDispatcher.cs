/*
 * Declares dispatching a reward, given as a model or as a type and amount, and a notice once a
 * collection of rewards has been claimed.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public interface IRewardsDispatcher
    {
        void Dispatch(RewardModel reward);
        void Dispatch(RewardType type, long amount);
        void ClaimFinished(IReadOnlyCollection<RewardModel> rewards);
    }
}
