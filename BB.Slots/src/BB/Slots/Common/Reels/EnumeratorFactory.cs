/*
 * Chooses a symbol enumerator for a reel set. When every enumeration symbol is single, a simple
 * enumerator is used. Otherwise a segments enumerator is built, and its callback returns a symbol
 * picked at random through the game's random source from a filtered list of plain symbols.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Reels.Symbols;
using BB.Slots.Common.Reels.Segments;
using BB.Utils;
using Monosyne;

namespace BB.Slots.Common.Reels
{
    public class EnumeratorParams
    {
        public int ReelsCount;
        public int RowsCount;
        public IList<EnumerationSymbol> Symbols;
        public IList<SymbolBundle> Bundles;
    }

    public class ReelEnumeratorFactory : IReelEnumeratorFactory
    {
        private readonly Game _game;

        public ReelEnumeratorFactory(Game game)
        {
            _game = game;
        }
        
        public ISymbolEnumerator Create(EnumeratorParams parameters)
        {
            // All returns true for an empty list, so an empty symbol list also gets the simple
            // enumerator.
            if (parameters.Symbols.All(s => s.IsSingle))
            {
                return new SimpleSymbolEnumerator(parameters.ReelsCount, parameters.RowsCount);
            }

            // The candidates are wrapped as segments with both integer arguments set to zero. The
            // array is built once per Create call and shared by every call of the callback.
            var correctionSymbols = parameters.Bundles
                .Where(IsCorrectionSymbol)
                .Select(b => new SymbolSegment(0, 0, b.EnumerationInfo))
                .ToArray();
            
            // The callback ignores its argument and draws an index with Random.Next over the
            // candidate array.
            return new SegmentsEnumerator(parameters.ReelsCount, parameters.RowsCount, parameters.Symbols,
                _ => correctionSymbols[_game.Random.Next(0, correctionSymbols.Length)]);
        }

        private static bool IsCorrectionSymbol(SymbolBundle bundle)
        {
            return bundle.Description.IsSingle 
                   && !bundle.Description.IsSpecial 
                   && !bundle.Description.IsBonus 
                   && !bundle.Description.IsFree
                   && !bundle.Description.IsWild 
                   && bundle.Description.ChildIds.IsNullOrEmpty()
                   && bundle.StaticNode != null;
        }
    }
}
