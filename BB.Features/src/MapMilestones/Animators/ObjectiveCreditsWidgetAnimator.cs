/*
 * Sends credit rewards to the top-panel credits widget. Daily credits are not matched here; the
 * daily animator handles them. Show and hide behaviour comes from the top-panel base.
 */
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Credits.Views;
using Core;

namespace BB.Features.MapMilestones.Animators {
    public class ObjectiveCreditsWidgetAnimator : ObjectiveTopPanelWidgetAnimatorBase<ICreditsWidgetView> {
        public ObjectiveCreditsWidgetAnimator(IRewardFlightAnimator rewardFlightAnimator, IWidgetViewsHolder widgetViewsHolder)
            : base(rewardFlightAnimator, widgetViewsHolder) { }
        
        public override bool CanPlayFlyAnimation(RewardType objectiveRewardType)
            => objectiveRewardType == RewardType.Credits;

        protected override ICreditsWidgetView GetWidgetView()
            => WidgetViewsHolder.CreditsWidget;
    }
}
