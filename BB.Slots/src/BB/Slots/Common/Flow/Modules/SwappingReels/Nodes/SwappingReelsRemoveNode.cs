/*
 * Ends a reel swap during the flow. Unless the apparatus info says swapped reels are persisted, it
 * asks the reels unit to revert the swap; otherwise the swapped layout stays. The node reads no
 * spin data and completes synchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Flow.Modules.SwappingReels.Nodes
{
    internal class SwappingReelsRemoveNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly FlowTaskSource<SwappingReelsRemoveNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<SwappingReelsRemoveNode, EmptyNodeResult>.WithTask(
                (s, a, t) => s.ExecuteAsync(a, t));

        private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            if (!apparatus.Model.Info.AreSwappingReelsPersisted)
            {
                apparatus.GetReelsUnit().RevertSwap();
            }

            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }
    }
}
