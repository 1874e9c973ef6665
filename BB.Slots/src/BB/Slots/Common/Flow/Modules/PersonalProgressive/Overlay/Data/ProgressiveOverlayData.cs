/*
 * Holds the overlay state parsed from one spin result: the symbol id the overlay uses, its coin
 * value, how many overlay symbols are expected, the per-reel overlay placement, covered symbols
 * and the cell group stop indexes. HasOverlay decides whether either overlay node does any work.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using System;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Data
{
    public class ProgressiveOverlayData : IFlowProcessorData
    {
        public int SymbolId;
        public int CoinValue;
        public int OverlaySymbolsCount;

        /// <summary>
        /// Arrays default to shared empty instances rather than null, so HasOverlay and readers of
        /// a fresh instance need no null checks.
        /// </summary>
        public OverlayInfo[] OverlayInfo = Core.Utils.Array<OverlayInfo>.Empty;
        public CoveredSymbolModel[] CoveredSymbols = Core.Utils.Array<CoveredSymbolModel>.Empty;

        public int[] ReelStopIndexes = Core.Utils.Array<int>.Empty;

        public bool HasOverlay => !OverlayInfo.IsNullOrEmpty();

        /// <summary>
        /// Shallow copy: the new object holds the same array references, so changing an element
        /// through either copy is seen by both.
        /// </summary>
        public ProgressiveOverlayData Clone()
        {
            return new ProgressiveOverlayData
            {
                SymbolId = SymbolId,
                CoinValue = CoinValue,
                OverlaySymbolsCount = OverlaySymbolsCount,
                OverlayInfo = OverlayInfo,
                CoveredSymbols = CoveredSymbols,
                ReelStopIndexes = ReelStopIndexes
            };
        }
    }
}
