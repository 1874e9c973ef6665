/*
 * Places overlay symbols on the reels once new spin data arrives. The task source chains it after
 * GetNewDataNode and runs it only if ProgressiveOverlayData is among the processed data. The
 * symbols unit then receives the overlay placements together with the reel stop indexes.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Nodes
{
    internal class ProgressiveOverlayApplyNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly FlowTaskSource<ProgressiveOverlayApplyNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<ProgressiveOverlayApplyNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => ExecuteAsync(a, p, t), PersonalProgressivePresentPredicate);

        private static Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult data, CancellationToken token)
        {
            var overlayData = data.Data.GetFirstOfType<ProgressiveOverlayData>();
            // With no overlay entries nothing is placed, but the node still completes
            // synchronously with a result built from the token state.
            if (overlayData.HasOverlay)
            {
                apparatus.GetSymbolsUnit().SetOverlaySymbols(overlayData.OverlayInfo, overlayData.ReelStopIndexes);
            }

            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }

        private static bool PersonalProgressivePresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<ProgressiveOverlayData>();
        }
    }
}
