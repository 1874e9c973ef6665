/*
 * Finds the reel cells the overlay occupies, as (reel, row) points. With overlay placement info,
 * it scans only the overlay reels for the overlay symbol id; without it, it scans every actual
 * strip for symbols described as reward symbols. The result is compared with OverlaySymbolsCount,
 * and a mismatch only logs a warning.
 */
using System;
using System.Collections.Generic;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Utils;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Service
{
    internal class ProgressiveOverlayTransformPointsCalculator : IProgressiveOverlayTransformPointsCalculator
    {
        private readonly ISymbolsProvider _symbolsProvider;

        public ProgressiveOverlayTransformPointsCalculator(ISymbolsProvider symbolsProvider)
        {
            _symbolsProvider = symbolsProvider;
        }

        public IReadOnlyList<Point> CalculatePointsToTransform(IApparatus apparatus,
            ProgressiveOverlayData progressiveData)
        {
            var symbolsCount = progressiveData.OverlaySymbolsCount;
            var symbolPositions = progressiveData.OverlayInfo.IsNullOrEmpty()
                ? GetRewardSymbolsPosition(apparatus, symbolsCount)
                : GetSymbolsPositionByProgressiveInfo(apparatus, progressiveData);

            // A mismatch does not stop the flow: callers receive whatever positions were found,
            // whether fewer or more than expected.
            if (symbolPositions.Count != symbolsCount)
            {
                Monosyne.Dev.Log.Warning($"Progress symbols desync: expected {symbolsCount}, got {symbolPositions.Count}");
            }

            return symbolPositions;
        }

        private static IReadOnlyList<Point> GetSymbolsPositionByProgressiveInfo(IApparatus apparatus,
            ProgressiveOverlayData progressiveData)
        {
            var symbolsCount = progressiveData.OverlaySymbolsCount;
            var strips = apparatus.GetReelsUnit().GetActualStrips();
            var transfromSymbols = new List<Point>(symbolsCount);
            foreach (var overlayInfo in progressiveData.OverlayInfo)
            {
                // CellGroupId is mapped to a reel index; if two entries map to the same reel, that
                // reel's matching rows are added twice.
                var reel = apparatus.GetReelsUnit().GetReelIndexByCellGroupId(overlayInfo.CellGroupId);
                strips[reel].ForEach((symbol, row) =>
                {
                    // Compares against ActiveId: with SymbolId 12, every row of that reel
                    // currently showing id 12 is collected.
                    if (symbol.ActiveId == progressiveData.SymbolId)
                    {
                        transfromSymbols.Add(new Point(reel, row));
                    }
                });
            }

            return transfromSymbols;
        }

        private IReadOnlyList<Point> GetRewardSymbolsPosition(IApparatus apparatus, int rewardSymbolsCount)
        {
            var strips = apparatus.GetReelsUnit().GetActualStrips();
            var transfromSymbols = new List<Point>(rewardSymbolsCount);
            strips.ForEach((strip, reelIndex) =>
                strip.ForEach((symbol, row) =>
                {
                    // Ids the symbols provider cannot find fail the null check and are skipped.
                    var symbolBundle = _symbolsProvider.Wrapper.FindSymbol(symbol.ActiveId);
                    if (symbolBundle != null && symbolBundle.Description.IsRewardSymbol)
                    {
                        transfromSymbols.Add(new Point(reelIndex, row));
                    }
                }));
            return transfromSymbols;
        }
    }
}
