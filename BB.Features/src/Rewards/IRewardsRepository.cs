/*
 * Declares a store of reward models with adding, querying, listing and removal. Queries filter by
 * one type, several types, an event, or an event with a type. The RemoveAll overloads return the
 * models they remove as a sequence. Remove returns a bool for a single model and nothing for a
 * sequence.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public interface IRewardsRepository
    {
        void Add(RewardModel reward);
        IEnumerable<RewardModel> Get(RewardType rewardType);
        IEnumerable<RewardModel> Get(IEnumerable<RewardType> rewardTypes);
        IEnumerable<RewardModel> Get(RewardEvent rewardEvent);
        IEnumerable<RewardModel> Get(RewardEvent rewardEvent, RewardType rewardType);
        IEnumerable<RewardModel> List();
        IEnumerable<RewardModel> RemoveAll(RewardEvent rewardEvent, RewardType rewardType);
        IEnumerable<RewardModel> RemoveAll(RewardEvent rewardEvent);
        IEnumerable<RewardModel> RemoveAll(System.Func<RewardModel, bool> condition);
        bool Remove(RewardModel reward);
        void Remove(IEnumerable<RewardModel> reward);
    }
}
