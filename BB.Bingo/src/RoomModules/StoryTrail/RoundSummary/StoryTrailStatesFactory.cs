/*
 * Builds the StoryTrail round summary states from the info provider's SummaryModel and yields
 * nothing when that model is inactive. States come in a fixed sequence, each only when its data is
 * non-empty: the collected milestones list, then quests, then the grand rewards list, then the
 * rewards dispatcher for claim rewards. Each state is created through an injected factory
 * delegate.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.StoryTrail.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary
{
	internal class StoryTrailStatesFactory : IRoundSummaryStatesSetFactory
	{
		private readonly IStoryTrailInfoProvider _storyTrailInfoProvider;
		private readonly Func<RoundSummaryStateParameters, StoryTrailRewardsDispatcherState> _createRewardsDispatcherStateFunc;
		private readonly Func<StoryTrailQuestState.Parameters, StoryTrailQuestState> _createQuestStateFunc;
		private readonly Func<StoryTrailRewardsListState.Parameters, StoryTrailRewardsListState> _createRewardsListStateFunc;


		public StoryTrailStatesFactory(IStoryTrailInfoProvider storyTrailInfoProvider,
			Func<RoundSummaryStateParameters, StoryTrailRewardsDispatcherState> createRewardsDispatcherStateFunc,
			Func<StoryTrailQuestState.Parameters, StoryTrailQuestState> createQuestStateFunc,
			Func<StoryTrailRewardsListState.Parameters, StoryTrailRewardsListState> createRewardsListStateFunc)
		{
			_storyTrailInfoProvider = storyTrailInfoProvider;
			_createRewardsDispatcherStateFunc = createRewardsDispatcherStateFunc;
			_createQuestStateFunc = createQuestStateFunc;
			_createRewardsListStateFunc = createRewardsListStateFunc;
		}


		public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
		{
			// Create is an iterator, so SummaryModel is first read when enumeration begins, not
			// when Create is called.
			if (!_storyTrailInfoProvider.SummaryModel.IsActive)
				yield break;


			if (_storyTrailInfoProvider.SummaryModel.Milestones.Count > 0)
			{
				// Rewards from all milestones are flattened into one list. For example, two
				// milestones with 2 and 3 rewards give a list of 5.
				yield return _createRewardsListStateFunc.Invoke(new StoryTrailRewardsListState.Parameters(_storyTrailInfoProvider.SummaryModel.Milestones.SelectMany(m => m.Rewards).ToList(), StoryTrailSummaryRewardsListStateType.CollectedMilestones));
			}

			if (_storyTrailInfoProvider.SummaryModel.Quests.Count > 0)
			{
				yield return _createQuestStateFunc.Invoke(new StoryTrailQuestState.Parameters(_storyTrailInfoProvider.SummaryModel.Quests));
			}

			if (_storyTrailInfoProvider.SummaryModel.GrandRewards.Count > 0)
			{
				yield return _createRewardsListStateFunc.Invoke(new StoryTrailRewardsListState.Parameters(_storyTrailInfoProvider.SummaryModel.GrandRewards, StoryTrailSummaryRewardsListStateType.GrandRewards));
			}

			if (_storyTrailInfoProvider.SummaryModel.ClaimRewards.Any())
			{
				// Unlike the list states, which get an empty base array, the dispatcher receives
				// the claim rewards through the base RoundSummaryStateParameters.
				yield return _createRewardsDispatcherStateFunc.Invoke(new RoundSummaryStateParameters(_storyTrailInfoProvider.SummaryModel.ClaimRewards));
			}
		}
	}
}
