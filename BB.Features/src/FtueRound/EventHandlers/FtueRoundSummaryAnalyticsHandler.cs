/*
 * Registers the shared tutorial analytics handler for round-summary events, bound to the summary
 * view.
 */
using BB.Features.Ftue.Analytics;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueRoundSummaryAnalyticsHandler : FtueTutorialAnalyticsHandlerBase<IFtueRoundSummaryView>, IFtueRoundSummaryEventHandler
    {
        /// <summary>
        /// All behaviour comes from the base class; this constructor only forwards its
        /// dependencies.
        /// </summary>
        public FtueRoundSummaryAnalyticsHandler(
            IFtueRoundInfoProvider infoProvider, 
            IFtueAnalytics analytics)
            : base(infoProvider, analytics)
        {}
    }
}
