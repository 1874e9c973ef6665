using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.HeartsOrSpades.Common;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Factories;
using BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views;
using BB.Bingo.RoomModules.HeartsOrSpades.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.HeartsOrSpades.MiniGame
{
    /// <summary>
    /// Runs one hearts-or-spades round: the ladder's levels are played bottom first; on each level
    /// the player picks cards, every wrong card costs a life, and the server's level model says
    /// how many lives the level used and whether it was won. The game ends on the first level not
    /// won or on the last level, and the last level won pays its reward.
    /// </summary>
    internal class HosMiniGame : BingoMiniGameBase<IHosMiniGameView, HosMinigameModel>
    {
        private readonly IMiniGameTimer _timer;
        private readonly IHosViewsFactory _viewsFactory;
        private readonly IHosAnimator _animator;
        private readonly IHosPickManagerFactory _pickManagerFactory;
        private IMultiItemsPickManager _pickManager;

        public HosMiniGame(HosMinigameModel model, IHosMiniGameView view, IMiniGameTimer timer, ControllerBase controller,
            Func<IPromosManager> roundPromosManagerCreateFunc, IMiniGamePromoViewFactory promoTimerViewFactory,
            IHosViewsFactory viewsFactory, IHosAnimator animator, IHosPickManagerFactory pickManagerFactory) :
            base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _timer = timer;
            _viewsFactory = viewsFactory;
            _animator = animator;
            _pickManagerFactory = pickManagerFactory;
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.HeartsOrSpades;

        /// <summary>
        /// Index of the last level won, -1 when none was; set as the game plays.
        /// </summary>
        public int WonLevelIndex { get; private set; } = -1;

        public override async Task PlayGameAsync(CancellationToken token)
        {
            await base.PlayGameAsync(token);

            var levels = MiniGameModel.Levels;
            var ladderResult = await _viewsFactory.CreateLadderAsync(MiniGameView.LadderNode,
                new LadderParameters(levels, false), StopToken);
            if (ladderResult.IsCancelled || IsGameDead) return;
            var ladder = ladderResult.Result;

            MiniGameView.LivesIndicators.SwitchOnLives(MiniGameModel.LivesCount);
            MiniGameView.SetOnProgressBarIndicatorsState(MiniGameModel.CollectedItems);
            await _animator.GetFlyItemsToLadderAnimationAsync(0, Math.Min(MiniGameModel.CollectedItems,
                MiniGameModel.ItemsToActivate), ladder.LevelsViews[0], MiniGameView, StopToken);
            MiniGameView.MinimizeProgressBar();
            await RunAsync(_animator.GetBannersPresentationAction(ladder, levels));

            _pickManager = _pickManagerFactory.Create(MiniGameView.Buttons, _timer, MiniGameModel.TimeLimitMs,
                MiniGameView.FramePulse);

            for (var i = 0; i < levels.Count && IsGameAlive; i++)
            {
                var level = levels[i];
                await RunAsync(_animator.GetSwitchFromCurrentToNextLevelAction(i, ladder));
                if (!level.IsAutoComplete)
                    await PlayLevelAsync(level);
                if (IsGameDead || !level.IsWon) break;
                WonLevelIndex = i;
            }

            if (IsGameDead || WonLevelIndex < 0) return;

            await RunAsync(new Sequence(_animator.GetWonRewardFlyAction(WonLevelIndex, ladder),
                _animator.GetWinBannerAction(ladder, WonLevelIndex, WonLevelIndex == levels.Count - 1)));
        }

        /// <summary>
        /// The level's first LivesUsed picks are wrong cards, each taking a life; a won level ends
        /// with one right card (the joker on a joker level).
        /// </summary>
        private async Task PlayLevelAsync(HosLevelModel level)
        {
            var picks = level.IsWon ? level.LivesUsed + 1 : level.LivesUsed;
            for (var pick = 0; pick < picks && IsGameAlive; pick++)
            {
                var index = await PickAsync();
                if (IsGameDead) return;

                if (pick < level.LivesUsed)
                {
                    await RunAsync(MiniGameView.GetWrongCardAction(index));
                    MiniGameView.LivesIndicators.SwitchOffOneLife();
                }
                else
                {
                    await RunAsync(level.IsJoker
                        ? new Sequence(MiniGameView.GetRightCardAction(index), MiniGameView.GetShowJokerAction())
                        : MiniGameView.GetRightCardAction(index));
                }
            }
        }

        /// <summary>
        /// Waits for one card (the timer picks one when time runs out) and returns its index.
        /// </summary>
        private async Task<int> PickAsync()
        {
            _pickManager.Reset();
            await RunAsync(new Sequence(MiniGameView.GetTimerResetAction(), MiniGameView.GetEnableButtonsAction()));
            await _pickManager.WaitPicksAsync(StopToken);
            if (IsGameDead) return -1;

            var picked = _pickManager.GetPickedItems().Last();
            await RunAsync(MiniGameView.GetDisableButtonsAction());
            await MiniGameView.OnItemPickedAsync(picked.Button);
            return picked.Index;
        }

        private Task RunAsync(AbstractAction action) =>
            action.StartActionAsync(MiniGameView.FramePulse, StopToken);
    }
}
