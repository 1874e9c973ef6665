/*
 * The values work as bits: HasSymbolAndMatch is 1 | 2 = 3.
 */
namespace System.IO.Compression
{
    internal enum MatchState
    {
        HasSymbol = 1,
        HasMatch = 2,
        HasSymbolAndMatch = 3,
    }
}
