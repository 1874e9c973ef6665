/*
 * Apparatus unit contract for the symbols on the reels. It removes overlay symbols, either at
 * listed positions or by SymbolModifier, sets reference and overlay symbols, replaces the symbols
 * of a stopped reel, and places single symbols. It also answers queries about symbol identity,
 * screen position and whether a modifier is present.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using Monosyne;

namespace BB.Slots.Common.Reels.Units
{
    public interface ISymbolsUnit : IApparatusUnit
    {
        /// <summary>
        /// Removes overlays by explicit positions. The sibling method selects them by modifier
        /// instead; both take OverlaySymbolTransformData and a token and return a Task.
        /// </summary>
        Task RemoveOverlaySymbolsByPositionsAsync(IReadOnlyList<Point> symbols, OverlaySymbolTransformData transformData,
                                                  CancellationToken token);

        Task RemoveOverlaySymbolsByModifierAsync(SymbolModifier modifier, OverlaySymbolTransformData transformData,
                                                 CancellationToken token);

        /// <summary>
        /// Synchronous removal by modifier that takes no transform data and no token.
        /// </summary>
        void RemoveSymbolsByModifier(SymbolModifier modifier);

        void SetReferenceSymbols(IReadOnlyDictionary<int, int> referenceSymbols, SymbolModifier modifier);

        /// <summary>
        /// Takes exactly the same arguments as SetReferenceSymbols.
        /// </summary>
        void SetReferenceSymbolsOnTop(IReadOnlyDictionary<int, int> referenceSymbols, SymbolModifier modifier);

        /// <summary>
        /// Takes the overlay entries together with the normal stop indexes.
        /// </summary>
        void SetOverlaySymbols(IReadOnlyList<OverlayInfo> overlayReelsSymbols, IReadOnlyList<int> normalStopIndexes);

        /// <summary>
        /// Compares two rows of the same reel.
        /// </summary>
        bool IsSameSymbol(int reel, int row1, int row2);

        /// <summary>
        /// ignoreLongSymbols defaults to false.
        /// </summary>
        Vector2D GetSymbolPosition(int reel, int row, bool ignoreLongSymbols = false);

        bool HaveModifier(SymbolModifier modifier);

        ReelSymbol GetSymbolByPosition(Point position);

        /// <summary>
        /// Takes a reel index, a stop index and a list of replacement ids, all tagged with a
        /// SymbolModifier.
        /// </summary>
        void ReplaceStoppedReelByReference(int reelIndex, int stopIndex, IReadOnlyList<int> replacementIds, SymbolModifier modifier);

        /// <summary>
        /// The Size argument lets a placed symbol cover more than a single cell.
        /// </summary>
        void SetSymbol(int reel, int row, int id, Size size);
    }
}
