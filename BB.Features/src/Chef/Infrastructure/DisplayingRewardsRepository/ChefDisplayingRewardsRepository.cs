/*
 * Collects display rewards from each cook response and lets callers look them up by reward event
 * and remove them once handled. Process converts the response's displayingRewards and appends them
 * to one shared in-memory list. Get filters that list and Remove deletes the given items from it.
 */
using System.Collections.Generic;
using System.Linq;

using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure.DisplayingRewardsRepository
{
    internal class ChefDisplayingRewardsRepository : IChefDisplayingRewardsRepository, IChefCookResponseProcessor
    {
        private readonly IRewardConverter _rewardConverter;

        /// <summary>
        /// Rewards accumulate across responses; only Remove takes items out.
        /// </summary>
        private readonly IList<RewardModel> _rewards = new List<RewardModel>();

        public ChefDisplayingRewardsRepository(
            // ReSharper disable once SuggestBaseTypeForParameter
            IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }

        public void Process(ChefCookResponseDto response)
        {
            var displayingRewards = response.displayingRewards.SelectArraySafe(_rewardConverter.Convert);
            
            displayingRewards.ForEach(_rewards.Add);
        }

        public IEnumerable<RewardModel> Get(RewardEvent rewardEvent)
        {
            // The filter is lazy over the live list, so the result reflects Process and Remove
            // calls made before it is enumerated.
            return _rewards.Where(r => r.Event == rewardEvent);
        }

        public void Remove(IEnumerable<RewardModel> rewards)
        {
            // List.Remove drops only the first equal item per entry and ignores entries that are
            // not in the list.
            rewards.ForEach(r => _rewards.Remove(r));
        }
    }
}
