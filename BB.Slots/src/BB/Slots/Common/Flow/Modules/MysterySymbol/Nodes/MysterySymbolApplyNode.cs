/*
 * Runs after new spin data arrives, and only when that data holds MysterySymbolData. It replaces
 * the reels' mystery reference symbols with the new map, completes synchronously and reports
 * cancellation through the token state.
 */
namespace BB.Slots.Common.Flow.Modules.MysterySymbol.Nodes
{
	using Graph;
	using System.Threading;
	using System.Threading.Tasks;
	using Common.Nodes;
	using Data;
	using Reels;
	using Reels.Units;

	internal class MysterySymbolApplyNode : IFlowNode<EmptyNodeResult>
	{
		public static readonly IFlowTaskSource<MysterySymbolApplyNode, EmptyNodeResult> TaskSource = FlowTaskSource<MysterySymbolApplyNode, EmptyNodeResult>
			.WithTask<GetNewDataNode, NewDataResult>(
				(s, a, p, t) => s.ExecuteAsync(a, p, t),
				MysteryDataPresentPredicate);

		private Task<EmptyNodeResult> ExecuteAsync(
			IApparatus apparatus, NewDataResult newData, CancellationToken token)
		{
			MysterySymbolData mysteryData = newData.Data.GetFirstOfType<MysterySymbolData>();
			// Clearing the old mystery references first keeps a previous spin's map from staying
			// alongside the new one.
			apparatus.GetSymbolsUnit().RemoveSymbolsByModifier(SymbolModifier.Mystery);
			apparatus.GetSymbolsUnit().SetReferenceSymbols(mysteryData.ReferenceSymbols, SymbolModifier.Mystery);
			return Task.FromResult(EmptyNodeResult.FromTokenState(token));
		}

		private static bool MysteryDataPresentPredicate(NewDataResult newData)
		{
			return newData.Data.IsPresent<MysterySymbolData>();
		}
	}
}
