/*
 * Creates the round summary view for a given round summary context.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal interface IRoundSummaryViewFactory
    {
        IRoundSummaryView Create(RoundSummaryContext context);
    }
}
