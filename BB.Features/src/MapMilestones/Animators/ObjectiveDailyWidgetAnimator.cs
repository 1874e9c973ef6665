/*
 * Sends daily coin and daily credit rewards to the map milestone daily bonus panel instead of a
 * top-panel widget. The panel is shown and hidden through its own async calls, which are abandoned
 * early once the animation's token is cancelled. The class also listens to its own
 * RewardReachedWidget event, so each arrival starts the panel's collect animation.
 */
using System.Threading.Tasks;
using BB.Features.MapMilestones.Views;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.Views;
using Core.Utils;

namespace BB.Features.MapMilestones.Animators {
    public class ObjectiveDailyWidgetAnimator : ObjectiveRewardWidgetAnimatorBase<IMapMilestoneDailyBonusPanelView> {
        private readonly IWidgetViewsHolder _widgetViewsHolder;

        public ObjectiveDailyWidgetAnimator(IRewardFlightAnimator rewardFlightAnimator, IWidgetViewsHolder widgetViewsHolder)
            : base(rewardFlightAnimator) {
            _widgetViewsHolder = widgetViewsHolder;
            // Self-subscription made at construction; Dispose is the only place that removes it.
            RewardReachedWidget += OnRewardReachedWidget;
        }

        /// <summary>
        /// Only unsubscribes: nothing is moved to a canvas here, so there is nothing to restore.
        /// </summary>
        public override void Dispose() {
            RewardReachedWidget -= OnRewardReachedWidget;
        }

        public override bool CanPlayFlyAnimation(RewardType objectiveRewardType)
            => objectiveRewardType == RewardType.DailyCredits || objectiveRewardType == RewardType.DailyCoins;

        protected override IMapMilestoneDailyBonusPanelView GetWidgetView()
            => _widgetViewsHolder.MapMilestoneDailyBonusView;

        protected override Task ShowWidgetAsync(IMapMilestoneDailyBonusPanelView widget, IAnimationContext context)
            => widget.ShowAsync().WithFastCancellation(context.Token);

        protected override Task HideWidgetAsync(IMapMilestoneDailyBonusPanelView widget, IAnimationContext context)
            => widget.HideAsync().WithFastCancellation(context.Token);
        
        /// <summary>
        /// Fire-and-forget: the event raiser returns without waiting for the panel's collect
        /// animation.
        /// </summary>
        private async void OnRewardReachedWidget(RewardModel reward) {
            await GetWidgetView().CollectAnimationAsync();
        }
    }
}
