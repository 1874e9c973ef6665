/*
 * A personal progress frame with a symbol id, coin value, overlay bonus symbol count and optional
 * overlay reel swaps; HasOverlayReels is false for null or empty swaps.
 */
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class PersonalProgressiveFrameModel : FrameModel
    {
        public int SymbolId;
        public int CoinValue;
        public int OverlayBonusSymbolsCount;
        public ReelSwapModel[] OverlayReels;

        public bool HasOverlayReels => !OverlayReels.IsNullOrEmpty();
    }
}
