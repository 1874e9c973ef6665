/*
 * Closes out a spin pass once new spin data has arrived from GetNewDataNode. It first ends the
 * current bonus or gifted spin. If the last bonus spin has just ended, it hands control to the
 * slot state machine by sending one event composed from the spin data, and returns Canceled.
 * Otherwise it rebuilds the bottom UI into a ready-to-spin state and returns Success.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Events;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
using BB.Slots.Common.Flow.Modules.PickGame.Events;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;
using Core;
using Core.Events;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.Common.Nodes
{
    internal class FinishPassNode : IFlowNode<EmptyNodeResult>
    {
        #region -- Fields --

        /// <summary>
        /// Chains this node after GetNewDataNode. The lambda passes the apparatus and that node's
        /// NewDataResult into ExecuteAsync, and the token goes unused.
        /// </summary>
        public static readonly IFlowTaskSource<FinishPassNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<FinishPassNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p)
            );

        private readonly ISlotStateMachine _slotStateMachine;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly IBottomUiManager _bottomUiManager;

        #endregion


        #region -- Constructors --

        public FinishPassNode(
            ISlotStateMachine slotStateMachine,
            ISlotStateProvider slotStateProvider,
            IBottomUiManager bottomUiManager
        )
        {
            _slotStateMachine = slotStateMachine;
            _slotStateProvider = slotStateProvider;
            _bottomUiManager = bottomUiManager;
        }

        #endregion


        #region -- Implementation --

        private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData)
        {
            bool isFreespinsEnd = false;

            // Bonus spins take priority, so gifted spins are ended only when no bonus run is
            // active. IsLastSpin is read before EndSpin is called, so it describes the spin that
            // just finished.
            if (_slotStateProvider.BonusSpins.IsActive)
            {
                isFreespinsEnd = _slotStateProvider.BonusSpins.IsLastSpin;
                _slotStateProvider.BonusSpins.EndSpin();
            }
            else if (_slotStateProvider.GiftedSpins.IsActive)
            {
                _slotStateProvider.GiftedSpins.EndSpin();
            }

            if (isFreespinsEnd)
            {
                // Events are tried in a fixed order: pick game, then big win wheels, then big win,
                // and otherwise the regular spins event, so exactly one event is sent.
                if (DefaultSlotEventsComposer.TryComposePickGameStart(newData.Data, out IStartPickGameEvent pickGameEvent))
                {
                    _slotStateMachine.SendEvent(pickGameEvent);
                }
                else if (DefaultSlotEventsComposer.TryComposeBigWinWheelsStart(newData.Data, out IStartBigWinWheelsEvent wheelsEvent))
                {
                    _slotStateMachine.SendEvent(wheelsEvent);
                }
                else
                {
                    if (DefaultSlotEventsComposer.TryComposeBigWinEvent(newData.Data, out StartBigWinEvent bigWinEvent))
                    {
                        _slotStateMachine.SendEvent(bigWinEvent);
                    }
                    else
                    {
                        _slotStateMachine.SendEvent(DefaultSlotEventsComposer.ComposeRegularSpinsEvent(newData.Data));
                    }
                }

                // Returning here skips the bottom UI reset below, so the UI is not switched to
                // ready-to-spin when free spins end.
                return Task.FromResult(EmptyNodeResult.Canceled);
            }

            // The new state starts from a copy of the current one and keeps the bet tier panel's
            // visibility.
            BottomUiState bottomUiState = _bottomUiManager.CopyActualBottomUiState(apparatus);
            var newBottomUiState = new BottomUiStateBuilder(bottomUiState)
                .FromSlotState(_slotStateProvider)
                .ReadyToSpin(bottomUiState.BetTierPanelState.IsVisible)
                .Build();
            _bottomUiManager.UpdateBottomUiState(apparatus, newBottomUiState);

            return Task.FromResult(EmptyNodeResult.Success);
        }

        #endregion
    }
}
