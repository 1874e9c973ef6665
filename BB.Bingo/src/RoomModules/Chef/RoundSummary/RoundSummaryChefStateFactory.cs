/*
 * Builds the chef summary state for a round. It picks the chef-ingredient rewards with a positive
 * amount, merges rewards that share an item id, and puts new items first. For the share post it
 * takes the brag info of the first reward that has one. When no such reward exists, no state is
 * produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Chef.RoundSummary
{
	internal class RoundSummaryChefStateFactory : IRoundSummaryStatesSetFactory
	{
		private readonly Func<ChefState.Parameters, ChefState> _createChefStateFunc;

		public RoundSummaryChefStateFactory(Func<ChefState.Parameters, ChefState> createChefStateFunc)
		{
			_createChefStateFunc = createChefStateFunc;
		}
		
		public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
		{
			IReadOnlyCollection<RewardModel> ingredientsRewards = GetChefIngredientsRewards(context);
			IReadOnlyCollection<RewardModel> processedRewards = GroupAndSortRewards(ingredientsRewards);
			FeedpostModel feedpostModel = GetFeedpostModel(ingredientsRewards);

			// This checks the filtered list, not the merged one; the two are empty together, since
			// merging never drops a group.
			if (ingredientsRewards.Count > 0)
			{
				yield return _createChefStateFunc.Invoke(new ChefState.Parameters(processedRewards, feedpostModel));
			}
		}

		private static IReadOnlyCollection<RewardModel> GetChefIngredientsRewards(RoundSummaryContext context) =>
			context.RewardsToDispatch
				.Where(r => r.Type == RewardType.ChefIngredient && r.Amount > 0)
				.ToArray();

		private static FeedpostModel GetFeedpostModel(IReadOnlyCollection<RewardModel> rewards)
		{
			RewardModel reward = rewards.FirstOrDefault(x => x.Options.Brag != null);
			return Feedpost.FromBragInfo(reward?.Options.Brag);
		}


		/// <summary>
		/// Example: item 5 with amounts 2 and 3, plus item 7 with amount 1 marked new, gives [7
		/// (1), 5 (5)]; OrderByDescending on a bool puts true first and is stable, so otherwise the
		/// first-seen group order stays.
		/// </summary>
		private static IReadOnlyCollection<RewardModel> GroupAndSortRewards(
			IReadOnlyCollection<RewardModel> rewards) =>
			rewards
				.GroupBy(reward => reward.ItemId)
				.Select(rewardsGroup => GetMergedRewardModel(rewardsGroup))
				.OrderByDescending(reward => reward.Options.IsNew)
				.ToArray();

		/// <summary>
		/// Only Amount is summed; every other field comes from the first reward in the group.
		/// </summary>
		private static RewardModel GetMergedRewardModel(IGrouping<int, RewardModel> rewards)
		{
			RewardModel firstReward = rewards.First();
			return new RewardModel
			{
				Amount = rewards.Sum(m => m.Amount),
				Event = firstReward.Event,
				GroupId = firstReward.GroupId,
				ItemId = firstReward.ItemId,
				Options = firstReward.Options,
				Type = firstReward.Type
			};
		}
	}
}
