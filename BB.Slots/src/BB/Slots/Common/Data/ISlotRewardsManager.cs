/*
 * Contract for checking, peeking at and claiming rewards keyed by reward event, optionally
 * filtered by reward type. Has and Peek take no processing parameters. Claims come in plain, async
 * and silent forms, and only the silent ones omit SlotRewardsProcessingParams.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Slots.Common.Data
{
    public interface ISlotRewardsManager
    {
        bool HasRewards(RewardEvent rewardEvent);
        bool HasTypedRewards(RewardEvent rewardEvent, params RewardType[] rewardTypese);

        IReadOnlyList<RewardModel> PeekRewards(RewardEvent rewardEvent);
        IReadOnlyList<RewardModel> PeekTypedRewards(RewardEvent rewardEvent, params RewardType[] rewardTypes);

        /// <summary>
        /// The untyped claim accepts several events at once; typed claims take exactly one event
        /// and one reward type.
        /// </summary>
        IReadOnlyList<RewardModel> ClaimRewards(SlotRewardsProcessingParams parameters, params RewardEvent[] rewardEvents);
        IReadOnlyList<RewardModel> ClaimTypedRewards(RewardEvent rewardEvent, RewardType rewardType, SlotRewardsProcessingParams parameters);

        Task<IReadOnlyList<RewardModel>> ClaimRewardsAsync(SlotRewardsProcessingParams parameters, params RewardEvent[] rewardEvents);
        Task<IReadOnlyList<RewardModel>> ClaimTypedRewardsAsync(RewardEvent rewardEvent, RewardType rewardType, SlotRewardsProcessingParams parameters);

        IReadOnlyList<RewardModel> ClaimRewardsSilent(RewardEvent rewardEvent);
        IReadOnlyList<RewardModel> ClaimTypedRewardsSilent(RewardEvent rewardEvent, RewardType rewardType);
    }
}
