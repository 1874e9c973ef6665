/*
 * Idle-phase node that follows IdleNode and runs the out-of-coins flow. It stops autospin, then
 * shows either the free-spins-forever offer or the standard out-of-coins popup. It explains when
 * the balance is still below the minimal bet and then re-enables the bet buttons. The token is
 * checked between steps, so a cancelled flow returns Canceled before the UI is touched.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Views;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Features.FreeSpinsForever;
using Core.Events;
using Monosyne.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.Common.Nodes
{
    internal class OutOfCoinsNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IBottomUiManager _uiManager;
        private readonly ISlotStateProvider _stateProvider;
        private readonly MachineEventsAggregator _aggregator;
        private readonly IOutOfCoinsPopupFactory _popupFactory;
        private readonly ISlotUserSession _session;
        private readonly IBettingManager _bettingManager;
        private readonly IFreeSpinsForeverCoinsManager _freeSpinsForeverCoinsManager;

        /// <summary>
        /// Built on IdleNode's IdleResult: the task gets the apparatus and token, and the predicate
        /// is evaluated on that idle result.
        /// </summary>
        public static readonly IFlowTaskSource<OutOfCoinsNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<OutOfCoinsNode, EmptyNodeResult>.WithTask<IdleNode, IdleResult>(
                (s, a, p, t) => s.ExecuteAsync(a, t),
                SpinAbortedPredicate);

        public OutOfCoinsNode(
            IBottomUiManager uiManager,
            ISlotStateProvider stateProvider,
            MachineEventsAggregator aggregator,
            IOutOfCoinsPopupFactory popupFactory,
            ISlotUserSession session,
            IBettingManager bettingManager,
            IFreeSpinsForeverCoinsManager freeSpinsForeverCoinsManager)
        {
            _uiManager = uiManager;
            _stateProvider = stateProvider;
            _aggregator = aggregator;
            _popupFactory = popupFactory;
            _session = session;
            _bettingManager = bettingManager;
            _freeSpinsForeverCoinsManager = freeSpinsForeverCoinsManager;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            //stop Autospin
            _aggregator.AutoSpinStopClicked.Raise();

            // Check Free Spins Forever flow
            if (_freeSpinsForeverCoinsManager.IsFeatureAvailable && _freeSpinsForeverCoinsManager.IsBalanceLessThanThreshold)
            {
                // Inside the feature branch this popup is optional, so the offer below can appear
                // without it.
                if (_freeSpinsForeverCoinsManager.ShouldShowOutOfCoinsPopup)
                {
                    await _popupFactory.ShowOutOfCoinsPopupAsync();
                }

                if (token.IsCancellationRequested)
                {
                    return EmptyNodeResult.Canceled;
                }

                // Read again after the popup, so a balance that has reached the threshold in the
                // meantime skips the offer and goes on to the common checks.
                if (_freeSpinsForeverCoinsManager.IsBalanceLessThanThreshold)
                {
                    // The impression is adjusted before the offer popup, then coins are requested.
                    // A cancelled request ends the node as Canceled.
                    _freeSpinsForeverCoinsManager.AdjustImpression();
                    await _popupFactory.ShowFreeSpinsForeverPopupAsync();

                    var freeSpinForeverCoinResult = await _freeSpinsForeverCoinsManager.GetFreeSpinsForeverCoinsAsync();
                    if (freeSpinForeverCoinResult.IsCancelled)
                    {
                        return EmptyNodeResult.Canceled;
                    }
                }
            }
            else
            {
                // Standard flow
                await _popupFactory.ShowOutOfCoinsPopupAsync();
            }

            if (token.IsCancellationRequested)
            {
                return EmptyNodeResult.Canceled;
            }

            // The comparison is strict. With a minimal total bet of 1000, a balance of 400 shows
            // the explanation, while a balance of 1000 does not.
            if (_bettingManager.MinimalTotalBet > _session.Balance)
            {
                await _popupFactory.ShowOutOfCoinsExplanationPopupAsync();
                if (token.IsCancellationRequested)
                {
                    return EmptyNodeResult.Canceled;
                }
            }

            // The autospin flag is cleared. The bottom UI is edited on a copy that is then
            // applied, with max bet and both bet step buttons enabled.
            _stateProvider.IsAutospins = false;
            BottomUiState state = _uiManager.CopyActualBottomUiState(apparatus);
            state.MaxBetButtonState.IsDisabled = false;
            state.BetDecreaseButtonState.IsDisabled = false;
            state.BetIncreaseButtonState.IsDisabled = false;
            _uiManager.UpdateBottomUiState(apparatus, state);

            // If the token fired after the last check, the result still reports cancellation.
            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// True when the idle result did not start a spin.
        /// </summary>
        private static bool SpinAbortedPredicate(IdleResult idleResult) => !idleResult.StartSpin;
    }
}
