/*
 * Carries the mystery map from the processor to the apply node, keyed by symbol id, with reference
 * symbol ids as values.
 */
namespace BB.Slots.Common.Flow.Modules.MysterySymbol.Data
{
	using System.Collections.Generic;
	using Common.Processors;

	public class MysterySymbolData : IFlowProcessorData
	{
		public readonly Dictionary<int, int> ReferenceSymbols;

		public MysterySymbolData(Dictionary<int, int> referenceSymbols)
		{
			ReferenceSymbols = referenceSymbols;
		}
	}
}
