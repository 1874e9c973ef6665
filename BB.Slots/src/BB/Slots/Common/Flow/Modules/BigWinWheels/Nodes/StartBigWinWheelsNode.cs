/*
 * A flow node that runs after the new-data node and, when the processed data holds wheels start or
 * restore data but no bonus spin result, composes a start-wheels event. It then sends that event
 * to the slot state machine and waits for it to finish.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Data;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Nodes
{
    internal class StartBigWinWheelsNode : IFlowNode<EmptyNodeResult>, IFlowNode
    {
        private readonly ISlotStateMachine _slotStateMachine;

        public StartBigWinWheelsNode(ISlotStateMachine slotStateMachine)
        {
            _slotStateMachine = slotStateMachine;
        }
        
        /// <summary>
        /// The node is chained after GetNewDataNode and receives its NewDataResult, but only when
        /// the predicate passes.
        /// </summary>
        public static readonly FlowTaskSource<StartBigWinWheelsNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<StartBigWinWheelsNode, EmptyNodeResult>
                .WithTask<GetNewDataNode, NewDataResult>(
                    func: (node, apparatus, data, token) => node.ExecuteAsync(data, token),
                    predicate: BigWinWheelsDataPresentPredicate);

        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult newData, CancellationToken token)
        {
            // If composing fails, no event is sent and the node still completes.
            if (DefaultSlotEventsComposer.TryComposeBigWinWheelsStart(newData.Data, out IStartBigWinWheelsEvent evt))
            {
                await _slotStateMachine.SendEventAsync(evt);
            }

            // The returned result reflects only the token's state, whether or not an event was
            // sent.
            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// Bonus spin data blocks the node even when wheels data is present. For example, a result
        /// holding both BonusSpinResultData and BigWinWheelsStartData gives false.
        /// </summary>
        private static bool BigWinWheelsDataPresentPredicate(NewDataResult newData) =>
            !newData.Data.IsPresent<BonusSpinResultData>() && 
            (newData.Data.IsPresent<BigWinWheelsStartData>() || 
             newData.Data.IsPresent<BigWinWheelsRestoreData>());
    }
}
