/*
 * Registers the shared tutorial analytics handler for in-round events, bound to the round view.
 */
using BB.Features.Ftue.Analytics;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueRoundAnalyticsHandler : FtueTutorialAnalyticsHandlerBase<IFtueRoundView>, IFtueRoundEventHandler
    {
        /// <summary>
        /// All behaviour comes from the base class; this constructor only forwards its
        /// dependencies.
        /// </summary>
        public FtueRoundAnalyticsHandler(
            IFtueRoundInfoProvider infoProvider, 
            IFtueAnalytics analytics)
            : base(infoProvider, analytics)
        {}
    }
}
