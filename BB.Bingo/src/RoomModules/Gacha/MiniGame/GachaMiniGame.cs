/*
 * Runs the gacha round mini-game. It fills its view before showing, waits for the single pick from
 * the pick manager, then plays every spin in the model, where each spin is a list of rewards. Egg
 * rewards advance a progress bar tracked in _currentEggIndex. That index starts from the progress
 * bar model and wraps around when it reaches the bar size, which sends a message to the room and
 * plays a big-win animation. Every other reward is shown in a big-size reward view. LoadingAsync
 * preloads resources, OnShowingAsync fills the view, and PlayGameAsync returns once the pick is
 * done and a short closing delay has passed.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Gacha.Common;
using BB.Bingo.RoomModules.Gacha.Common.Models;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Resources.Loader;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using PackageAttributes;
using BB.Bingo.Common.Managers.Picks.OnePick;
using BB.Bingo.Room.Common.Promo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Gacha.MiniGame
{
    class GachaMiniGame : BingoMiniGameBase<IGachaMiniGameView, GachaMinigameModel>
    {
        /// <summary>
        /// Pause in milliseconds that PlayGameAsync keeps after the pick has been made, before it
        /// returns.
        /// </summary>
        private const int EndGameDelayMs = 500;
        /// <summary>
        /// Number of picks given to the pick manager; a single pick starts all spins.
        /// </summary>
        private const int AvailableUserPicks = 1;

        private readonly GachaProgressBarModel _progressBarModel;
        private readonly IGachaMiniGameViewsFactory _gachaMiniGameViewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IBigSizeRewardViewFactory _bigSizeRewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IGachaMixerItemsInitializer _gachaMixerItemsInitializer;
        private readonly IOneItemAutoPickManager _pickManager;

        /// <summary>
        /// Position of the next egg on the progress bar. It is compared against ProgressBarSize to
        /// detect a full bar and is reduced by that size on each wrap.
        /// </summary>
        private int _currentEggIndex;

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Gacha;

        public GachaMiniGame(
            GachaMinigameModel miniGameModel,
            GachaProgressBarModel progressBarModel,
            IGachaMiniGameView miniGameView,
            IMiniGameTimer miniGameTimer,
            IGachaMiniGameViewsFactory gachaMiniGameViewsFactory,
            IRewardViewFactory rewardViewFactory,
            IBigSizeRewardViewFactory bigSizeRewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IPreloadResourcesCommand preloadResourcesCommand,
            IOneItemAutoPickManagerFactory pickManagerFactory,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IGachaMixerItemsInitializer gachaMixerItemsInitializer,
            Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            ControllerBase controller)
            : base(miniGameModel, miniGameView, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _progressBarModel = progressBarModel;
            // The egg index starts from the progress bar's current value rather than from zero.
            _currentEggIndex = progressBarModel.ProgressBarValue;
            _gachaMiniGameViewsFactory = gachaMiniGameViewsFactory;
            _rewardViewFactory = rewardViewFactory;
            _bigSizeRewardViewFactory = bigSizeRewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _preloadResourcesCommand = preloadResourcesCommand;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _gachaMixerItemsInitializer = gachaMixerItemsInitializer;
            // The pick manager is bound to the view's button, the timer and the model's time
            // limit. OnSpinPickedAsync, subscribed here, is what plays the spins.
            _pickManager = pickManagerFactory.Create(AvailableUserPicks, MiniGameView.Button, miniGameTimer, MiniGameModel.TimeLimitMs, MiniGameView.FramePulse);
            _pickManager.PickedAsync.Fired += OnSpinPickedAsync;
        }

        public override async Task OnShowingAsync(CancellationToken token)
        {
            await FillMiniGameViewAsync(token);
            await base.OnShowingAsync(token);
        }

        /// <summary>
        /// The supplied showing behavior is replaced by a generic one with a fade setting of 1 and
        /// the always-widget option on both show and hide.
        /// </summary>
        public override Task OnShowAsync(IViewContext viewContext, UI.ShowingBehavior.IShowingBehavior showingBehavior, CancellationToken token)
        {
            var genericShowingBehavior = new MiniGameGenericShowingBehavior(MiniGameView)
            {
                FadeSettings = new UI.ShowingBehavior.Settings.FadeSettings(1f)
            };
            genericShowingBehavior.ShowOptions |= UI.ShowingBehavior.ShowingBehaviorOptions.ShowAsAlwaysWidget;
            genericShowingBehavior.HideOptions |= UI.ShowingBehavior.ShowingBehaviorOptions.ShowAsAlwaysWidget;

            return base.OnShowAsync(viewContext, genericShowingBehavior, token);
        }

        public override async Task PlayGameAsync(CancellationToken token)
        {
            // Waits on StopToken rather than on the passed token.
            await _pickManager.WaitPicksAsync(StopToken);

            // A game stopped during the wait skips the closing delay.
            if (!IsGameAlive)
                return;

            await MonosyneTimer.WaitSafeAsync(EndGameDelayMs, MiniGameView.FramePulse, StopToken);
        }

        public override async Task LoadingAsync(IViewContext viewContext, CancellationToken token)
        {
            // Resources for the RoundRunning_End checkpoint are preloaded before the base loading
            // runs.
            await _preloadResourcesCommand.ExecuteAsync(Checkpoints.RoundRunning_End, viewContext, token);

            await base.LoadingAsync(viewContext, token);
        }

        private async Task OnSpinPickedAsync(bool picked)
        {
            // The handler unsubscribes before doing anything else, so it cannot start the spin
            // sequence a second time.
            _pickManager.PickedAsync.Fired -= OnSpinPickedAsync;

            // Each spin plays the pick animation and then its reward list. If the game is dead
            // after either step, the remaining spins are dropped.
            foreach (var spinReward in MiniGameModel.Spins)
            {
                await MiniGameView.PlayPickAnimationAsync();

                if (IsGameDead)
                    break;

                await PlayWinRewardAnimationAsync(spinReward);

                if (IsGameDead)
                    break;
            }
        }

        private async Task FillMiniGameViewAsync(CancellationToken token)
        {
            // The life animation view and one reward view per current egg reward are created as
            // one transaction. If it is cancelled, nothing is filled, and the promo timer and
            // mixer items are skipped as well.
            var operationResult = await TransactionsFacade.CreateAllOrDisposeAsync(token,
                () => _gachaMiniGameViewsFactory.CreateLifeAnimationViewAsync(token),
                CreateRewardViewsOperations(MiniGameModel.CurrentEggsRewards, token));

            if (operationResult.IsCancelled)
                return;

            // Item1 is the life animation view and Item2 the reward views, in CurrentEggsRewards
            // order.
            MiniGameView.FillLifes(MiniGameModel, operationResult.Result.Item1);

            var hasOldRewards = MiniGameModel.OldEggsRewards.Count > 0;
            var bigWinRewardText = GetRewardText(MiniGameModel.BigWinReward);
            // Only the first old egg reward supplies text; with no old rewards the text is empty.
            var oldRewardText = hasOldRewards ? GetRewardText(MiniGameModel.OldEggsRewards[0]) : string.Empty;
            MiniGameView.FillEggProgress(_progressBarModel, operationResult.Result.Item2, hasOldRewards, bigWinRewardText, oldRewardText);

            // The promo timer is shown when the model has promo seconds or when any old rewards
            // exist.
            if (MiniGameModel.PromoSeconds > 0 | hasOldRewards)
            {
                await ShowPromoTimerAsync(token);
            }
            await _gachaMixerItemsInitializer.InitAsync(MiniGameView.MixerItems, token);
        }

        private async Task ShowPromoTimerAsync(CancellationToken token)
        {
            var promoViewOperationResult = await _gachaMiniGameViewsFactory.CreatePromoTimerViewAsync(token);

            // A promo view that did not finish loading leaves the mini-game without a promo timer.
            if (!promoViewOperationResult.IsCompleted)
                return;

            var gachaPromoTimerView = promoViewOperationResult.Result;

            MiniGameView.AddPromo(gachaPromoTimerView);
            // The same view is added to the mini-game view and registered with PromosManager as
            // the longest promo timer.
            PromosManager.SetLongestPromoTimerView(gachaPromoTimerView);
        }

        private Func<Task<OperationResult<IContentView>>>[] CreateRewardViewsOperations(IReadOnlyList<RewardModel> rewards, CancellationToken token)
        {
            // Builds one creation function per reward, in list order, so the transaction can run
            // them together.
            return rewards.Select(r => _rewardViewFactory.CreateAsync(r, token)).WrapTasksWithFunc();
        }

        private async Task PlayWinRewardAnimationAsync(IReadOnlyList<RewardModel> rewards)
        {
            foreach (var reward in rewards)
            {
                // GachaEgg rewards feed the progress bar with their amount cast to int. Any other
                // type is shown in a big-size view with its text, and is passed over if that view
                // is not created.
                if (reward.Type == RewardType.GachaEgg)
                {
                    await PlayWinEggAnimationAsync((int)reward.Amount);
                }
                else
                {
                    var operationResult = await _bigSizeRewardViewFactory.CreateAsync(reward, StopToken);

                    if (operationResult.IsCompleted)
                        await MiniGameView.PlayWinRewardAnimationAsync(operationResult.Result, GetRewardText(reward));
                }

                // Checked after every reward, so a stopped game ends the list early.
                if (IsGameDead)
                    return;
            }
        }

        private async Task PlayWinEggAnimationAsync(int progressRewardAmount)
        {
            await RunWinEggsAnimationsAsync(progressRewardAmount);

            if (IsGameDead)
                return;

            // Example: index 8 plus amount 3 gives 11. With bar size 10 that reaches the limit, so
            // the index wraps to 1 and the big win plays.
            _currentEggIndex += progressRewardAmount;

            if (_currentEggIndex >= _progressBarModel.ProgressBarSize)
            {
                _bingoRoomCommunicationService.Send("SEND_MESSAGE");
                _currentEggIndex -= _progressBarModel.ProgressBarSize;
                // The big win shows the views for CurrentEggsRewards together with several copies
                // of BigWinReward, where the view decides the number of copies.
                var rewards = MiniGameModel.CurrentEggsRewards;

                var createRewardViewOperations = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken, CreateRewardViewsOperations(rewards, StopToken));

                if (createRewardViewOperations.IsCancelled)
                    return;

                // Each copy comes from a separate factory call for the same reward, so the
                // animation gets separate view instances.
                var bigWinRewardViewOperation = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken,
                    Enumerable.Repeat<Func<Task<OperationResult<IContentView>>>>(
                        () => _rewardViewFactory.CreateAsync(MiniGameModel.BigWinReward, StopToken), MiniGameView.CalculateRewardsForBigWinAnimation()).ToArray());

                if (bigWinRewardViewOperation.IsCompleted)
                {
                    await MiniGameView.PlayBigWinAnimationAsync(MiniGameModel.BigWinReward.Amount, createRewardViewOperations.Result, bigWinRewardViewOperation.Result);

                    // The big-win copies are disposed here, after the animation.
                    bigWinRewardViewOperation.Result.ForEach(r => r.Dispose());

                    // Egg states are redrawn at the wrapped index only if the game is still alive.
                    if (IsGameAlive)
                        MiniGameView.UpdateEggsStates(_currentEggIndex);
                }
            }
        }

        private async Task RunWinEggsAnimationsAsync(int progressRewardAmount)
        {
            var multiplierOperationResult = await _gachaMiniGameViewsFactory.CreateMultiplierViewAsync(StopToken);

            if (multiplierOperationResult.IsCancelled)
                return;

            var multiplier = multiplierOperationResult.Result;

            // The multiplier shows the amount only for wins of more than one egg; otherwise it is
            // hidden.
            if (progressRewardAmount > 1)
                multiplier.SetAmount(progressRewardAmount);
            else
                multiplier.Hide();

            // Animation stops at the end of the bar. For example, index 8, amount 3 and size 10
            // give min(3, 2) = 2 eggs animated.
            var animateItemsCount = Math.Min(progressRewardAmount, _progressBarModel.ProgressBarSize - _currentEggIndex);

            // One bar item view fewer than the number of animated eggs is requested, so the
            // example above asks for one.
            var barItemsViewOperation = await _gachaMiniGameViewsFactory.CreateBarItemViewsAsync(animateItemsCount - 1, StopToken);

            if (barItemsViewOperation.IsCancelled)
                return;

            // The animation starts at the index before PlayWinEggAnimationAsync advances it.
            await MiniGameView.PlayWinEggAnimationAsync(_currentEggIndex, multiplier, barItemsViewOperation.Result);
        }

        private string GetRewardText(RewardModel reward)
        {
            // Time-based reward types are formatted as a short duration with DenyZero. Every other
            // type goes through the description creator with its item id and amount in Large mode.
            switch (reward.Type)
            {
                case RewardType.TimeLimited:
                case RewardType.Time:
                case RewardType.TimeBoost:
                    return reward.Amount.ToShortDescriptionString(TimeFormatter.Settings.DenyZero);
                default:
                    return _rewardDescriptionTextCreator.Create(reward.Type, new Options { Id = reward.ItemId, Amount = reward.Amount, ExpirationTime = reward.Amount }, TextModes.Large);
            }
        }
    }
}
