/*
 * Sends coin rewards to the top-panel coins widget. Daily coins are not matched here; the daily
 * animator handles them. Show and hide behaviour comes from the top-panel base.
 */
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common;
using Core;

namespace BB.Features.MapMilestones.Animators {
    public class ObjectiveCoinsWidgetAnimator : ObjectiveTopPanelWidgetAnimatorBase<ICoinsWidgetView> {
        public ObjectiveCoinsWidgetAnimator(IRewardFlightAnimator rewardFlightAnimator, IWidgetViewsHolder widgetViewsHolder)
            : base(rewardFlightAnimator, widgetViewsHolder) { }
        
        public override bool CanPlayFlyAnimation(RewardType objectiveRewardType)
            => objectiveRewardType == RewardType.Coins;

        protected override ICoinsWidgetView GetWidgetView()
            => WidgetViewsHolder.CoinsWidget;
    }
}
