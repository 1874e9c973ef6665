/*
 * Holds the fly animation duration in milliseconds.
 */
namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    class BingoProgressiveBingoAnimationConfig
    {
        public int flyDurationMs;
    }
}
