/*
 * Creates a symbol enumerator from enumerator parameters.
 */
using BB.Features.Reels.Symbols;

namespace BB.Slots.Common.Reels
{
    public interface IReelEnumeratorFactory
    {
        ISymbolEnumerator Create(EnumeratorParams parameters);
    }
}
