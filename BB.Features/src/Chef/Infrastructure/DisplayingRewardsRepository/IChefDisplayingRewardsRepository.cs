/*
 * Holds reward models for display. Get returns those for a RewardEvent, and Remove drops the given
 * ones.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Infrastructure.DisplayingRewardsRepository
{
	internal interface IChefDisplayingRewardsRepository
	{
		IEnumerable<RewardModel> Get(RewardEvent rewardEvent);
		void Remove(IEnumerable<RewardModel> rewards);
	}
}
