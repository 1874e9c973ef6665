/*
 * The slot state that runs big win wheels, either starting them fresh or restoring them, and waits
 * for their spin result. It feeds that result back through the slot requestor and claims the
 * rewards that follow the wheels. It then hands control to regular spins with the newly processed
 * data. Cancellation at any await leaves the state without claiming rewards or sending the next
 * event.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Services;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Flow.StateMachine.States;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Features.Models.Rewards;
using Core;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.States
{
    internal class BigWinWheelsState : SlotState<IStartBigWinWheelsEvent, IStopBigWinWheelsEvent>
    {
        private readonly IBigWinWheelsLauncher _bigWinWheelsLauncher;
        private readonly ISlotRequestor _slotRequestor;
        private readonly ISlotRewardsManager _slotRewardsManager;

        public BigWinWheelsState(
            System.Func<IBigWinWheelsLauncher> bigWinWheelsLauncher, 
            ISlotRequestor slotRequestor, 
            ISlotRewardsManager slotRewardsManager)
        {
            // The launcher factory is invoked once, here, and the same launcher is kept for every
            // entry.
            _bigWinWheelsLauncher = bigWinWheelsLauncher();
            _slotRequestor = slotRequestor;
            _slotRewardsManager = slotRewardsManager;
        }

        protected override async Task OnEnteredAsync(IStartBigWinWheelsEvent enterEvent)
        {
            OperationResult<SpinResultModel> wheelsSpinResult;
            // Start data takes priority; restore data is used only when no start data is set.
            if (enterEvent.BwwStartData != null)
            {
                wheelsSpinResult = await _bigWinWheelsLauncher.LaunchBigWheelsAsync(enterEvent.BwwStartData);
            }
            else
            {
                wheelsSpinResult = await _bigWinWheelsLauncher.RestoreBigWheelsAsync(enterEvent.BwwRestoreData);
            }

            // A cancelled wheels run returns early: there is no request, no reward claim and no
            // transition.
            if (wheelsSpinResult.IsCancelled)
                return;

            // The wheels outcome is processed as an external spin result, producing the new data
            // that the regular spins event is built from.
            var newDataOperationResult = await _slotRequestor.ProcessExternalSpinResultAsync(wheelsSpinResult.Result, Token);

            if (newDataOperationResult.IsCancelled || Token.IsCancellationRequested)
                return;

            // Rewards are claimed only after the external spin result has been processed
            // successfully and the token is still live.
            _slotRewardsManager.ClaimRewards(
                SlotRewardsProcessingParams.AfterBigWheels, 
                RewardEvent.BigWheelsFinished,
                RewardEvent.SpinFinished,
                RewardEvent.FlowFinished, 
                RewardEvent.FlowResumed);

            // The composed event is cast to the framework event type before being sent to the
            // parent state.
            ParentState.SendEvent(DefaultSlotEventsComposer.ComposeRegularSpinsEvent(newDataOperationResult.Result) as Monosyne.Events.Event);
        }

        /// <summary>
        /// Exiting needs no cleanup and completes at once.
        /// </summary>
        protected override Task OnExitAsync(IStopBigWinWheelsEvent enterEvent) => TaskUtils.CompletedTask;
    }
}
