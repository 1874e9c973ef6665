/*
 * Carries the reel models of a transferring-symbols frame from the processor to
 * TransferringSymbolsNode.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.TransferringSymbols.Data
{
    public class TransferringSymbolsData : IFlowProcessorData
    {
        public readonly TransferringSymbolsReelModel[] Reels;

        public TransferringSymbolsData(TransferringSymbolsReelModel[] reels)
        {
            // The array is stored as given, not copied.
            Reels = reels;
        }
    }
}
