/*
 * Turns the first MysterySymbolFrameModel of a spin result into MysterySymbolData. A missing
 * frame, or a null or empty symbol list, yields the shared EmptyFlowProcessorData instance
 * instead.
 */
namespace BB.Slots.Common.Flow.Modules.MysterySymbol.Processors
{
	using BB.Utils;
	using System.Linq;
	using Common.Data;
	using Common.Processors;
	using Data;
	using Networking.Models.SpinResult;

	public class MysterySymbolProcessor : IFlowProcessor
	{
		public IFlowProcessorData ProcessData(SpinResultModel data)
		{
			MysterySymbolFrameModel sticksFrame = data.Frames.GetFirstOfTypeOrDefault<MysterySymbolFrameModel>();
			return sticksFrame != null && !sticksFrame.ReferenceSymbols.IsNullOrEmpty()
									   ? new MysterySymbolData(ConvertSymbols(sticksFrame.ReferenceSymbols))
				       : (IFlowProcessorData)EmptyFlowProcessorData.Instance;
		}

		private static System.Collections.Generic.Dictionary<int, int> ConvertSymbols(
			System.Collections.Generic.IReadOnlyCollection<ReferenceSymbolModel> symbols)
		{
			// Maps each SymbolId to its ReferenceSymbolId; a repeated SymbolId makes ToDictionary
			// throw.
			return symbols.ToDictionary(s => s.SymbolId, s => s.ReferenceSymbolId);
		}
	}
}
