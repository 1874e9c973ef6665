/*
 * Wraps another banner action handler. For each action it handles, it first reports a leaderboard
 * banner click to Chef analytics, then delegates to the wrapped handler with the same action and
 * context. The supported action type comes from the wrapped handler.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    internal class LeaderBoardBannerActionHandlerDecorator : ILeaderBoardBannerActionHandlerDecorator
    {
        private readonly IChefAnalytics _analytics;
        private readonly IComponentActionHandler _actionHandler;
        private readonly int _chefId;

        public LeaderBoardBannerActionHandlerDecorator(ChefSession session, IChefAnalytics analytics, IComponentActionHandler actionHandler)
        {
            _analytics = analytics;
            _actionHandler = actionHandler;

            // The session id is read once here, so each click reports the id the session had when
            // the decorator was built.
            _chefId = session.Id;
        }

        public ActionType SupportedAction => _actionHandler.SupportedAction;

        public void HandleAction(ActionModel action, FeaturedSystem.IFeatureContext context)
        {
            _analytics.SendLeaderBoardBannerClicked(_chefId);
            _actionHandler.HandleAction(action, context);
        }
    }
}
