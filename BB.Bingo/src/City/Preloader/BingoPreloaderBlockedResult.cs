/*
 * Preloader result for a room selection that reported blocked access; it carries no data.
 */
namespace BB.Bingo.City.Preloader
{
    internal class BingoPreloaderBlockedResult : BingoPreloaderResult
    {
    }
}
