/*
 * Closes out a run of gifted spins after the last one plays, unless bonus spins are still active.
 * It ends the gifted-spin state, drops any bet override, restores the bottom panel to its normal
 * spin look and switches autospins off. In every other case it does nothing, and the result only
 * reflects whether the token was cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;

namespace BB.Slots.Common.Flow.Modules.GiftedSpin.Nodes
{
	internal class FinishGiftedSpinsNode : IFlowNode<EmptyNodeResult>
	{
		/// <summary>
		/// Adapts ExecuteAsync to the flow graph so the module component can register this node.
		/// </summary>
		public static readonly FlowTaskSource<FinishGiftedSpinsNode, EmptyNodeResult> TaskSource = FlowTaskSource<FinishGiftedSpinsNode, EmptyNodeResult>.WithTask(async (s, a, t) => await s.ExecuteAsync(a, t));

		private readonly ISlotStateProvider _slotStateProvider;

		private readonly IBettingManager _bettingManager;

		private readonly IBottomUiManager _bottomUiManager;

		public FinishGiftedSpinsNode(ISlotStateProvider slotStateProvider, IBettingManager bettingManager, IBottomUiManager bottomUiManager)
		{
			_slotStateProvider = slotStateProvider;
			_bettingManager = bettingManager;
			_bottomUiManager = bottomUiManager;
		}

		private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
		{
			if (!_slotStateProvider.BonusSpins.IsActive && _slotStateProvider.GiftedSpins.IsLastSpin)
			{
				_slotStateProvider.GiftedSpins.EndSpin();
				if (_bettingManager.ActiveBet.IsOverridden)
				{
					_bettingManager.RemoveBetOverride();
				}
				// Copies the current bottom UI state so the untouched parts keep their values. The
				// edited copy takes effect only through UpdateBottomUiState.
				BottomUiState betTierPanelState = _bottomUiManager.CopyActualBottomUiState(apparatus);
				betTierPanelState.BetTierPanelState.IsVisible = true;
				betTierPanelState.BetTierButtonState.ShowGiftedSpins = false;
				betTierPanelState.SpinStopButtonState.ShowGiftedSpins = false;
				betTierPanelState.AutoSpinButtonState.InternalState = SpinStopButtonInternalState.Spin;
				_bottomUiManager.UpdateBottomUiState(apparatus, betTierPanelState);
				if (_slotStateProvider.IsAutospins)
				{
					_slotStateProvider.IsAutospins = false;
				}
			}
			return Task.FromResult(EmptyNodeResult.FromTokenState(token));
		}
	}
}
