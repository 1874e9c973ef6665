/*
 * Plays animations on each reel as it stops, once new spin data is available; it runs after
 * GetNewDataNode and only when the data holds a SpinResultData. For each reel index, one task
 * first gathers that reel's animation batches and anticipation settings. It then waits for the
 * reel to stop and launches the batches, staggered by the reel's cascade delay. All reel tasks
 * share one linked cancellation token, which is cancelled once they all finish or any of them
 * fails.
 */
namespace BB.Slots.Common.Flow.Modules.ReelStopActions.Nodes
{
	using BB.Slots.Common.Flow.Graph;
	using BB.Slots.Common.Flow.Modules.Common.Data;
	using BB.Slots.Common.Flow.Modules.Common.Nodes;
	using BB.Slots.Common.Flow.Modules.ReelStopActions.Data;
	using BB.Slots.Common.Flow.Modules.ReelStopActions.Services;
	using BB.Slots.Common.Flow.Modules.Spin.Data;
	using BB.Slots.Common.Reels;
	using BB.Slots.Common.Reels.Anticipator;
	using BB.Slots.Common.Reels.Units;
	using Monosyne;
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;
	using static BB.Slots.Common.Flow.Graph.FlowTaskSource<ReelStopAnimationNode, BB.Slots.Common.Flow.Graph.EmptyNodeResult>;

	internal class ReelStopAnimationNode : IFlowNode<EmptyNodeResult>
	{
		/// <summary>
		/// Runs ExecuteAsync with the GetNewDataNode result, gated by SpinDataPresentPredicate.
		/// </summary>
		public static readonly FlowTaskSource<ReelStopAnimationNode, EmptyNodeResult> TaskSource =
			WithTask<GetNewDataNode, NewDataResult>(
				(s, a, p, t) => s.ExecuteAsync(a, p, t)
				, SpinDataPresentPredicate);

		private readonly IReelStopAnimationCollector _reelStopAnimationCollector;

		public ReelStopAnimationNode(IReelStopAnimationCollector reelStopAnimationCollector)
		{
			_reelStopAnimationCollector = reelStopAnimationCollector;
		}

		private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
		{
			var spinData = newData.Data.GetFirstOfType<SpinResultData>();

			// Linked to the incoming token, so it can be cancelled here without cancelling the
			// caller's token.
			var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(token);

			var waiters = new List<Task>();

			// One waiter per reel; reel indexes are zero-based here.
			for (int i = 0; i < spinData.ReelStopIndexes.Count; i++)
			{
				waiters.Add(WaitForStopAndAnimateAsync(apparatus, i, newData, linkedToken.Token));
			}

			try
			{
				await Task.WhenAll(waiters);
			}
			finally
			{
				// Cancelled on both success and failure, which ends any reel task still waiting on
				// the linked token.
				linkedToken.Cancel();
			}

			return EmptyNodeResult.FromTokenState(token);
		}

		private async Task WaitForStopAndAnimateAsync(IApparatus apparatus, int index,
			NewDataResult newData, CancellationToken token)
		{
			var spinData = newData.Data.GetFirstOfType<SpinResultData>();

			// Stopped strips are built from every stop index, and only this reel's entry is used.
			var strips = apparatus.GetReelsUnit().GetStoppedStrips(spinData.ReelStopIndexes);

			var symbols = strips[index];

			// Batches are collected before the wait, so only the launch remains once the reel
			// stops.
			var animBatches = _reelStopAnimationCollector.CollectAnimationsByReelId(apparatus, index, symbols, newData.Data);

			// Anticipation data is keyed by one-based reel id, so index 0 looks up id 1; the
			// result is null when there is no SpinAnticipationData or no entry for this reel.
			var anticipationData = newData.Data.GetFirstOfTypeOrDefault<SpinAnticipationData>()?.GetDataByReelId(index + 1);

			await apparatus.GetSpinUnit().WaitForReelStopAsync(index, token);

			if (!token.IsCancellationRequested)
			{
				var tasks = new List<Task>();
				int offset = 0;

				foreach (var animBatch in animBatches)
				{
					// Batch n starts after CascadeDelay × n; a delay of 100 gives 0, 100, 200.
					// Without anticipation data, every batch starts with delay 0.
					tasks.Add(StartAnticipationAnimationAsync(apparatus, token, (anticipationData?.CascadeDelay).GetValueOrDefault() * offset, animBatch));

					offset++;
				}

				await Task.WhenAll(tasks);
			}
		}

		private async Task StartAnticipationAnimationAsync(IApparatus apparatus, CancellationToken token, int delay,
			ReelsAnimationBatch anticipationBatch)
		{
			await GameTimer.Wait(delay, apparatus.Pulse, token);

			// Skips the animation if cancellation arrived during the delay.
			if (token.IsCancellationRequested)
				return;

			await apparatus.GetAnimationUnit().StartAnimationAsync(anticipationBatch, token);

		}

		private static bool SpinDataPresentPredicate(NewDataResult newData)
		{
			return newData.Data.IsPresent<SpinResultData>();
		}
	}
}
