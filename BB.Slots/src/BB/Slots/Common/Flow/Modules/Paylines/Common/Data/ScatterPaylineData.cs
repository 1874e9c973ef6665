/*
 * Describes a scatter win: the coins, the 1-based reel and row points of the scattered symbols,
 * and whether the server marked it as animated.
 */
using System.Collections.Generic;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.Paylines.Common.Data
{
    public class ScatterPaylineData
    {
        public readonly long CoinsWon;
        public readonly IReadOnlyList<Point> ScatteredSymbols;
        public readonly bool Animated;

        public ScatterPaylineData(long coinsWon, IReadOnlyList<Point> scatteredSymbols, bool animated)
        {
            CoinsWon = coinsWon;
            ScatteredSymbols = scatteredSymbols;
            Animated = animated;
        }

        /// <summary>
        /// ShowScatteredPaylineAsync compares against this instance by reference and draws nothing
        /// for it.
        /// </summary>
        public static readonly ScatterPaylineData Empty = new ScatterPaylineData(0, Core.Utils.Array<Point>.Empty, false);
    }
}
