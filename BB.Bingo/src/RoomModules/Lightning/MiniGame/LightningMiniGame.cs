/*
 * Plays the Lightning hold-and-spin mini game from a server model. It creates the reels, flies in
 * each initial reward batch, locks those cells, and then loops over spins. Each spin is started by
 * the spin button or its timer, and every spin is matched to the model's rewards by a running spin
 * number. Every reward created along the way is collected in _rewards, which feeds the closing
 * jackpot and total-panel animations. The game stops early when a view or the reels are not
 * created or the game dies, and Dispose releases the reels before the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;
using BB.MonosyneExt;
using Core.Utils;

namespace BB.Bingo.RoomModules.Lightning.MiniGame
{
    /// <summary>
    /// The hold-and-spin bonus game: each initial rewards batch comes in from its bar indicator and
    /// locks its cells, then the player spins (or the timer spins) while respins remain; a spin that
    /// lands rewards locks them and refills the respins. When none remain, the jackpots show and the
    /// total panel counts every reward. The outcome is the server's model; the game only plays it.
    /// </summary>
    internal class LightningMiniGame : BingoMiniGameBase<ILightningMiniGameView, LightningMiniGameModel>
    {
        private readonly LightningConfig _config;
        private readonly IReadOnlyList<LightningRewardJackpotAmountModel> _rewardAmounts;
        private readonly ILightningAnimator _animator;
        private readonly ILightningMiniGameReelsFactory _reelsFactory;
        private readonly ILightningRewardViewFactory _rewardViewFactory;
        private readonly ILightningViewsFactory _viewsFactory;
        /// <summary>
        /// This accumulates every reward from every batch and every spin, in creation order.
        /// </summary>
        private readonly List<LightningMiniGameReward> _rewards = new List<LightningMiniGameReward>();

        /// <summary>
        /// This stays null until the reels are created, which is why Dispose uses a
        /// null-conditional.
        /// </summary>
        private LightningMiniGameReels _reels;

        public LightningMiniGame(LightningMiniGameModel model, ILightningMiniGameView view, LightningConfig config,
            IReadOnlyList<LightningRewardJackpotAmountModel> rewardAmounts, IReadOnlyList<LightningJackpotModel> jackpots,
            ControllerBase controller, ILightningAnimator animator, ILightningMiniGameReelsFactory reelsFactory,
            ILightningRewardViewFactory rewardViewFactory, ILightningViewsFactory viewsFactory,
            Func<IPromosManager> roundPromosManagerCreateFunc, IMiniGamePromoViewFactory promoTimerViewFactory)
            : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _config = config;
            _rewardAmounts = rewardAmounts;
            _animator = animator;
            _reelsFactory = reelsFactory;
            _rewardViewFactory = rewardViewFactory;
            _viewsFactory = viewsFactory;
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Lightning;

        public int RespinsLeft { get; private set; }

        public IReadOnlyList<LightningMiniGameReward> Rewards => _rewards;

        public override async Task PlayGameAsync(CancellationToken token)
        {
            await base.PlayGameAsync(token);
            // The reels are created under StopToken, and the game ends here without reels if
            // creation does not complete or the game has died meanwhile.
            var reelsResult = await _reelsFactory.CreateReelsAsync(MiniGameView, MiniGameModel, _config.SpinConfig, StopToken);
            if (!reelsResult.IsCompleted || IsGameDead)
            {
                return;
            }

            _reels = reelsResult.Result;
            MiniGameView.Character.ShowGreeting();

            var batches = MiniGameModel.InitialRewardsBatches;
            for (var i = 0; i < batches.Count && IsGameAlive; i++)
            {
                // Both views are awaited before the check. A null batch means one of its reward
                // views was not created.
                var batchRewards = await CreateRewardsAsync(batches[i].InitialRewards);
                var flyItemResult = await _viewsFactory.CreateMiniGameFlyItemViewAsync(StopToken);
                if (batchRewards == null || !flyItemResult.IsCompleted)
                {
                    return;
                }

                // The cells are locked before the collecting animation, so they drop out of
                // SpinningReels for the spin loop.
                batchRewards.ForEach(r => _reels.Lock(r.Position));
                // The animator is given the batch index and whether this is the last batch.
                await _animator.ShowMiniGameRewardsCollectingAnimationAsync(MiniGameView, flyItemResult.Result,
                    batchRewards, i, i == batches.Count - 1, StopToken);
            }

            // The respin count is set only after all initial batches have flown in.
            RespinsLeft = MiniGameModel.InitialRespinsNumber;
            MiniGameView.SetRespinsCount(RespinsLeft);
            MiniGameView.ShowInstruction();

            var spinNumber = 0;
            // The loop ends when respins run out, the game dies, or every cell is locked.
            while (RespinsLeft > 0 && IsGameAlive && _reels.SpinningReels.Any())
            {
                await WaitForSpinAsync();
                if (IsGameDead)
                {
                    return;
                }

                // spinNumber counts every spin and is never reset. For example, with 3 initial
                // respins and rewards at RespinNumber 2, spin 1 leaves 2, spin 2 refills to
                // RespinsNumberAfterLock, and the next spin is number 3.
                spinNumber++;
                RespinsLeft--;
                // A spin with no matching entry has null rewards, and the reel animation receives
                // that null.
                var spinRewards = MiniGameModel.SpinRewards.FirstOrDefault(s => s.RespinNumber == spinNumber)?.Rewards;
                await _animator.ShowReelAnimationAsync(MiniGameView, _reels, StopToken, spinRewards);

                // Only a spin that lands at least one reward refills the respins. An empty list
                // counts like no rewards.
                var isReset = spinRewards != null && spinRewards.Count > 0;
                if (isReset)
                {
                    var rewards = await CreateRewardsAsync(spinRewards);
                    if (rewards == null)
                    {
                        return;
                    }

                    // The refill is paced by the character, whose small win greets the landed rewards: it
                    // waits from before they show.
                    RespinsLeft = MiniGameModel.RespinsNumberAfterLock;
                    var counterUpdating = _animator.ShowSpinCounterUpdatingAsync(MiniGameView, true, RespinsLeft, StopToken);
                    await _animator.ShowMiniGameSpinRewardsAsync(MiniGameView, rewards, _reels, StopToken);
                    await counterUpdating;
                }
                else
                {
                    // A spin that lands nothing only counts down, and the counter shows the new,
                    // smaller value.
                    await _animator.ShowSpinCounterUpdatingAsync(MiniGameView, false, RespinsLeft, StopToken);
                }
            }

            await MiniGameView.HideRespinsCounterAsync();
            // The closing animations get all rewards from the batches and the spins, not only the
            // last spin's.
            await _animator.ShowJackpotAnimationsAsync(MiniGameView, _rewards, StopToken);
            await _animator.ShowTotalPanelFlyRewardsAnimationAsync(_rewards, MiniGameView, StopToken);
        }

        public override void Dispose()
        {
            // The reels hold the symbols view, so they are disposed first. They may never have
            // been created.
            _reels?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// A spin starts on the button's click or, if the player waits, when the auto-spin timer
        /// runs out.
        /// </summary>
        private async Task WaitForSpinAsync()
        {
            var spinButton = MiniGameView.SpinButtonComponent;
            await spinButton.ShowAsync();
            // The linked source lets the losing wait be cancelled without touching StopToken,
            // while StopToken still cancels both waits.
            using (var waitCancellation = CancellationTokenSource.CreateLinkedTokenSource(StopToken))
            {
                var clicked = TaskUtils.FromEvent(a => spinButton.Button.Clicked += a,
                    a => spinButton.Button.Clicked -= a, waitCancellation.Token);
                var timer = spinButton.WaitAsync(MiniGameModel.TimeToAutoSpinMs, MiniGameView.FramePulse,
                    waitCancellation.Token);
                // Whichever finishes first ends the wait. Cancelling then ends the other wait,
                // either removing the click handler or stopping the timer.
                await Task.WhenAny(clicked, timer);
                waitCancellation.Cancel();
            }

            // The button and instruction are hidden even after a stop. The caller checks
            // IsGameDead next.
            spinButton.Hide();
            MiniGameView.HideInstruction();
        }

        /// <summary>
        /// Creates the rewards' views on their cells; a jackpot reward takes its tier's amount and
        /// win view. Returns null when a view is not created (the game was stopped).
        /// </summary>
        private async Task<List<LightningMiniGameReward>> CreateRewardsAsync(IReadOnlyList<LightningRewardModel> rewardModels)
        {
            var rewards = new List<LightningMiniGameReward>();
            foreach (var rewardModel in rewardModels)
            {
                var viewResult = await _rewardViewFactory.CreateRewardViewAsync(rewardModel, StopToken);
                if (!viewResult.IsCompleted || IsGameDead)
                {
                    return null;
                }

                MiniGameView.GetDestinationFlyRewardItemNode(rewardModel.Position).AddChild(viewResult.Result.Content);
                // Jackpot amounts are looked up by reward type. A non-regular reward with no
                // configured amount is treated as a regular reward with its own amount.
                var jackpotAmount = _rewardAmounts.FirstOrDefault(a => a.RewardType == rewardModel.RewardType);
                if (rewardModel.RewardType == LightningRewardType.Regular || jackpotAmount == null)
                {
                    rewards.Add(new LightningMiniGameReward(viewResult.Result, rewardModel.Position,
                        rewardModel.RewardType, amount: Math.Max(rewardModel.Reward.Amount, 0)));
                    continue;
                }

                var winViewResult = await _viewsFactory.CreateJackpotWinViewAsync(rewardModel.RewardType, StopToken);
                if (!winViewResult.IsCompleted || IsGameDead)
                {
                    return null;
                }

                // A jackpot reward's amount is its tier amount plus the double promo amount. For
                // example, 5000 plus 2000 gives 7000.
                rewards.Add(new LightningMiniGameReward(viewResult.Result, rewardModel.Position, rewardModel.RewardType,
                    winViewResult.Result, jackpotAmount.Amount + jackpotAmount.DoublePromoAmount));
            }

            // Rewards are recorded only after every reward in the list has its views.
            _rewards.AddRange(rewards);
            return rewards;
        }
    }
}
