/*
 * Bridges new spin data to the pick-game state: when that data carries a scatter, wheel bonus or
 * mini game start or restore record and no bonus spin result, the node composes a pick-game start
 * event and sends it to the slot state machine. TaskSource ties the node to the output of
 * GetNewDataNode, so ExecuteAsync runs only after that node and only when the predicate passes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PickGame.Data;
using BB.Slots.Common.Flow.Modules.PickGame.Events;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Reels;
using Core;

namespace BB.Slots.Common.Flow.Modules.PickGame.Nodes
{
    internal class StartPickGameNode : IFlowNode<EmptyNodeResult>
    {
        private readonly ISlotStateMachine _slotStateMachine;

        public StartPickGameNode(ISlotStateMachine slotStateMachine)
        {
            _slotStateMachine = slotStateMachine;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult newData, CancellationToken token)
        {
            // The composer can still decline even though the predicate passed; then no event is
            // sent and the node simply completes.
            if (DefaultSlotEventsComposer.TryComposePickGameStart(newData.Data, out IStartPickGameEvent startEvent))
            {
                await _slotStateMachine.SendEventAsync(startEvent);
            }

            // The result is built from the token, so a cancellation that happened during the send
            // is passed on to the rest of the flow.
            return EmptyNodeResult.FromTokenState(token);

        }

        public static readonly FlowTaskSource<StartPickGameNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<StartPickGameNode, EmptyNodeResult>
                .WithTask<GetNewDataNode, NewDataResult>(
                    (s, a, p, t) =>
                        s.ExecuteAsync(p, t), PickGameDataPresentPredicate);

        private static bool PickGameDataPresentPredicate(NewDataResult newData)
        {
            return !Utils.IsPresent<BonusSpinResultData>(newData.Data) &&
                  (Utils.IsPresent<ScatterGameStartData>(newData.Data) ||
                   Utils.IsPresent<ScatterGameRestoreData>(newData.Data) ||
                   Utils.IsPresent<WheelBonusStartData>(newData.Data) ||
                   Utils.IsPresent<WheelBonusRestoreData>(newData.Data) ||
                   Utils.IsPresent<MiniGameStartData>(newData.Data) ||
                   Utils.IsPresent<MiniGameRestoreData>(newData.Data));
        }
    }
}
