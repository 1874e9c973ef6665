/*
 * Creates enumerators that wrap a simple symbol enumerator sized by reel and row counts, with
 * symbol id 9 handled as the empty symbol.
 */
using BB.Features.Reels.Symbols;
using BB.Slots.Common.Reels;

namespace BB.Slots.Machines.Game948.Reels
{
    public class SpicyHotEnumeratorFactory : IReelEnumeratorFactory
    {
        private const int EmptySymbolId = 9;

        public ISymbolEnumerator Create(EnumeratorParams parameters)
        {
            return new SpicyHotEnumeratorWrapper(
                EmptySymbolId,
                new SimpleSymbolEnumerator(parameters.ReelsCount, parameters.RowsCount)
            );
        }
    }
}
