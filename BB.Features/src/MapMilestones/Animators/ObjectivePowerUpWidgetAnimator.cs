/*
 * Sends power-up rewards to the top-panel power-ups widget. Moving the widget to the canvas,
 * showing it and hiding it come from the top-panel base.
 */
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using Core;

namespace BB.Features.MapMilestones.Animators {
    public class ObjectivePowerUpWidgetAnimator : ObjectiveTopPanelWidgetAnimatorBase<IPowerUpsWidgetView> {
        public ObjectivePowerUpWidgetAnimator(IRewardFlightAnimator rewardFlightAnimator, IWidgetViewsHolder widgetViewsHolder) 
            : base(rewardFlightAnimator, widgetViewsHolder) { }

        public override bool CanPlayFlyAnimation(RewardType objectiveRewardType)
            => objectiveRewardType == RewardType.Powerups;

        protected override IPowerUpsWidgetView GetWidgetView()
            => WidgetViewsHolder.PowerUpsWidget;
    }
}
