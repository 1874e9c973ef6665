/*
 * Builds the ordered round-summary states for the obstacle trail from the provider's summary
 * model. The order is collected tools, then completed-obstacle rewards, then one state per shown
 * level, then reward dispatch. Each state comes from an injected factory delegate and is emitted
 * only when its part of the model has entries. Create is an iterator, so nothing is read until the
 * caller enumerates, and a null model yields an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary
{
	internal class ObstacleTrailStatesFactory : IRoundSummaryStatesSetFactory
	{
		private readonly IObstacleTrailInfoProvider _obstacleTrailInfoProvider;
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

		private readonly
			System.Func<ObstacleTrailCollectedToolsState.Parameters, ObstacleTrailCollectedToolsState>
			_createCollectedToolsStateFunc;

		private readonly
			System.Func<ObstacleTrailObstacleRewardsState.Parameters, ObstacleTrailObstacleRewardsState>
			_createCompletedObstaclesStateFunc;

		private readonly
			System.Func<ObstacleTrailLevelRewardsState.Parameters, ObstacleTrailLevelRewardsState>
			_createCompletedLevelStateFunc;

		private readonly
			System.Func<RoundSummaryStateParameters, ObstacleTrailRewardsDispatcherState>
			_createRewardsDispatcherStateFunc;

		public ObstacleTrailStatesFactory(
			IObstacleTrailInfoProvider obstacleTrailInfoProvider,
			IBffModuleInfoProvider bffModuleInfoProvider,
			System.Func<ObstacleTrailCollectedToolsState.Parameters, ObstacleTrailCollectedToolsState>
				createCollectedToolsStateFunc,
			System.Func<ObstacleTrailObstacleRewardsState.Parameters, ObstacleTrailObstacleRewardsState>
				createCompletedObstaclesStateFunc,
			System.Func<ObstacleTrailLevelRewardsState.Parameters, ObstacleTrailLevelRewardsState>
				createCompletedLevelStateFunc,
			System.Func<RoundSummaryStateParameters, ObstacleTrailRewardsDispatcherState>
				createRewardsDispatcherStateFunc)
		{
			_obstacleTrailInfoProvider = obstacleTrailInfoProvider;
			_bffModuleInfoProvider = bffModuleInfoProvider;
			_createCollectedToolsStateFunc = createCollectedToolsStateFunc;
			_createCompletedObstaclesStateFunc = createCompletedObstaclesStateFunc;
			_createCompletedLevelStateFunc = createCompletedLevelStateFunc;
			_createRewardsDispatcherStateFunc = createRewardsDispatcherStateFunc;
		}

		public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
		{
			var summaryModel = _obstacleTrailInfoProvider.SummaryModel;
			// A null summary model ends the sequence before any state is created.
			if (summaryModel == null)
			{
				yield break;
			}

			if (summaryModel.CollectedTools.Any())
			{
				// Tools of the same type are summed into one entry and sorted by type. For
				// example, types 3, 1, 3 with amounts 5, 2, 4 become type 1 with 2, then type 3
				// with 9.
				var collectedTools = summaryModel.CollectedTools
					.GroupBy(tool => tool.ToolType)
					.Select(toolsGrouping => MergeToolsIntoOne(toolsGrouping))
					.OrderBy(tool => tool.ToolType)
					.ToArray();
				yield return _createCollectedToolsStateFunc(new ObstacleTrailCollectedToolsState.Parameters(
					_bffModuleInfoProvider.SelectedModeIndex,
					summaryModel.BingosCount,
					collectedTools
				));
			}
			if (summaryModel.ShowingCompletedObstaclesRewards.Any())
			{
				yield return _createCompletedObstaclesStateFunc(new ObstacleTrailObstacleRewardsState.Parameters(
					summaryModel.ShowingCompletedObstaclesRewards
				));
			}
			if (summaryModel.ShowingLevels.Any())
			{
				// Each shown level gets its own state with its number and rewards, so three levels
				// produce three consecutive states in list order.
				foreach (var levelModel in summaryModel.ShowingLevels)
				{
					yield return _createCompletedLevelStateFunc(new ObstacleTrailLevelRewardsState.Parameters(
						levelModel.Number,
						levelModel.Rewards
					));
				}
			}
			// Reward dispatch is always the last state yielded, after every display state.
			if (summaryModel.RewardsToDispatch.Any())
			{
				yield return _createRewardsDispatcherStateFunc(new RoundSummaryStateParameters(
					summaryModel.RewardsToDispatch
				));
			}
		}

		/// <summary>
		/// Sums Amount across one group. The group's key and First().ToolType are the same type,
		/// and a GroupBy group always has at least one element, so First cannot fail here.
		/// </summary>
		private static ObstacleTrailToolModel MergeToolsIntoOne(IGrouping<int, ObstacleTrailToolModel> toolsGrouping)
		{
			int amount = toolsGrouping.Sum(reward => reward.Amount);
			return new ObstacleTrailToolModel(
				toolsGrouping.First().ToolType,
				amount
			);
		}
	}
}
