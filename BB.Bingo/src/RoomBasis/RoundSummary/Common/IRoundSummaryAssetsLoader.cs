/*
 * Loads round summary assets for a given context without returning a task.
 */
using BB.Bingo.Room.Round.Common;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal interface IRoundSummaryAssetsLoader
    {
        void Load(RoundSummaryContext context);
    }
}
