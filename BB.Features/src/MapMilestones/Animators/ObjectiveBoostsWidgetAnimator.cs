/*
 * Sends boost rewards to the top-panel boosts widget. Moving the widget to the canvas, showing it
 * and hiding it come from the top-panel base.
 */
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Boosts.Views;
using BB.Features.TopPanel.Widgets.Common;
using BB.Utils;
using Core;

namespace BB.Features.MapMilestones.Animators {
    public class ObjectiveBoostsWidgetAnimator : ObjectiveTopPanelWidgetAnimatorBase<IBoostsWidgetView> {
        public ObjectiveBoostsWidgetAnimator(IRewardFlightAnimator rewardFlightAnimator, IWidgetViewsHolder widgetViewsHolder)
            : base(rewardFlightAnimator, widgetViewsHolder) { }
        
        /// <summary>
        /// Only the daub-alert and double-XP boost types match; any other type is left for the next
        /// animator in the array.
        /// </summary>
        public override bool CanPlayFlyAnimation(RewardType objectiveRewardType)
            => objectiveRewardType.In(RewardType.BoostDaubAlert, RewardType.BoostDoubleXp);

        protected override IBoostsWidgetView GetWidgetView()
            => WidgetViewsHolder.BoostsWidget;
    }
}
