/*
 * Builds a star progress animation for one collection item id; the bool result tells whether the
 * out action was produced.
 */
using Monosyne.Actions;
using BB.Bingo.Room.Round.Common;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    public interface IStarsProgressAnimationFactory
    {
        bool TryCreate(int collectionItemId, RoundSummaryContext context, IRoundSummaryView view, out AbstractAction action);
    }
}
