/*
 * Stops the reels at the positions in the spin result once new data arrives. It sets the bottom UI
 * to ready-to-stop and builds per-reel anticipation info when SpinAnticipationData is present. It
 * then asks the spin unit to stop the reels with that info. A stop click during that call cancels
 * it and stops the reels directly. Either way, the node then waits for the full stop, sets the
 * bottom UI to stopped and raises SpinStopped.
 */
namespace BB.Slots.Common.Flow.Modules.Spin.Nodes
{
	using BB.Slots.Common.Data;
	using BB.Slots.Common.Flow.Graph;
	using BB.Slots.Common.Flow.Modules.Common.Nodes;
	using BB.Slots.Common.Flow.Modules.ReelStopActions.Data;
	using BB.Slots.Common.Flow.Modules.Spin.Data;
	using BB.Slots.Common.Reels;
	using BB.Slots.Common.Reels.Anticipator;
	using BB.Slots.Common.Reels.Units;
	using BB.Slots.Common.Ui.Bottom;
	using BB.Slots.Common.Ui.Bottom.States;
	using Monosyne;
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using static BB.Slots.Common.Flow.Graph.FlowTaskSource<SpinStopNode, BB.Slots.Common.Flow.Graph.EmptyNodeResult>;

	internal class SpinStopNode : IFlowNode<EmptyNodeResult>
	{
		public static readonly IFlowTaskSource<SpinStopNode, EmptyNodeResult> TaskSource =
			WithTask<GetNewDataNode, NewDataResult>((s, a, r, t) => s.ExecuteAsync(a, r, t)
				, NewDataReceivedPredicate);

		private readonly IBottomUiManager _bottomUiManager;
		private readonly ISlotStateProvider _slotStateProvider;
		private readonly ISymbolsProvider _symbolsProvider;
		private readonly MachineEventsAggregator _aggregator;

		public SpinStopNode(IBottomUiManager bottomUiManager, ISlotStateProvider slotStateProvider, ISymbolsProvider symbolsProvider, MachineEventsAggregator aggregator)
		{
			_bottomUiManager = bottomUiManager;
			_slotStateProvider = slotStateProvider;
			_symbolsProvider = symbolsProvider;
			_aggregator = aggregator;
		}

		private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
		{
			var state = new BottomUiStateBuilder(_bottomUiManager.CopyActualBottomUiState(apparatus))
				.FromSlotState(_slotStateProvider)
				.ReadyToStop();

			_bottomUiManager.UpdateBottomUiState(apparatus, state.Build());

			var linkedSource = CancellationTokenSource.CreateLinkedTokenSource(token);
			var spinData = newData.Data.GetFirstOfType<SpinResultData>();
			var anticipationData = newData.Data.GetFirstOfTypeOrDefault<SpinAnticipationData>();

			ReelAnticipationInfo[] reelAnticipationData;

			if (anticipationData != null)
			{
				// The array length follows the active reel strips, while the loop below fills one
				// entry per stop index.
				reelAnticipationData = new ReelAnticipationInfo[apparatus.ActiveReelStrips.Count];
				var stoppedStrips = apparatus.GetReelsUnit().GetStoppedStrips(spinData.ReelStopIndexes);

				for (int i = 0; i < spinData.ReelStopIndexes.Count; i++)
				{
					// Anticipation data is keyed by one-based reel id.
					int reelId = i + 1;
					var reel = stoppedStrips[i];

					var reelAnticipationInfo = CollectReelAnticipationInfo(anticipationData, reelId, reel);

					reelAnticipationData[i] = reelAnticipationInfo;
				}
			}
			else
			{
				// Without anticipation data, every reel gets NoAnticipation, one entry per stop
				// index.
				reelAnticipationData = Enumerable.Repeat(ReelAnticipationInfo.NoAnticipation,
					spinData.ReelStopIndexes.Count).ToArray();
			}

			// On a stop click: cancel the pending stop, show the stopped UI at once and stop the
			// reels directly at the same indexes.
			Action action = () =>
			{
				linkedSource.Cancel();
				SetBottomUiStopped(apparatus);
				apparatus.GetSpinUnit().StopReels(spinData.ReelStopIndexes);
			};

			// The handler is subscribed only while StopReelsAsync runs; the finally block
			// unsubscribes it, so later clicks do not reach this spin.
			_aggregator.StopClicked.Subscribe(action);

			try
			{
				await apparatus.GetSpinUnit().StopReelsAsync(spinData.ReelStopIndexes, reelAnticipationData, linkedSource.Token);
				// Also cancelled after a normal finish, so the linked token ends up cancelled
				// whichever way the stop ends.
				linkedSource.Cancel();
			}
			catch (OperationCanceledException)
			{
				//Ignore cancel on empty stop request
			}
			finally
			{
				_aggregator.StopClicked.Unsubscribe(action);
			}

			// Waits on the caller's token, not the linked one, so even after a stop click the
			// reels settle before SpinStopped is raised.
			await apparatus.GetSpinUnit().WaitForStopAsync(token);
			// After a stop click, this repeats the update already made in the click handler.
			SetBottomUiStopped(apparatus);
			_aggregator.SpinStopped.Raise();

			return EmptyNodeResult.FromTokenState(token);
		}

		private void SetBottomUiStopped(IApparatus apparatus)
		{
			var state = new BottomUiStateBuilder(_bottomUiManager.CopyActualBottomUiState(apparatus))
				.FromSlotState(_slotStateProvider)
				.Stopped();

			_bottomUiManager.UpdateBottomUiState(apparatus, state.Build());
		}

		/// <summary>
		/// Counts the stopped-strip symbols whose label is in the reel's anticipation labels; with
		/// labels {A} and a strip of A, B, A, hidden is 2. The symbol sound flag is set if any
		/// matching symbol has a non-empty hit sound. Reels without data get NoAnticipation.
		/// </summary>
		private ReelAnticipationInfo CollectReelAnticipationInfo(SpinAnticipationData data, int lookupReel, IReadOnlyList<ReelSymbol> strip)
		{
			var reelData = data.GetDataByReelId(lookupReel);

			if (reelData == null)
				return ReelAnticipationInfo.NoAnticipation;

			int hidden = 0;
			bool playSymbolSound = false;

			for (int i = 0; i < strip.Count; i++)
			{
				var symbolId = strip[i].ActiveId;

				var symbol = _symbolsProvider.Wrapper.FindSymbol(symbolId);

				// Ids with no symbol found are skipped and not counted.
				if (symbol != null && reelData.SymbolLabels.Contains(symbol.Label))
				{
					hidden++;
					playSymbolSound |= !symbol.HitSound.IsEmpty;
				}
			}

			return new ReelAnticipationInfo(hidden, reelData, playSymbolSound);
		}

		private static bool NewDataReceivedPredicate(NewDataResult newData)
		{
			return newData.Data.IsPresent<SpinResultData>();
		}
	}
}
