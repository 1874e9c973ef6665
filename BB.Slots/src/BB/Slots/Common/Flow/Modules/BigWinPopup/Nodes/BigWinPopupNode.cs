/*
 * Decides, once new spin data arrives, whether to start the big win popup, and if so sends the big
 * win event to the slot state machine. The static task source makes the node depend on
 * GetNewDataNode and run only when its predicate accepts that node's result.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Data;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Events;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.StateMachine;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Nodes
{
    internal class BigWinPopupNode : IFlowNode<EmptyNodeResult>
    {
        /// <summary>
        /// The lambda does not use its second argument; it forwards the new-data result and the
        /// token to ExecuteAsync.
        /// </summary>
        public static readonly FlowTaskSource<BigWinPopupNode, EmptyNodeResult> TaskSource = FlowTaskSource<BigWinPopupNode, EmptyNodeResult>
            .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(p, t), BigWinPopupPresentPredicate);

        private readonly ISlotStateMachine _slotStateMachine;

        public BigWinPopupNode(ISlotStateMachine slotStateMachine)
        {
            _slotStateMachine = slotStateMachine;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult newData, CancellationToken token)
        {
            if (DefaultSlotEventsComposer.TryComposeBigWinEvent(newData.Data, out var bigWinEvent))
            {
                await _slotStateMachine.SendEventAsync(bigWinEvent);
            }

            // The returned result reflects the token state whether or not an event was composed
            // and sent.
            return EmptyNodeResult.FromTokenState(token);
        }

        private static bool BigWinPopupPresentPredicate(NewDataResult newData)
        {
            // Returns true only when BigWinPopupData is present and there is no bonus spin result,
            // mini game, scatter game or wheel bonus start data; if any of those is present, this
            // node sends nothing.
            return !newData.Data.IsPresent<BonusSpin.Data.BonusSpinResultData>()
                   && !newData.Data.IsPresent<PickGame.Data.MiniGameStartData>()
                   && !newData.Data.IsPresent<PickGame.Data.ScatterGameStartData>()
                   && !newData.Data.IsPresent<PickGame.Data.WheelBonusStartData>()
                   && newData.Data.IsPresent<BigWinPopupData>();
        }
    }
}
