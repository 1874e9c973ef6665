/*
 * Plugs the power-ups top panel widget into the shared one-by-one reward animation of the base
 * class, and reports itself as the Powerup animator type.
 */
using BB.Features.Teams.CollectMilestones.Models;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using JetBrains.Annotations;

namespace BB.Features.Teams.CollectMilestones.Animators {

    internal class TeamsCollectPowerupsAnimator : TeamsCollectMilestonesOneByOneRewardAnimatorBase<IPowerUpsWidgetView>, ITeamsCollectPowerupsAnimator {

        private readonly IWidgetViewsHolder _widgetViewsHolder;

        public TeamsCollectPowerupsAnimator([NotNull] TeamsCollectAnimationContext context, [NotNull] ITeamsCollectMilestonesViewsFactory teamsCollectMilestonesViewsFactory,
                                            [NotNull] IWidgetViewsHolder widgetViewsHolder,
                                            [NotNull] TeamsCollectAnimationEventAggregator teamsCollectAnimationEventAggregator)
            : base(context, teamsCollectMilestonesViewsFactory, teamsCollectAnimationEventAggregator) {

            _widgetViewsHolder = widgetViewsHolder;
        }

        /// <summary>
        /// Read from the holder on each access instead of being stored in the constructor, so it
        /// follows whatever widget the holder has at that moment.
        /// </summary>
        protected override IPowerUpsWidgetView WidgetView => _widgetViewsHolder.PowerUpsWidget;

        public TeamsCollectAnimatorType Type => TeamsCollectAnimatorType.Powerup;
    }
}
