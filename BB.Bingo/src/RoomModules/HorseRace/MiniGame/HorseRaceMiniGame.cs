/*
 * Drives the horse race mini game for one bingo round: it animates the user's horse from the old
 * progress to the new progress on the current tier, and may then swap in the next tier behind an
 * unlock popup. Each public phase is a Flow bound to StopToken. Later steps read _raceView and
 * _raceModel, which CreateTierAsync stores and HideTierAsync clears. While the horse runs, a
 * per-frame callback moves the views, marks passed milestones, changes puddle effects and sounds,
 * and shows or hides bot tooltips depending on where the bot sits against the screen edges. City
 * music is lowered while the game shows and restored when it ends.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.HorseRace.Common;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;
using BB.Features.Common.Extension;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame
{
    internal class HorseRaceMiniGame : BingoMiniGameBase<IHorseRaceMiniGameView, HorseRaceGameModel>
    {
        private readonly HorseRaceConfig _config;
        private readonly IHorseRaceViewsFactory _horseRaceViewsFactory;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;

        /// <summary>
        /// Fades the room's back music; the horse race player handles the background loop and the
        /// per-puddle movement sounds.
        /// </summary>
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IHorseRaceSoundPlayer _horseRaceSoundPlayer;

        /// <summary>
        /// Current tier view and the model it was built from; both are null until CreateTierAsync
        /// succeeds, and _raceView is nulled again by HideTierAsync.
        /// </summary>
        private IHorseRaceTierView? _raceView;
        private HorseRaceTierProgressModel? _raceModel;
        private IHorseRaceMinigameUnlockPopupView? _unlockPopupView;
        /// <summary>
        /// Completed milestones of the shown tier that the horse has not yet passed in the
        /// animation, sorted by Position; entries are removed from the front as they are reached.
        /// </summary>
        private List<HorseRaceMilestoneModel>? _completeMilestoneModels;
        /// <summary>
        /// Set when the tier's time has run out; it makes every bot-position check below report
        /// false.
        /// </summary>
        private bool _isBotFinishedRace;
        private bool _botWinningTooltipShown;
        private bool _botLosingTooltipShown;
        private int _currentPuddle;

        public HorseRaceMiniGame
        (
            HorseRaceGameModel model,
            IHorseRaceMiniGameView view,
            HorseRaceConfig config,
            IHorseRaceViewsFactory horseRaceViewsFactory,
            Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            ControllerBase controller,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IHorseRaceSoundPlayer horseRaceSoundPlayer
        ) : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _horseRaceViewsFactory = horseRaceViewsFactory;
            _config = config;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _horseRaceSoundPlayer = horseRaceSoundPlayer;
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.HorseRace;

        /// <summary>
        /// True when the bot's head is left of the screen's left edge, so the bot trails off
        /// screen; the losing tooltip is tied to this case.
        /// </summary>
        private bool IsBotBehindScreenLeftSide
            => !_isBotFinishedRace && _raceView!.ScreenComponent.LeftScreenSideWorldPosition.X > _raceView.BotParticipantComponent.HeadWorldPosition.X;

        /// <summary>
        /// True when the bot's tail is right of the screen's right edge, so the bot leads off
        /// screen; the winning tooltip is tied to this case.
        /// </summary>
        private bool IsBotBehindScreenRightSide
            => !_isBotFinishedRace && _raceView!.ScreenComponent.RightScreenSideWorldPosition.X < _raceView.BotParticipantComponent.TailWorldPosition.X;

        private bool IsBotOnScreen
            => !_isBotFinishedRace && !IsBotBehindScreenLeftSide && !IsBotBehindScreenRightSide;

        private bool IsUnlockPopupActive
            => _unlockPopupView != null;

        public override Task OnShowingAsync(CancellationToken token)
        {
            // Runs the base showing, fades city music from full volume down to CityMusicLowVolume,
            // then builds the tier view for the old progress. ShowTierAsync in PlayGameAsync needs
            // that view.
            return new Flow(StopToken, $"{nameof(HorseRaceMiniGame)} {nameof(PlayGameAsync)}")
                .WithTask(() => base.OnShowingAsync(token))
                .WithVoid(() => FadeCityMusic(1f, _config.CityMusicLowVolume))
                .WithTask(() => CreateTierAsync(GetTierProgressModel()))
                .Run();
        }

        public override Task PlayGameAsync(CancellationToken token)
        {
            Flow flow = new Flow(StopToken, $"{nameof(HorseRaceMiniGame)} {nameof(PlayGameAsync)}")
                .WithTask(() => base.PlayGameAsync(token))
                .WithVoid(() => _horseRaceSoundPlayer.PlaySound("sound_bg", true, false, false))
                .WithTask(() => ShowTierAsync(false))
                .WithTask(ShowTierProgressAsync);

            // When the tier changed, the old tier runs up to its end, then it is hidden and the
            // new tier is created while the unlock popup loads. The tier is animated in only when
            // no popup covers it.
            if (MiniGameModel.IsTierChanged)
            {
                var extraTierModel = GetExtraTierProgressModel();
                flow.WithTask(HideTierAsync)
                    .WithTask(() => Task.WhenAll(CreateTierAsync(extraTierModel), ShowUnlockPopupAsync(extraTierModel)))
                    .WithTask(() => ShowTierAsync(!IsUnlockPopupActive))
                    .WithTask(HideUnlockPopupAsync);

                // A new tier with progress gets its own run. Otherwise only a fixed delay follows
                // before the game ends.
                if (extraTierModel.EndProgress > 0)
                {
                    flow.WithTask(ShowTierProgressAsync);
                }
                else
                {
                    flow.WithTask(() => MonosyneTimer.WaitSafeAsync(_config.EndMinigameDelayMs, MiniGameView.FramePulse, StopToken));
                }
            }

            // Closing steps: send the room message, stop the background loop and fade city music
            // from the low volume back to full.
            flow.WithVoid(() => _bingoRoomCommunicationService.Send("SEND_MESSAGE"))
                .WithVoid(() => _horseRaceSoundPlayer.StopSound("sound_bg"))
                .WithVoid(() => FadeCityMusic(_config.CityMusicLowVolume, 1f));

            return flow.Run();
        }

        private async Task ShowUnlockPopupAsync(HorseRaceTierProgressModel tierProgressModel)
        {
            var result = await _horseRaceViewsFactory.CreateMinigameUnlockPopupViewAsync(tierProgressModel, StopToken);
            // On cancellation _unlockPopupView stays null, so IsUnlockPopupActive is false and the
            // later steps show the tier with animation and the title directly.
            if (result.IsCancelled)
            {
                return;
            }

            _unlockPopupView = result.Result;
            MiniGameView.PopupPlaceholder.AddChild(_unlockPopupView);
            await _unlockPopupView.ShowAsync();
        }

        private async Task HideUnlockPopupAsync()
        {
            // With no popup, nothing else will ask for the title, so it is shown here at once.
            if (!IsUnlockPopupActive)
            {
                _raceView?.MovesComponent.ShowTitle();
                return;
            }

            // The popup raises ShowTitleRequired during its reward and hide steps. The handler
            // removal is also registered on StopToken so it is detached when the game stops before
            // this method unsubscribes.
            _unlockPopupView!.ShowTitleRequired += OnShowTitleRequired;
            StopToken.Register(() => _unlockPopupView.ShowTitleRequired -= OnShowTitleRequired);

            await new Flow(StopToken, nameof(HideUnlockPopupAsync))
                .WithTask(_unlockPopupView.ShowRewardsAsync)
                .WithTask(_unlockPopupView.HideAsync)
                .Run();

            if (IsGameAlive)
            {
                _unlockPopupView.ShowTitleRequired -= OnShowTitleRequired;
            }

            // The popup is detached and disposed whether or not the game is still alive.
            _unlockPopupView.RemoveFromParent(ComponentRemoveMode.Dispose);
        }

        private void OnShowTitleRequired()
        {
            _raceView?.MovesComponent.ShowTitle();
        }

        /// <summary>
        /// Builds the model for the tier the user was on before this round. The run starts at the
        /// old balanced progress, which takes the slot named startProgress in
        /// GetExtraTierProgressModel. It ends at the tier's full Size when the tier changed, else
        /// at the current balanced progress. Example: old progress 40, tier size 100, tier changed
        /// gives a run from 40 to 100.
        /// </summary>
        private HorseRaceTierProgressModel GetTierProgressModel()
        {
            var progress = MiniGameModel.ProgressOld;
            var prevTierNumber = progress.Tier;
            var tierModel = MiniGameModel.TiersOld[prevTierNumber];
            var startProgress = MiniGameModel.IsTierChanged ? tierModel.Size : MiniGameModel.ProgressCurrent.BalancedProgress;
            return new HorseRaceTierProgressModel(
                MiniGameModel.MinigameMoves,
                tierModel,
                progress.BalancedProgress,
                startProgress,
                MiniGameModel.CompletedMilestones,
                progress.TimeEnd.TimeLeft()
            );
        }

        /// <summary>
        /// Model for the newly reached tier: no moves to show, and a run from 0 to the current
        /// balanced progress.
        /// </summary>
        private HorseRaceTierProgressModel GetExtraTierProgressModel()
        {
            var currentProgress = MiniGameModel.ProgressCurrent;
            var newTierNumber = currentProgress.Tier;
            var tierModel = MiniGameModel.TiersCurrent[newTierNumber];
            return new HorseRaceTierProgressModel(
                moves: 0,
                tierModel,
                startProgress: 0,
                currentProgress.BalancedProgress,
                MiniGameModel.CompletedMilestones,
                currentProgress.TimeEnd.TimeLeft()
            );
        }

        private async Task CreateTierAsync(HorseRaceTierProgressModel raceModel)
        {
            var tierViewResult = await _horseRaceViewsFactory.CreateMinigameTierViewAsync
            (
                raceModel.TierModel,
                raceModel.StartProgress,
                raceModel.TimeLeft,
                StopToken
            );

            // On cancellation the previous _raceView and _raceModel are left in place.
            if (tierViewResult.IsCancelled)
            {
                return;
            }

            // The created view is disposed here because no later step will attach it once the game
            // is dead.
            if (IsGameDead)
            {
                tierViewResult.Result.Dispose();
                return;
            }

            _raceModel = raceModel;
            _raceView = tierViewResult.Result;
        }

        /// <summary>
        /// Plays one tier's run. It is called once per shown tier, so the tooltip flags and the
        /// milestone queue are rebuilt each time. Without a created view or model it does nothing.
        /// </summary>
        private Task ShowTierProgressAsync()
        {
            if (_raceModel == null || _raceView == null)
            {
                return Task.CompletedTask;
            }

            _botWinningTooltipShown = false;
            _botLosingTooltipShown = false;
            // Zero time left means the bot has finished, which turns off tooltips and the end
            // popup for this run.
            _isBotFinishedRace = _raceModel.TimeLeft == TimeSpan.Zero;

            var tierModel = _raceModel.TierModel;
            // Milestone numbers completed on this tier only; milestones from other tiers are
            // filtered out by tier number.
            var completedMilestonesNumbers = _raceModel.CompletedMilestones
                .Where(x => x.Tier == tierModel.Number)
                .Select(x => x.Milestone);

            _completeMilestoneModels = tierModel.Milestones
                .Where(x => completedMilestonesNumbers.Contains(x.Number))
                .OrderBy(x => x.Position)
                .ToList();

            // Hides background pages outside the current screen edges before any movement; the
            // per-frame callback repeats this as the view scrolls.
            _raceView.PagesComponent.HideBackgroundPages
            (
                _raceView.ScreenComponent.LeftScreenSideWorldPosition,
                _raceView.ScreenComponent.RightScreenSideWorldPosition
            );

            Flow flow = new Flow(StopToken, $"{nameof(HorseRaceMiniGame)} {nameof(ShowTierProgressAsync)}")
                .WithVoid(TryShowBotProgressTooltip)
                .WithTask(() => _raceView.MovesComponent.ShowMovesAsync(_raceModel.Moves, StopToken), _raceModel.Moves > 0)
                .WithTask(_raceView.UserParticipantComponent.SetStateStartRunAsync);

            // A finished tier splits the total run time by distance. The horse reaches the finish
            // line through the progress animation, then glides on to the zone behind the finish in
            // the remaining milliseconds.
            if (_raceModel.IsTierFinished)
            {
                var userAnimationDurationMs = _config.HorseRaceRunDurationMs;
                var toFinishAnimationDurationMs = CalculateFromUserToFinishAnimationDurationMs
                (
                    _raceView.UserParticipantComponent.HorsePosition,
                    userAnimationDurationMs
                );

                // Example: 2000 ms total and 1500 ms to the finish leaves 500 ms for the glide
                // past it.
                var afterFinishAnimationDurationMs = userAnimationDurationMs - toFinishAnimationDurationMs;

                flow.WithTask(() => StartUserParticipantAnimationAsync
                    (_raceModel.EndProgress, _raceModel.StartProgress, toFinishAnimationDurationMs))

                    .WithTask(() => _raceView.UserParticipantComponent.HorseNode.GetMoveAction(
                        _raceView.UserParticipantComponent.HorsePosition,
                        _raceView.TierComponent.BehindFinishZonePosition, afterFinishAnimationDurationMs)
                        .StartActionAsync(MiniGameView.FramePulse, StopToken));
            }
            else
            {
                // An unfinished tier stops the horse, then shows a winning or losing popup only if
                // the bot is visible; otherwise it just waits EndMinigameDelayMs.
                flow.WithTask(() => StartUserParticipantAnimationAsync(_raceModel.EndProgress, _raceModel.StartProgress, _config.HorseRaceRunDurationMs))
                    .WithTask(() => _raceView.UserParticipantComponent.SetStateStopRunAsync())
                    .WithTask(() => IsBotOnScreen
                        ? ShowParticipantsProgressPopupAsync(_raceModel.IsUserWinning)
                        : MonosyneTimer.WaitSafeAsync(_config.EndMinigameDelayMs, MiniGameView.FramePulse, StopToken));
            }

            return flow.Run();
        }

        /// <summary>
        /// Scales the total duration by the share of the way to the behind-finish zone that lies
        /// before the finish line. Example: user at X=100, finish at 400, behind-finish at 500,
        /// total 2000 gives 2000 * 300 / 400 = 1500 ms.
        /// </summary>
        private int CalculateFromUserToFinishAnimationDurationMs(Monosyne.Vector2D userParticipantPosition, int totalAnimationDurationMs)
        {
            var toBehindFinishDistance = _raceView!.TierComponent.BehindFinishZonePosition.X - userParticipantPosition.X;
            var toFinishDistance = _raceView!.TierComponent.FinishPosition.X - userParticipantPosition.X;

            var newDuration = totalAnimationDurationMs * toFinishDistance / toBehindFinishDistance;
            return (int)newDuration;
        }

        /// <summary>
        /// Attaches the tier view. It either plays the view's show animation or sets it static, for
        /// when the unlock popup is covering the tier.
        /// </summary>
        private async Task ShowTierAsync(bool withAnimation)
        {
            if (_raceView == null)
            {
                return;
            }

            MiniGameView.TierPlaceholder.AddChild(_raceView);

            if (withAnimation)
            {
                await MiniGameView.ShowTierAsync();
            }
            else
            {
                MiniGameView.SetTierStatic();
            }
        }

        private async Task HideTierAsync()
        {
            if (_raceView == null)
            {
                return;
            }

            await MiniGameView.HideTierAsync();
            // When the game died during the hide animation, the view is left attached and
            // _raceView keeps its value.
            if (IsGameDead)
            {
                return;
            }

            // The view is removed and disposed, and the field cleared, so the next CreateTierAsync
            // can store the new tier.
            MiniGameView.TierPlaceholder.RemoveChild(_raceView, ComponentRemoveMode.Dispose);
            _raceView = null;
        }

        /// <summary>
        /// Interpolates the progress linearly from oldProgress to currentProgress over durationMs.
        /// Each value goes to OnUserAnimatedProgressValueChanged. The puddle effect and movement
        /// sound start from the puddle at the old progress.
        /// </summary>
        private async Task StartUserParticipantAnimationAsync(int currentProgress, int oldProgress, int durationMs)
        {
            _currentPuddle = _raceModel!.TierModel.GetPuddleByBalancedProgress(oldProgress);
            _raceView!.UserParticipantComponent.SetPuddleEffect(_currentPuddle);
            _horseRaceSoundPlayer.PlayUserParticipantMovementSound(_currentPuddle);
            await new InterpolateIntervalAction<float>()
                .WithParameters(durationMs, oldProgress, currentProgress, MathHelper.LinearFloatInterpolationDelegate)
                .WithAction(OnUserAnimatedProgressValueChanged)
                .StartActionAsync(MiniGameView.FramePulse, StopToken);

            // _currentPuddle may have changed during the run, so this stops the sound of the last
            // puddle entered.
            _horseRaceSoundPlayer.StopUserParticipantMovementSound(_currentPuddle);
        }

        /// <summary>
        /// Picks a random line from the user or bot text set to match who is ahead and shows that
        /// side's popup.
        /// </summary>
        private Task ShowParticipantsProgressPopupAsync(bool isUserWinning)
        {
            if (isUserWinning)
            {
                var text = _config.UserParticipantPopupTexts.GetRandomText();
                return _raceView!.PopupsComponent.ShowUserWinningPopupWithTextAsync(text);
            }
            else
            {
                var text = _config.BotParticipantPopupTexts.GetRandomText();
                return _raceView!.PopupsComponent.ShowBotWinningPopupWithTextAsync(text);
            }
        }

        /// <summary>
        /// Called on every interpolation step: moves the horse and the small track marker, updates
        /// the numeric display, hides off-screen background pages and updates bot tooltips.
        /// </summary>
        private void OnUserAnimatedProgressValueChanged(float currentProgress)
        {
            _raceView!.UserParticipantComponent.SetProgressStatic(currentProgress);
            _raceView.TierMidgetComponent.SetUserProgressStatic(currentProgress);
            _raceView.RaceContent.Numeric.Value = currentProgress;
            _raceView.PagesComponent.HideBackgroundPages
            (
                _raceView.ScreenComponent.LeftScreenSideWorldPosition,
                _raceView.ScreenComponent.RightScreenSideWorldPosition
            );

            // A visible bot clears any shown tooltip. An off-screen bot gets the tooltip for its
            // side.
            if (IsBotOnScreen)
            {
                TryHideBotProgressTooltip();
            }
            else
            {
                TryShowBotProgressTooltip();
            }

            // Only the nearest unreached milestone is checked, so at most one milestone is marked
            // as won per step.
            var milestone = _completeMilestoneModels!.FirstOrDefault();
            if (milestone != null && milestone.BalancedPosition <= currentProgress)
            {
                _raceView.TierComponent.SetMilestoneWinState(milestone.Number);
                _raceView.TierMidgetComponent.SetMilestoneWinState(milestone.Number);
                _completeMilestoneModels!.RemoveAt(0);

                // Passing any milestone except the finish swaps to the puddle at the current
                // progress: the old movement sound stops and the new one starts.
                if(milestone.Type != HorseRaceMilestoneType.Finish)
                {
                    _horseRaceSoundPlayer.StopUserParticipantMovementSound(_currentPuddle);
                    _currentPuddle = _raceModel!.TierModel.GetPuddleByBalancedProgress((int)currentProgress);
                    _raceView.UserParticipantComponent.SetPuddleEffect(_currentPuddle);
                    _horseRaceSoundPlayer.PlayUserParticipantMovementSound(_currentPuddle);
                }
            }
        }

        /// <summary>
        /// Shows at most one tooltip per call, losing checked first. The flags stop the same
        /// tooltip from being shown again until it is hidden.
        /// </summary>
        private void TryShowBotProgressTooltip()
        {
            if (IsBotBehindScreenLeftSide && !_botLosingTooltipShown)
            {
                _raceView!.TooltipsComponent.ShowBotLosingTooltip();
                _botLosingTooltipShown = true;
            }
            else if (IsBotBehindScreenRightSide && !_botWinningTooltipShown)
            {
                _raceView!.TooltipsComponent.ShowBotWinningTooltip();
                _botWinningTooltipShown = true;
            }
        }

        /// <summary>
        /// Hides the losing tooltip if shown, otherwise the winning one, and clears its flag so it
        /// can be shown again.
        /// </summary>
        private void TryHideBotProgressTooltip()
        {
            if (_botLosingTooltipShown)
            {
                _raceView!.TooltipsComponent.HideBotLosingTooltip();
                _botLosingTooltipShown = false;
            }
            else if (_botWinningTooltipShown)
            {
                _raceView!.TooltipsComponent.HideBotWinningTooltip();
                _botWinningTooltipShown = false;
            }
        }

        private void FadeCityMusic(float startVolume, float endVolume)
        {
            _bingoRoomSoundsPlayer.FadeRoomBackMusic(startVolume, endVolume, _config.FadeCityMusicVolumeDurationMs, MiniGameView.FramePulse);
        }
    }
}
