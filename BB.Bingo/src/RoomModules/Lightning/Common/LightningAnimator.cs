/*
 * Drives the Lightning visuals as Monosyne action trees started on a frame pulse: fly items
 * between world positions, reel spins, reward highlights, total panel counting, the respin counter
 * and jackpot sequences. Timings come from the info provider's config, or LightningConfig.Default
 * when none is set. Several methods reuse ShowBoughtItemsFlyAnimationAsync as the common fly
 * helper. Character-driven steps wait on view events as cues before changing what is shown, and
 * most methods check the token between awaits, returning early with the view left where it got to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.Lightning.Common
{
    /// <summary>
    /// Lightning's animations, timed by the module's config (as PirateAnimator for its feature).
    /// </summary>
    internal class LightningAnimator : ILightningAnimator
    {
        private readonly ILightningInfoProvider _infoProvider;

        public LightningAnimator(ILightningInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// Read on every access rather than cached, so a config set on the provider later is picked
        /// up; a null config falls back to the defaults.
        /// </summary>
        private LightningConfig Config => _infoProvider.Config ?? LightningConfig.Default;

        public Task ShowBoughtItemsFlyAnimationAsync(ContainerNode animationNode, IReadOnlyList<IContentView> itemViews,
            Vector2D fromPosition, Vector2D toPosition, IFramePulse pulse, CancellationToken token)
        {
            // Both endpoints are turned from world space into the animation node's local space,
            // because the items are attached to that node and moved within it.
            var from = animationNode.CalculateWorldToLocal(fromPosition);
            var to = animationNode.CalculateWorldToLocal(toPosition);
            // Each item gets its own sequence, and all run in parallel. Item i first waits
            // BoughtItemFlyOutDelayMs * i, so with a 100 ms delay three items start at 0, 100 and
            // 200 ms. Each is then attached, moved, and removed with disposal.
            return new Parallel(itemViews.Select((item, i) => (AbstractAction)new Sequence(
                    new EmptyIntervalAction(Config.BoughtItemFlyOutDelayMs * i),
                    new FuncAction(() => animationNode.AddChild(item), applyStrongType: true),
                    item.Content.GetMoveAction(from, to, Config.BoughtFlyItemAnimationDurationMs),
                    new FuncAction(() => item.RemoveFromParent(ComponentRemoveMode.Dispose), applyStrongType: true)))
                .ToArray()).StartActionAsync(pulse, token);
        }

        /// <summary>
        /// The batch's rewards light up, the indicator's fly item goes to the board, and the
        /// indicator is spent.
        /// </summary>
        public async Task ShowMiniGameRewardsCollectingAnimationAsync(ILightningMiniGameView miniGameView,
            ILightningModFlyAnimView indicatorFlyItemView, IReadOnlyList<LightningMiniGameReward> miniGameRewards,
            int progressBarIndicatorIndex, bool isLastProgressBarIndicator, CancellationToken token)
        {
            // The start point is the indicator's world position, read before the indicator is
            // deactivated.
            var indicatorNode = miniGameView.GetProgressBarIndicatorNode(progressBarIndicatorIndex);
            var from = indicatorNode.Parent.CalculateLocalToWorld(indicatorNode.TransformModel.Position);
            var target = miniGameView.ProgressBarIndicatorTargetNode;
            var to = target.Parent.CalculateLocalToWorld(target.TransformModel.Position);
            miniGameView.DeactivateProgressBarIndicator(progressBarIndicatorIndex);
            // The indicator's fly item travels alone through the shared fly helper, and the
            // rewards light up only after it lands.
            await ShowBoughtItemsFlyAnimationAsync(miniGameView.FlyRewardsToTotalPanelPlaceholder,
                new IContentView[] { indicatorFlyItemView }, from, to, miniGameView.FramePulse, token);
            await new Parallel(miniGameRewards.Select(r => r.IndicateReward()).ToArray())
                .StartActionAsync(miniGameView.FramePulse, token);
            // Only the batch that spends the last indicator switches the character to its guitar
            // state.
            if (isLastProgressBarIndicator)
            {
                miniGameView.Character.ShowPlayingGuitar();
            }
        }

        public async Task ShowMiniGameSpinRewardsAsync(ILightningMiniGameView miniGameView,
            IReadOnlyList<LightningMiniGameReward> miniGameRewards, LightningMiniGameReels reels, CancellationToken token)
        {
            // The reels at every reward's position are locked before the highlights play.
            foreach (var reward in miniGameRewards)
            {
                reels.Lock(reward.Position);
            }

            await new Parallel(miniGameRewards.Select(r => r.IndicateReward()).ToArray())
                .StartActionAsync(miniGameView.FramePulse, token);
            // Runs after all highlights finish; this call takes no token.
            await miniGameView.Character.ShowSmallWinAsync();
        }

        public async Task ShowCardProgressBarFlyAnimationAsync(ILightningFlyCardProgressBarView flyCardBarView,
            IBingoCard bingoCard, AbstractNode target, ContainerNode placeholder, Action onFlyingStarted,
            CancellationToken token)
        {
            // The fly starts from the card's world position. onFlyingStarted runs just before the
            // animation, so the caller can hide the card's own bar as the copy leaves.
            var cardNode = bingoCard.View.Content;
            var from = cardNode.Parent.CalculateLocalToWorld(cardNode.TransformModel.Position);
            var to = target.Parent.CalculateLocalToWorld(target.TransformModel.Position);
            onFlyingStarted();
            await ShowBoughtItemsFlyAnimationAsync(placeholder, new IContentView[] { flyCardBarView }, from, to,
                placeholder.GetFramePulse(), token);
        }

        /// <summary>
        /// The total panel counts each reward in, in board order.
        /// </summary>
        public async Task ShowTotalPanelFlyRewardsAnimationAsync(IReadOnlyList<LightningMiniGameReward> rewards,
            ILightningMiniGameView miniGameView, CancellationToken token)
        {
            // The panel starts from the config's default amount rather than zero. With a default
            // of 10 and rewards of 200 at position 1 and 50 at position 2, the panel shows 210 and
            // then 260.
            long total = Config.DefaultAmountWinTotalPanel;
            miniGameView.SetTotalPanelWinAmount(total);
            miniGameView.ShowTotalPanel();
            // Rewards are counted in ascending Position order whatever order the list holds.
            // Cancellation between rewards stops the count, and the panel keeps the partial total.
            foreach (var reward in rewards.OrderBy(r => r.Position))
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await reward.CollapseReward().StartActionAsync(miniGameView.FramePulse, token);
                total += reward.Amount;
                miniGameView.SetTotalPanelWinAmount(total);
                // A Grand reward gets the grand pop, and every other type gets the normal pop.
                await (reward.RewardType == LightningRewardType.Grand
                    ? miniGameView.PopGrandTotalPanelAsync()
                    : miniGameView.PopTotalPanelAsync());
            }
        }

        /// <summary>
        /// The unlocked reels spin for the config's spin time and stop on the empty symbol; the
        /// spin's rewards are laid over their cells by the caller.
        /// </summary>
        public async Task ShowReelAnimationAsync(ILightningMiniGameView miniGameView, LightningMiniGameReels miniGameReels,
            CancellationToken token, IReadOnlyList<LightningRewardModel> spinRewards = null)
        {
            var spinConfig = miniGameReels.SpinConfig;
            // The snapshot is taken before starting, so the stop loop addresses exactly the reels
            // that were started.
            var spinning = miniGameReels.SpinningReels.ToList();
            miniGameView.SwitchReverseSlotLightning();
            spinning.ForEach(r => r.Reel.Start(0, new Vector2D(0, spinConfig.SpinVelocity), spinConfig.SpinTime));
            // After the config's SpinDurationMs every started reel stops on EmptySymbolIndex, so a
            // spin always lands on empty cells and the rewards are shown separately.
            await new EmptyIntervalAction(spinConfig.SpinDurationMs).StartActionAsync(miniGameView.FramePulse, token);
            foreach (var reel in spinning)
            {
                reel.Reel.Stop(0, new[] { spinConfig.EmptySymbolIndex });
            }

            miniGameView.SwitchDefaultSlotLightning();
            // Any Grand reward in spinRewards selects the grand end-of-spin indication; null or no
            // Grand gives the normal one.
            if (spinRewards != null && spinRewards.Any(r => r.RewardType == LightningRewardType.Grand))
            {
                miniGameView.IndicateGrandEndSpin();
            }
            else
            {
                miniGameView.IndicateEndSpin();
            }
        }

        /// <summary>
        /// A refill waits for the character's cue to switch the counter; the counter pops and takes the new count at
        /// its own cue, and a refill then holds for the config's AfterPopResetCounterDelayMs.
        /// </summary>
        public async Task ShowSpinCounterUpdatingAsync(ILightningMiniGameView miniGameView, bool isReset,
            int remainingRespinsNumber, CancellationToken token)
        {
            // Only a reset waits for the character's StartSwitchSpinCounter cue before the counter
            // pops.
            if (isReset)
            {
                await TaskUtils.FromEventSafe(a => miniGameView.Character.StartSwitchSpinCounter += a,
                    a => miniGameView.Character.StartSwitchSpinCounter -= a, token);
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // The listener is attached before PopRespinsCounter is called, so a
            // ReadyToUpdateRespinsCount raised during the pop is not missed.
            var countChanging = TaskUtils.FromEventSafe(a => miniGameView.ReadyToUpdateRespinsCount += a,
                a => miniGameView.ReadyToUpdateRespinsCount -= a, token);
            miniGameView.PopRespinsCounter(isReset);
            await countChanging;
            if (token.IsCancellationRequested)
            {
                return;
            }

            // The new count is set only after that cue, so the number changes partway through the
            // pop rather than before it.
            miniGameView.SetRespinsCount(remainingRespinsNumber);
            if (isReset)
            {
                await new EmptyIntervalAction(Config.AfterPopResetCounterDelayMs)
                    .StartActionAsync(miniGameView.FramePulse, token);
            }
        }

        public Task ShowRewardsScaleUpAnimationAsync(IList<LightningMiniGameReward> rewards, IFramePulse pulse,
            CancellationToken token)
        {
            // Staggered like the fly helper: reward i expands after RewardsScaleUpAnimationDelayMs
            // * i, and all run inside one parallel action.
            return new Parallel(rewards.Select((r, i) => (AbstractAction)new Sequence(
                    new EmptyIntervalAction(Config.RewardsScaleUpAnimationDelayMs * i),
                    r.View.ExpandReward())).ToArray())
                .StartActionAsync(pulse, token);
        }

        /// <summary>
        /// The jackpot rewards show one after another: the character plays its jackpot win, at its cue the reward's
        /// win view takes its amount and plays; a grand one then plays the grand win with its amount.
        /// </summary>
        public async Task ShowJackpotAnimationsAsync(ILightningMiniGameView miniGameView,
            IReadOnlyList<LightningMiniGameReward> miniGameRewards, CancellationToken token)
        {
            // Rewards without a win view are skipped, and the rest play strictly one after
            // another.
            foreach (var reward in miniGameRewards.Where(r => r.WinView != null))
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Subscribed before ShowWinJackpot is called, so the character's StartShowJackpot
                // cue cannot fire unobserved.
                var showJackpot = TaskUtils.FromEventSafe(a => miniGameView.Character.StartShowJackpot += a,
                    a => miniGameView.Character.StartShowJackpot -= a, token);
                miniGameView.Character.ShowWinJackpot();
                await showJackpot;
                if (token.IsCancellationRequested)
                {
                    return;
                }

                reward.WinView.SetAmount(reward.Amount);
                miniGameView.SetJackpotWinView(reward.WinView);
                await reward.WinView.GetShowAction().StartActionAsync(miniGameView.FramePulse, token);
                // The grand win is skipped if cancellation arrived during the show action.
                if (reward.RewardType == LightningRewardType.Grand && !token.IsCancellationRequested)
                {
                    await miniGameView.ShowGrandWinAsync(reward.Amount);
                }
            }
        }
    }
}
