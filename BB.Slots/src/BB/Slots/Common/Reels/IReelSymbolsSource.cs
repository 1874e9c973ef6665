/*
 * A reel's id, with its symbol indexes and reel symbols as read-only lists.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Reels
{
    public interface IReelSymbolsSource
    {
        int Id { get; }
        IReadOnlyList<int> SymbolIndexes { get; }
        IReadOnlyList<ReelSymbol> ReelSymbols { get; }
    }
}
