/*
 * Supplies the stars-progress entry of the round summary when the stars progress info reports it
 * as available. It wraps the view built from that info in a StarsProgressRoundResultViewComponent.
 */
using BB.Bingo.Room.Round.Common;
using BB.Features.RoundResults.View.Components;
using BB.Features.Stars;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Components
{
    internal class StarsProgressRoundSummaryViewComponentFactory : IRoundSummaryViewComponentFactory
    {
        private readonly IStarsProgressViewFactory _viewFactory;

        public StarsProgressRoundSummaryViewComponentFactory(IStarsProgressViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
        }

        public bool IsAvailable(RoundSummaryContext context)
        {
            return context.StarsProgressContext.Info.IsAvailable;
        }

        public IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context)
        {
            // The view is built from the same Info object that IsAvailable checks.
            return new StarsProgressRoundResultViewComponent(_viewFactory.Create(context.StarsProgressContext.Info));
        }
    }
}
