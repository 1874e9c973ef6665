/*
 * Generic base for tutorial analytics handlers. For any event that the current round's analytics
 * model requires, it sends the matching UI-action message if there is one and then counts the
 * event. A round built without UI actions has null Analytics, which leaves every event unhandled.
 * Derived classes choose the view type; the view argument is never read.
 */
using BB.Features.Ftue.Analytics;
using BB.Features.FtueRound.Infrastructure;

namespace BB.Features.FtueRound.EventHandlers
{
    public abstract class FtueTutorialAnalyticsHandlerBase<TView>
        where TView : Views.IFtueTutorialView
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueAnalytics _analytics;

        protected FtueTutorialAnalyticsHandlerBase(IFtueRoundInfoProvider infoProvider, IFtueAnalytics analytics)
        {
            _infoProvider = infoProvider;
            _analytics = analytics;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(Models.FtueEvent e, TView a, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            var analytics = _infoProvider.RoundModel.Analytics;
            if (analytics != null && analytics.IsRequiredForEvent(e))
            {
                // Counting runs after the action lookup and whether or not an action was found, so
                // each required event advances the count exactly once.
                if (analytics.TryGetAction(e, out var action))
                    _analytics.SendUiAction(action.Message);

                analytics.CountEvent(e);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
