/*
 * Converts the first TransferringSymbolsFrameModel of a spin result into TransferringSymbolsData.
 * A missing frame, or a frame whose reel list is null or empty, gives the shared empty data, so
 * the node's predicate finds nothing.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.TransferringSymbols.Processors
{
    internal class TransferringSymbolsProcessor : IFlowProcessor
    {
        public IFlowProcessorData ProcessData(SpinResultModel data)
        {
            var frame = data.Frames.GetFirstOfTypeOrDefault<TransferringSymbolsFrameModel>();

            if (frame is not null && !frame.Reels.IsNullOrEmpty())
            {
                return new TransferringSymbolsData(frame.Reels);
            }

            return EmptyFlowProcessorData.Instance;
        }
    }
}
