/*
 * Links the shared one-by-one reward animator base to the boosts widget and marks itself as the
 * Booster animator type. The constructor passes the animation context, views factory and event
 * aggregator to the base. It keeps only the widget holder, so the base can read the boosts widget
 * through WidgetView.
 */
using BB.Features.Models.Rewards;
using BB.Features.Teams.CollectMilestones.Models;
using BB.Features.TopPanel.Widgets.Boosts.Views;
using BB.Features.TopPanel.Widgets.Common;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal class TeamsCollectBoostersAnimator : TeamsCollectMilestonesOneByOneRewardAnimatorBase<IBoostsWidgetView>,
        ITeamsCollectBoostersAnimator
    {
        private readonly IWidgetViewsHolder _widgetViewsHolder;

        public TeamsCollectBoostersAnimator(TeamsCollectAnimationContext context,
            ITeamsCollectMilestonesViewsFactory teamsCollectMilestonesViewsFactory,
            IWidgetViewsHolder widgetViewsHolder, TeamsCollectAnimationEventAggregator teamsCollectAnimationEventAggregator) : base(context, teamsCollectMilestonesViewsFactory, teamsCollectAnimationEventAggregator)
        {
            _widgetViewsHolder = widgetViewsHolder;
        }

        /// <summary>
        /// The holder is read again on each access, so if the holder swaps its boosts widget, the
        /// next read returns the new one.
        /// </summary>
        protected override IBoostsWidgetView WidgetView => _widgetViewsHolder.BoostsWidget;

        public TeamsCollectAnimatorType Type => TeamsCollectAnimatorType.Booster;
    }
}
