/*
 * Ties the one-by-one reward animator base to the coins widget and marks itself as the Coin
 * animator type. The context, views factory and event aggregator go to the base. Only the widget
 * holder is kept, and it is read when the base asks for WidgetView.
 */
using BB.Features.Models.Rewards;
using BB.Features.Teams.CollectMilestones.Models;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common;

namespace BB.Features.Teams.CollectMilestones.Animators
{
    internal class TeamsCollectCoinsAnimator : TeamsCollectMilestonesOneByOneRewardAnimatorBase<ICoinsWidgetView>,
        ITeamsCollectCoinsAnimator
    {
        private readonly IWidgetViewsHolder _widgetViewsHolder;

        public TeamsCollectCoinsAnimator(TeamsCollectAnimationContext context,
            ITeamsCollectMilestonesViewsFactory teamsCollectMilestonesViewsFactory,
            IWidgetViewsHolder widgetViewsHolder, TeamsCollectAnimationEventAggregator teamsCollectAnimationEventAggregator) : base(context, teamsCollectMilestonesViewsFactory,teamsCollectAnimationEventAggregator)
        {
            _widgetViewsHolder = widgetViewsHolder;
        }

        /// <summary>
        /// Each access reads the holder again, so no reference to the coins widget is cached here.
        /// </summary>
        protected override ICoinsWidgetView WidgetView => _widgetViewsHolder.CoinsWidget;

        public TeamsCollectAnimatorType Type => TeamsCollectAnimatorType.Coin;
    }
}
