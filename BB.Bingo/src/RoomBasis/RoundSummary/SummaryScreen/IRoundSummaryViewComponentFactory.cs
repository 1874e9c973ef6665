/*
 * Checks whether a round result component is available for a context, and creates that component
 * for a view and context.
 */
using BB.Bingo.Room.Round.Common;
using BB.Features.RoundResults.View.Components;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen
{
    internal interface IRoundSummaryViewComponentFactory
    {
        bool IsAvailable(RoundSummaryContext context);

        IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context);
    }
}
