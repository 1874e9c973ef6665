/*
 * Flow node that runs after new spin data arrives, but only when that data has both SpinResultData
 * and WildReelsV2Data. It finds the reel for each wild cell group and starts stopping all those
 * reels together at their final stop indexes, with no anticipation. It finishes once every stop
 * has completed.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Reels.Units;

namespace BB.Slots.Common.Flow.Modules.WildReels.V2.Nodes
{
	internal class WildReelsV2Node : IFlowNode<EmptyNodeResult>
	{
		public static readonly FlowTaskSource<WildReelsV2Node, EmptyNodeResult> TaskSource
			= FlowTaskSource<WildReelsV2Node, EmptyNodeResult>
				.WithTask<GetNewDataNode, NewDataResult>(
					(s, a, p, t) => s.ExecuteAsync(a, p, t),
					WildReelsPresentPredicate);

		private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
		{
			// GetFirstOfType is used without a null check because WildReelsPresentPredicate has
			// already required both data types.
			var spinResultData = newData.Data.GetFirstOfType<SpinResultData>();
			var wildData = newData.Data.GetFirstOfType<WildReelsV2Data>();
			var tasks = new System.Collections.Generic.List<Task>();
			foreach (var cellGroup in wildData.WildCellGroups)
			{
				// A cell group id maps to a reel index, which also picks that reel's entry in
				// ReelStopIndexes.
				var reelIndex = apparatus.GetReelsUnit().GetReelIndexByCellGroupId(cellGroup);
				tasks.Add(apparatus.GetSpinUnit().StopReelAndWaitAsync(reelIndex, spinResultData.ReelStopIndexes[reelIndex],
					ReelAnticipationInfo.NoAnticipation, false, token));
			}
			// An empty WildCellGroups list adds no tasks, so the wait completes at once.
			await Task.WhenAll(tasks);
			return EmptyNodeResult.FromTokenState(token);
		}

		private static bool WildReelsPresentPredicate(NewDataResult newData)
		{
			return newData.Data.IsPresent<SpinResultData>() &&
			       newData.Data.IsPresent<WildReelsV2Data>();
		}
	}
}
