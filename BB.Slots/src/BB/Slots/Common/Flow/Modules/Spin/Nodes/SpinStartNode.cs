/*
 * Starts a spin when the idle node reports a spin request. It first updates the top and bottom UI
 * for the spinning state. On a bonus spin it consumes one bonus spin; on a regular spin it clears
 * the win meter and consumes a gifted spin if any are active. It then undims the reels, turns off
 * the anim layer and aborts running animations. Finally it raises SpinStarted and waits for both
 * the reel start and the acceleration to complete.
 */
namespace BB.Slots.Common.Flow.Modules.Spin.Nodes
{
	using BB.Slots.Common.Data;
	using BB.Slots.Common.Flow.Graph;
	using BB.Slots.Common.Flow.Modules.Common.Nodes;
	using BB.Slots.Common.Reels;
	using BB.Slots.Common.Reels.Units;
	using BB.Slots.Common.Ui.Bottom;
	using BB.Slots.Common.Ui.Bottom.States;
	using BB.Slots.Common.Ui.Top;
	using BB.Slots.Common.Ui.Top.States;
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using static BB.Slots.Common.Flow.Graph.FlowTaskSource<SpinStartNode, BB.Slots.Common.Flow.Graph.EmptyNodeResult>;

	internal class SpinStartNode : IFlowNode<EmptyNodeResult>
	{
		public static readonly IFlowTaskSource<SpinStartNode, EmptyNodeResult> TaskSource =
			WithTask<IdleNode, IdleResult>((s, a, r, t) => s.ExecuteAsync(a, t), SpinStartedPredicate);

		private readonly IWinMeterAggregator _winMeterAggregator;
		private readonly ISlotStateProvider _slotStateProvider;
		private readonly IBottomUiManager _bottomUiManager;
		private readonly ITopUiManager _topUiManager;
		private readonly MachineEventsAggregator _eventsAggregator;

		public SpinStartNode(IWinMeterAggregator winMeterAggregator, ISlotStateProvider slotStateProvider, IBottomUiManager bottomUiManager, ITopUiManager topUiManager, MachineEventsAggregator eventsAggregator)
		{
			_winMeterAggregator = winMeterAggregator;
			_slotStateProvider = slotStateProvider;
			_bottomUiManager = bottomUiManager;
			_topUiManager = topUiManager;
			_eventsAggregator = eventsAggregator;
		}

		private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
		{
			bool isBonusSpin = _slotStateProvider.BonusSpins.IsActive;

			var topUiState = _topUiManager.CopyActualTopUiState(apparatus);
			// The total win meter stays visible only if it already was and this is a bonus spin; a
			// regular spin always hides it.
			topUiState.TotalWinMeterState.IsVisible &= isBonusSpin;
			topUiState.CollectionToolipState.IsVisible = false;
			_topUiManager.UpdateTopUiState(apparatus, topUiState);

			var state = new BottomUiStateBuilder(_bottomUiManager.CopyActualBottomUiState(apparatus))
				.FromSlotState(_slotStateProvider)
				.Spinning()
				.WithCustomModifier(
					s =>
					{
						// The modifier uses isBonusSpin as read before any spin is consumed below.
						if (!isBonusSpin)
						{
							s.InfoPanelState.IsVisible = true;
							s.InfoPanelState.InternalState = InfoPanelInternalState.SpinStart;
						}
					});

			_bottomUiManager.UpdateBottomUiState(apparatus, state.Build());

			// An active bonus spin takes priority: no gifted spin is used and the win meter is not
			// cleared.
			if (isBonusSpin)
			{
				_slotStateProvider.BonusSpins.UseSpin();
			}
			else
			{
				_winMeterAggregator.ClearWin();

				if (_slotStateProvider.GiftedSpins.IsActive)
				{
					_slotStateProvider.GiftedSpins.UseSpin();
				}
			}
			
			apparatus.GetSceneUnit().UnDimReels();
			apparatus.GetSceneUnit().TurnOffAnimLayer();
			apparatus.GetAnimationUnit().AbortAllAnimations();

			_eventsAggregator.SpinStarted.Raise();
			// Completes only when both the reel start and the acceleration wait have finished.
			await Task.WhenAll(
				apparatus.GetSpinUnit().StartReelsAsync(token),
				apparatus.GetSpinUnit().WaitForAccelerateAsync(token)
				);
			return EmptyNodeResult.FromTokenState(token);
		}

		private static bool SpinStartedPredicate(IdleResult idleResult)
		{
			return idleResult.StartSpin;
		}
	}
}
