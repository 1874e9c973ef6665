/*
 * Runs the big win popup as a state of the slot state machine. On entry it makes sure the
 * apparatus is active; if it is not, it starts regular spins and waits for the apparatus run
 * event. It then shows the popup through the popup service and finally sends StopBigWinEvent to
 * the parent state. Leaving the state does no work.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Events;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Services;
using BB.Slots.Common.Flow.Modules.Spin.States;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Flow.StateMachine.States;
using BB.Slots.Common.Reels;
using Core.Utils;
using Monosyne.Events;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.States
{
    internal class BigWinState : SlotState<IStartBigWinEvent, IStopBigWinEvent>
    {
        private readonly IBigWinPopupService _bigWinPopupService;
        private readonly IApparatusManager _apparatusManager;
        private readonly ISlotDataModelsHolder _slotDataModelsHolder;
        private readonly MachineEventsAggregator _machineEventsAggregator;

        public BigWinState(IBigWinPopupService bigWinPopupService, IApparatusManager apparatusManager, ISlotDataModelsHolder slotDataModelsHolder, MachineEventsAggregator machineEventsAggregator)
        {
            _bigWinPopupService = bigWinPopupService;
            _apparatusManager = apparatusManager;
            _slotDataModelsHolder = slotDataModelsHolder;
            _machineEventsAggregator = machineEventsAggregator;
        }

        protected override async Task OnEnteredAsync(IStartBigWinEvent enterEvent)
        {
            // if Apparatus not active, start it and wait to be able proceed with the win popup
            if (!_apparatusManager.IsApparatusActive)
            {
                // The wait is set up before the event below is sent; sending first could let
                // ApparatusRun fire with no handler attached.
                var apparatusRunTask = TaskUtils.OperationResultFromEvent<IApparatus>(
                    handler => _machineEventsAggregator.ApparatusRun.Subscribe(handler),
                    handler => _machineEventsAggregator.ApparatusRun.Unsubscribe(handler),
                    Token);

                ParentState.SendEvent(DefaultSlotEventsComposer.ComposeRegularSpinsEvent(_slotDataModelsHolder.CurrentFlowData) as Event);

                var result = await apparatusRunTask;

                // If the wait is cancelled, the popup is skipped and StopBigWinEvent is not sent.
                if (result.IsCancelled)
                {
                    return;
                }
            }

            await _bigWinPopupService.ShowBigWinAsync(enterEvent.Data, Token);
            
            // Sent only after the popup service call has finished, including any sharing it
            // performs.
            ParentState.SendEvent(new StopBigWinEvent());
        }

        protected override Task OnExitAsync(IStopBigWinEvent exitEvent)
        {
            return TaskUtils.CompletedTask;
        }
    }
}
