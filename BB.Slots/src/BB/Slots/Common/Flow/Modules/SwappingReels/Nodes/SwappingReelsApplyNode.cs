/*
 * Applies reel swaps from a spin result to the reels. TaskSource pairs ExecuteAsync with the
 * GetNewDataNode result and with SwappingReelsPresentPredicate, which checks that
 * SwappingReelsData is present. ExecuteAsync performs every swap synchronously and returns an
 * already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.SwappingReels.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Flow.Modules.SwappingReels.Nodes
{
    internal class SwappingReelsApplyNode : IFlowNode<EmptyNodeResult>
    {
        public static readonly FlowTaskSource<SwappingReelsApplyNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<SwappingReelsApplyNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t), SwappingReelsPresentPredicate);

        private Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData,
            CancellationToken token)
        {
            // The data is read before the enabled flag is checked, so it is fetched even when
            // swapping is switched off.
            var swappingReelsData = newData.Data.GetFirstOfType<SwappingReelsData>();
            if (apparatus.Model.Info.AreSwappingReelsEnabled)
            {
                foreach (var info in swappingReelsData.ReelSwapInfo)
                {
                    // Each entry is applied in list order, one SwapReel call per entry.
                    apparatus.GetReelsUnit().SwapReel(info.CellGroupId, info.ReelId);
                }
            }

            // The result mirrors the token's state even though no awaited work ran.
            return Task.FromResult(EmptyNodeResult.FromTokenState(token));
        }

        private static bool SwappingReelsPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<SwappingReelsData>();
        }
    }
}
