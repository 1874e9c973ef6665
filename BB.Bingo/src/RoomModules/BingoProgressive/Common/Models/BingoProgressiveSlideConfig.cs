/*
 * Holds the page count for the slide.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    class BingoProgressiveSlideConfig
    {
        public int pagesCount;
    }
}
