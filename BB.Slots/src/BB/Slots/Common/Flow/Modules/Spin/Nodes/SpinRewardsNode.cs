/*
 * Settles spin-finished rewards after new data arrives. When the data holds both bonus spin and
 * bonus payline results, their combined winnings are raised through the machine events aggregator.
 * If collection-item rewards exist, rewards are claimed visibly: spin stays locked and the total
 * win meter is shown until the claim completes. Otherwise rewards are claimed silently.
 */
namespace BB.Slots.Common.Flow.Modules.Spin.Nodes
{
	using BB.Features.Models.Rewards;
	using BB.Slots.Common.Data;
	using BB.Slots.Common.Flow.Graph;
	using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
	using BB.Slots.Common.Flow.Modules.Common.Nodes;
	using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Data;
	using BB.Slots.Common.Reels;
	using BB.Slots.Common.Ui.Top;
	using BB.Slots.Common.Ui.Top.States;
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using static BB.Slots.Common.Flow.Graph.FlowTaskSource<SpinRewardsNode, BB.Slots.Common.Flow.Graph.EmptyNodeResult>;

	internal class SpinRewardsNode : IFlowNode<EmptyNodeResult>
	{
		/// <summary>
		/// No predicate is passed here, unlike the other nodes shown that follow GetNewDataNode.
		/// </summary>
		public static readonly FlowTaskSource<SpinRewardsNode, EmptyNodeResult> TaskSource =
			WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, p, t));

		private readonly ITopUiManager _topUiManager;
		private readonly ISpinManager _spinManager;
		private readonly ISlotRewardsManager _slotRewardsManager;
		private readonly MachineEventsAggregator _machineEventsAggregator;

		public SpinRewardsNode(ITopUiManager topUiManager, ISpinManager spinManager, ISlotRewardsManager slotRewardsManager, MachineEventsAggregator machineEventsAggregator)
		{
			_topUiManager = topUiManager;
			_spinManager = spinManager;
			_slotRewardsManager = slotRewardsManager;
			_machineEventsAggregator = machineEventsAggregator;
		}

		private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult dataResult,CancellationToken token)
		{
			var bonusData = dataResult.Data.GetFirstOfTypeOrDefault<BonusSpinResultData>();
			var paylineData = dataResult.Data.GetFirstOfTypeOrDefault<BonusPaylineData>();

			// Both results must be present; bonus winnings of 500 plus payline coins of 120 raise
			// 620.
			if (bonusData != null&&paylineData!=null)
				_machineEventsAggregator.BonusWinningsAdded.Raise(bonusData.BonusWinnings+paylineData.CoinsWon);
			
			bool shouldCollectRewards = _slotRewardsManager.HasTypedRewards(RewardEvent.SpinFinished, RewardType.CollectionItem);

			if (shouldCollectRewards)
			{
				// Spin stays locked for the whole claim; the finally block releases it even if the
				// claim throws.
				_spinManager.LockSpin();
				try
				{
					// Edits a copy of the current top UI state and pushes it back, so the total
					// win meter is visible while rewards are claimed.
					var topUiState = _topUiManager.CopyActualTopUiState(apparatus);
					topUiState.TotalWinMeterState.IsVisible = true;
					_topUiManager.UpdateTopUiState(apparatus, topUiState);
					await _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.Spin, RewardEvent.SpinFinished);
				}
				finally
				{
					_spinManager.ReleaseSpin();
				}
			}
			else
			{
				_slotRewardsManager.ClaimRewardsSilent(RewardEvent.SpinFinished);
			}

			return EmptyNodeResult.FromTokenState(token);
		}
	}
}
