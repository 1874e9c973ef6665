/*
 * Connects the one-by-one reward animator base to the credits widget and marks itself as the
 * Credit animator type. The context, views factory and event aggregator are passed on to the base.
 * The widget holder is the only state kept, and WidgetView reads from it.
 */
using BB.Features.Models.Rewards;
using BB.Features.Teams.CollectMilestones.Models;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.Common;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal class TeamsCollectCreditsAnimator : TeamsCollectMilestonesOneByOneRewardAnimatorBase<ICreditsWidgetView>,
        ITeamsCollectCreditsAnimator
    {
        private readonly IWidgetViewsHolder _widgetViewsHolder;

        public TeamsCollectCreditsAnimator(TeamsCollectAnimationContext context,
            ITeamsCollectMilestonesViewsFactory teamsCollectMilestonesViewsFactory,
            IWidgetViewsHolder widgetViewsHolder, TeamsCollectAnimationEventAggregator teamsCollectAnimationEventAggregator) : base(context, teamsCollectMilestonesViewsFactory, teamsCollectAnimationEventAggregator)
        {
            _widgetViewsHolder = widgetViewsHolder;
        }

        /// <summary>
        /// The credits widget is fetched from the holder each time, not captured in the
        /// constructor.
        /// </summary>
        protected override ICreditsWidgetView WidgetView => _widgetViewsHolder.CreditsWidget;

        public TeamsCollectAnimatorType Type => TeamsCollectAnimatorType.Credit;
    }
}
