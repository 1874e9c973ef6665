/*
 * A personal progressive V2 frame with a symbol id, coin value, overlay bonus count, overlay reel
 * swaps and covered symbols; HasOverlayReels is false for null or empty swaps.
 */
using BB.Slots.Common.Networking.Models.Machine;
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class PersonalProgressiveV2FrameModel : FrameModel
    {
        public int SymbolId;
        public int CoinValue;
        public int OverlayBonusSymbolsCount;
        public ReelSwapModel[] OverlayReels;
        public CoveredSymbolModel[] CoveredSymbols;

        public bool HasOverlayReels => !OverlayReels.IsNullOrEmpty();
    }
}
