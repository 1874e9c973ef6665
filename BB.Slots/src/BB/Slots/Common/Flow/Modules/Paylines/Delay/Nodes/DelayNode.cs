/*
 * Adds a pause while autospins or bonus spins run and the new spin data has no PaylineData. The
 * task source runs ExecuteAsync after GetNewDataNode only in that case. During the pause the
 * bottom UI is set to its ready-to-spin state. A spin click ends the pause early and marks the
 * next spin as a one-time start.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Bottom.States;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.Paylines.Delay.Nodes
{
    internal class DelayNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly FlowTaskSource<DelayNode, EmptyNodeResult> TaskSource = FlowTaskSource<DelayNode, EmptyNodeResult>
            .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, t), PaylinesAbsentPredicate);
        
        private readonly IBottomUiManager _bottomUiManager;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly ISpinManager _spinManager;
        private readonly MachineEventsAggregator _eventsAggregator;

        public DelayNode(IBottomUiManager bottomUiManager, ISlotStateProvider slotStateProvider, ISpinManager spinManager, MachineEventsAggregator eventsAggregator)
        {
            _bottomUiManager = bottomUiManager;
            _slotStateProvider = slotStateProvider;
            _spinManager = spinManager;
            _eventsAggregator = eventsAggregator;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            // Outside autospins and bonus spins there is no pause, and the result is built
            // straight from the token.
            if (_slotStateProvider.IsAutospins || _slotStateProvider.BonusSpins.IsActive)
            {
                BottomUiState beforeState = _bottomUiManager.CopyActualBottomUiState(apparatus);
                // Keeps the bet tier panel as visible or hidden as it is now.
                BottomUiState readyToSpinState = new BottomUiStateBuilder(beforeState).FromSlotState(_slotStateProvider)
                    .ReadyToSpin(beforeState.BetTierPanelState.IsVisible)
                    .Build();
                
                _bottomUiManager.UpdateBottomUiState(apparatus, readyToSpinState);
                
                // A linked source lets the node cancel whichever of the delay and the click wait
                // is still running without cancelling the caller's token.
                var combinedSource = CancellationTokenSource.CreateLinkedTokenSource(token);
                // The delay starts before any wait for a suspended spin manager, so time spent
                // suspended counts toward the delay.
                var delayTask = apparatus.DelayAsync(combinedSource.Token);

                // Waits for the spin manager only while spins are suspended; otherwise it goes on
                // at once.
                await (_spinManager.IsSuspended ? _spinManager.WaitAsync() : Task.CompletedTask);

                // After outside cancellation, skips the click wait and returns.
                if (!token.IsCancellationRequested)
                {
                    // Whichever ends first, the delay or a spin click, ends the pause; cancelling
                    // the linked source then stops the other one.
                    await Task.WhenAny(delayTask, WaitIfSpinClickedAsync(combinedSource.Token));
                    combinedSource.Cancel();
                }
            }

            return EmptyNodeResult.FromTokenState(token);
        }

        private async Task WaitIfSpinClickedAsync(CancellationToken token)
        {
            await TaskUtils.FromEvent(a => _eventsAggregator.SpinClicked.Subscribe(a), a => _eventsAggregator.SpinClicked.Unsubscribe(a), token);
            // A click during the pause records the next spin's start source as OneTime.
            _slotStateProvider.TrySetSpinStartSource(SpinStartSource.OneTime);
        }

        private static bool PaylinesAbsentPredicate(NewDataResult newData)
        {
            return !newData.Data.IsPresent<PaylineData>();
        }
    }
}
