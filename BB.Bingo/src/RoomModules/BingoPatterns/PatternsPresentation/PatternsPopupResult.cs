/*
 * Outcome of the patterns popup: continue or close.
 */
namespace BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation
{
    enum PatternsPopupResult
    {
        Continue,
        Close
    }
}
