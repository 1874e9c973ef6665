/*
 * Every animation works through the views' own state setters and actions. The async methods await
 * view animations in a fixed order, and most of them stop early on cancellation or on a cancelled
 * view load. The Get methods only build actions, which a caller later starts on its own frame
 * pulse. Durations come from the bee's config, falling back to the default config. Every lives
 * count-up goes through IncrementLivesAsync, which runs the counter's own replenishment action on
 * the mini game's frame pulse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomModules.Bee.RoundSummary.Views;
using BB.Bingo.RoomModules.Bee.ScrollableMap;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Bee.Common
{
    /// <summary>
    /// The bee's animations: lives lost and replenished, the fall back down the map, the milestone
    /// pots and the round summary's reward flights. Durations come from the bee's config.
    /// </summary>
    internal class BeeAnimator : IBeeAnimator
    {
        private readonly IBeeInfoProvider _infoProvider;
        private readonly IBeeViewsFactory _viewsFactory;

        public BeeAnimator(IBeeInfoProvider infoProvider, IBeeViewsFactory viewsFactory)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
        }

        /// <summary>
        /// This is evaluated on every read, so a config that arrives later is picked up. Until
        /// then, BeeConfig.Default supplies the durations.
        /// </summary>
        private BeeConfig Config => _infoProvider.Config ?? BeeConfig.Default;

        public async Task ShowLoseLifeAsync(IBeeMiniGameView miniGameView, int previousLivesCount, CancellationToken token)
        {
            // The flag is true when this loss leaves no lives. For example, 1 previous life gives
            // true and the counter ends at 0.
            miniGameView.CharacterComponent.SetNoBingoState(previousLivesCount <= 1);
            await miniGameView.LivesCounterComponent.SetNoBingoStateAsync();
            // The count is clamped so that 0 previous lives still shows 0 rather than -1.
            miniGameView.LivesCounterComponent.SetLivesCount(Math.Max(0, previousLivesCount - 1));
        }

        public async Task ShowFallWithLivesReplenishmentAsync(IBeeMiniGameView miniGameView, IBeeScrollableMapComponent mapComponent,
            int newProgress, int replenishedLivesCount, bool isLivesPurchased, bool isFirstMilestone, CancellationToken token)
        {
            miniGameView.CharacterComponent.SetFallState();
            // The map scrolls backward to newProgress, with FallSpeedPerPointMs passed as the
            // per-point speed.
            await mapComponent.ScrollToProgressAsync(newProgress, BeeScrollableMapScrollDirection.Backward, Config.FallSpeedPerPointMs, token);
            // A cancelled fall skips both the after-fall pose and the lives replenishment.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await miniGameView.CharacterComponent.SetAfterFallStateAsync();
            await ShowLivesReplenishmentAsync(miniGameView, replenishedLivesCount, isLivesPurchased, isFirstMilestone, token);
        }

        public async Task ShowLivesReplenishmentAsync(IBeeMiniGameView miniGameView, int replenishedLivesCount, bool isLivesPurchased,
            bool isFirstMilestone, CancellationToken token)
        {
            var result = await _viewsFactory.CreateLivesReplenishmentViewAsync(replenishedLivesCount, token);
            // If the replenishment view's load is cancelled, nothing is shown and the counter and
            // character are left as they were.
            if (result.IsCancelled)
            {
                return;
            }

            var livesView = result.Result;
            miniGameView.SetLivesReplenishmentView(livesView);
            // Purchased lives and milestone lives use different animations on the same view.
            await (isLivesPurchased ? livesView.ShowPurchaseLivesAsync() : livesView.ShowMilestoneLivesAsync());
            // After a fall, the counter counts up from 0. For example, replenishing 3 lives runs 0
            // to 3 over the configured increment duration.
            await IncrementLivesAsync(miniGameView, 0, replenishedLivesCount, token);
            // The character returns to its default pose only after the count-up finishes.
            miniGameView.CharacterComponent.SetDefaultState(isFirstMilestone);
        }

        public Task ShowNoBingoWithoutLifeLossAsync(IBeeMiniGameView miniGameView, CancellationToken token)
        {
            miniGameView.CharacterComponent.SetNoBingoOnGroundState();
            // The character's state is set at once, and only the counter's hit animation is
            // returned to await.
            return miniGameView.LivesCounterComponent.SetHitStateAsync();
        }

        public async Task ShowMilestoneLivesReplenishmentAsync(int previousLivesCount, int currentLivesCount, IBeeMiniGameView miniGameView,
            IBeeMilestoneView milestoneView, CancellationToken token)
        {
            milestoneView.SetLivesGettingState();
            await milestoneView.HitPotAsync();
            // The count-up starts from the previous count, not from 0. For example, 2 previous and
            // 4 current counts 2 to 4 while the pot shows lives being collected.
            await IncrementLivesAsync(miniGameView, previousLivesCount, currentLivesCount, token);
            milestoneView.SetPotDefaultState();
        }

        public async Task ShowRegularMilestoneRewardsAsync(IReadOnlyList<RewardModel> rewards, IBeeMilestoneView milestoneView,
            CancellationToken token)
        {
            await milestoneView.RollPotAsync();
            // Only the number of rewards reaches the milestone view here.
            await milestoneView.ShowRewardsAsync(rewards.Count);
        }

        /// <summary>
        /// The action is built but not started.
        /// </summary>
        public AbstractAction GetSummaryRewardHideAction(IHideable containerStateView) => containerStateView.GetHideAction();

        public AbstractAction GetSummaryRewardsFlyAction(ContainerNode rewardDestination, IHideable containerStateView,
            Assets.IContentView rewardView, IBeeRewardExplosionStateView explosionStateView, int flyDurationMs)
        {
            // The container hides, its reward flies to the destination, and the explosion plays
            // where it lands.
            return new Sequence(
                containerStateView.GetHideAction(),
                new LinearMoveFromToObjectAction(rewardView.Content, rewardView.Content, rewardDestination, flyDurationMs),
                new FuncAction(() => { explosionStateView.ShowAsync(); }, true));
        }

        public AbstractAction GetAdditionalRewardsCollectionAction(IBeeAdditionalRewardView[] additionalRewardViews,
            IBeeAdditionalMilestoneRewardComponent additionalMilestoneRewardComponent)
        {
            // The additional milestone component is shown first, and then all reward views are
            // shown together.
            return new Sequence(
                additionalMilestoneRewardComponent.GetShowAction(),
                new Monosyne.Actions.Parallel(additionalRewardViews.Select(v => v.GetShowAction()).ToArray()));
        }

        public AbstractAction GetProgressMovementAnimationAction(IReadOnlyList<ProgressBarNode> progressBarNodes, float progressOffset,
            int durationMs)
        {
            // Each bar moves by the same offset from where it stands when the action starts.
            return new Monosyne.Actions.Parallel(progressBarNodes.Select(node => (AbstractAction)new InterpolateIntervalAction<float>()
                .WithParameters(durationMs, node.Numeric.Value, node.Numeric.Value + progressOffset, MathHelper.LinearFloatInterpolationDelegate)
                .WithAction(value => node.Numeric.Value = value)).ToArray());
        }

        private Task IncrementLivesAsync(IBeeMiniGameView miniGameView, int fromCount, int toCount, CancellationToken token)
        {
            // The duration comes from LivesIncrementDurationMs in the current config.
            return miniGameView.LivesCounterComponent
                .GetLivesReplenishmentAction(fromCount, toCount, Config.LivesIncrementDurationMs)
                .StartActionAsync(miniGameView.FramePulse, token);
        }
    }
}
