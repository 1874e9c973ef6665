/*
 * Builds reel symbol enumerators whose correction callback draws from a pool of plain symbols.
 * Create filters the incoming bundles with IsCorrectionSymbol and collects their enumeration info
 * once per call. It then hands the enumerator a lambda that picks one pooled entry at random from
 * the game's random source each time the lambda is invoked.
 */
using BB.Features.Reels.Symbols;
using BB.Slots.Common.Reels;
using BB.Utils;
using Monosyne;
using System.Linq;
using static BB.Features.Reels.Symbols.ComplexSymbolEnumerator;

namespace BB.Slots.Machines.Game624.Reels
{
    public class SurfinSafariEnumeratorFactory : IReelEnumeratorFactory
    {
        private readonly Game _game;

        public SurfinSafariEnumeratorFactory(Game game)
        {
            _game = game;
        }

        public ISymbolEnumerator Create(EnumeratorParams parameters)
        {
            // ToArray builds the pool eagerly, so the lambda below indexes a fixed snapshot
            // instead of re-running the filter on every call.
            var correctionSymbols = parameters.Bundles
                                              .Where(IsCorrectionSymbol)
                                              .Select(b => b.EnumerationInfo)
                                              .ToArray();

            return new ComplexSymbolEnumerator(
                parameters.ReelsCount,
                parameters.RowsCount,
                parameters.Symbols,
                _ => correctionSymbols[_game.Random.Next(0, correctionSymbols.Length)].ComplexIndex);
        }

        /// <summary>
        /// A bundle qualifies only if all seven checks pass: a single symbol, not special, bonus,
        /// free or wild, no child ids, and a static node.
        /// </summary>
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
