/*
 * Declares claiming and listing of rewards, selected by type, by event, by event and type
 * together, by given models or by ids. The ClaimAll and ClaimRewards overloads return the rewards
 * they claim as a sequence. Only the overloads that take an event and a type together also take a
 * RewardCollectedDispatchingMode, which defaults to ForEach.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards
{
    public interface IRewardsManager
    {
        IEnumerable<RewardModel> ClaimAll(RewardType type);
        IEnumerable<RewardModel> ClaimAll(RewardType[] types);
        IEnumerable<RewardModel> ClaimAll(RewardEvent rewardEvent);
        IEnumerable<RewardModel> ClaimAll(RewardEvent[] rewardEvents);
        IEnumerable<RewardModel> ClaimAll(RewardEvent rewardEvent, RewardType type, RewardCollectedDispatchingMode dispatchingMode = RewardCollectedDispatchingMode.ForEach);
        IEnumerable<RewardModel> ClaimAll(RewardEvent[] rewardEvents, RewardType type, RewardCollectedDispatchingMode dispatchingMode = RewardCollectedDispatchingMode.ForEach);
        IEnumerable<RewardModel> ClaimRewards(IEnumerable<RewardModel> rewards);

        /// <summary>
        /// The List overloads mirror the claim filters by event and type, and add a no-argument
        /// form and a lookup by an array of ids.
        /// </summary>
        IEnumerable<RewardModel> List(RewardEvent rewardEvent);
        IEnumerable<RewardModel> List(RewardType rewardType);
        IEnumerable<RewardModel> List();
        IEnumerable<RewardModel> List(long[] ids);
    }
}
