/*
 * Supplies the room-points progress entry of the round summary. It is offered only when the
 * context's city progress info reports it as available, and it is filled with the current points
 * and the points needed for the level.
 */
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Features.RoundResults.View.Components;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Components
{
    internal class RoomPointsRoundSummaryViewComponentFactory : IRoundSummaryViewComponentFactory
    {
        private readonly IUiFactory _uiFactory;

        public RoomPointsRoundSummaryViewComponentFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public bool IsAvailable(RoundSummaryContext context)
        {
            return context.CityProgressInfo.IsAvaliable;
        }

        public IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context)
        {
            var viewComponent = _uiFactory.Create<IRoomPointsViewComponent>();
            var progress = context.CityProgressInfo.CurrentProgress;
            // Both values come from the same CurrentProgress object, read once.
            viewComponent.SetProgress(progress.Points, progress.PointsToLevel);
            return viewComponent;
        }
    }
}
