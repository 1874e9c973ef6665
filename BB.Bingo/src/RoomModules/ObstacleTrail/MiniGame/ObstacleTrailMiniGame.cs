/*
 * Runs the obstacle trail mini-game. While the base class shows the game, the content view for the
 * first trail's start level is loaded alongside it. Play then walks each trail's levels in order:
 * a child controller runs the current tier while the content for the next tier, or for the next
 * trail's first tier, is preloaded at the same time. When a tier's last obstacle is complete, an
 * unlock view is shown, with a win popup on the trail's final level. The preloaded view then
 * replaces the current one. The two tier view fields are shared state between these steps, and a
 * dead game is checked after the awaits so that views are disposed and play stops.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;
using Ioc;
using BB.MonosyneExt;
using BB.Assets;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame
{
    internal class ObstacleTrailMiniGame : BingoMiniGameBase<IObstacleTrailMiniGameView, ObstacleTrailMiniGameModel>
    {
        /// <summary>
        /// Preloaded tiers always start at obstacle 1 with no progress on it, unlike the first
        /// tier, which starts from the trail's saved start position.
        /// </summary>
        private const int FirstObstacleNumber = 1;
        private const int ZeroObstacleProgress = 0;

        /// <summary>
        /// View of the tier being played. It is set by FirstLoadTierContentAsync, handed to each
        /// tier controller, and replaced by the preloaded view after each level.
        /// </summary>
        private IObstacleTrailTierContentView _tierContentView;
        /// <summary>
        /// Preloaded view for the upcoming tier. It is null when nothing was preloaded, or after it
        /// has been promoted to _tierContentView.
        /// </summary>
        private IObstacleTrailTierContentView _nextTierContentView;

        private readonly ObstacleTrailConfig _config;

        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly IShowPopupCommand _showPopupCommand;

        public ObstacleTrailMiniGame(ObstacleTrailMiniGameModel model, IObstacleTrailMiniGameView view,
            System.Func<IPromosManager> roundPromosManagerCreateFunc, IMiniGamePromoViewFactory promoTimerViewFactory,
            ControllerBase controller, ObstacleTrailConfig config, ICreateControllerCommand createControllerCommand,
            IObstacleTrailViewsFactory obstacleTrailViewsFactory, IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider, IShowPopupCommand showPopupCommand)
            : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _createControllerCommand = createControllerCommand;
            _obstacleTrailViewsFactory = obstacleTrailViewsFactory;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _showPopupCommand = showPopupCommand;
            // This player comes from the ObstacleTrail modifier, not the room player, and is used
            // only for the mini-game's looping music.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.ObstacleTrail);

            _config = config;
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.ObstacleTrail;

        public override async Task OnShowingAsync(System.Threading.CancellationToken token)
        {
            // The first tier load runs in the same flow as the base showing, so _tierContentView
            // is set before PlayGameInternalAsync hands it to the first tier controller.
            await new Flow(token, nameof(OnShowingAsync))
                .WithTask(() => base.OnShowingAsync(token))
                .WithTask(() => FirstLoadTierContentAsync(token))
                .Run();
        }

        public override async Task PlayGameAsync(System.Threading.CancellationToken token)
        {
            await base.PlayGameAsync(token);
            // The base play can already end the game, in which case no music starts and no tier
            // runs.
            if (IsGameDead)
            {
                return;
            }

            // The room music stays faded from full volume down to CityMusicLowVolume for as long
            // as this using block holds the returned handle, which covers the whole game.
            using (_bingoRoomSoundsPlayer.FadeRoomBackMusicModal(fadeFrom: 1f, fadeTo: _config.CityMusicLowVolume, _config.FadeCityMusicVolumeDurationMs, MiniGameView.FramePulse))
            {
                _soundPlayer.PlaySound("sound_music", true, false, false);

                try
                {
                    await PlayGameInternalAsync(token);
                }
                finally
                {
                    // This stops the looping music even when play is cancelled or throws.
                    _soundPlayer.StopSound("sound_music");
                }
            }
        }

        private async Task PlayGameInternalAsync(System.Threading.CancellationToken token)
        {
            // A single dictionary of tool amounts keyed by tool type is passed to every tier of
            // every trail, so tools spent in one tier stay spent in later ones. A duplicate tool
            // type in the model makes ToDictionary throw.
            var inventoryTools = MiniGameModel.InitialInventoryTools.ToDictionary(kvp => kvp.ToolType, kvp => kvp.Amount);

            foreach (var trail in MiniGameModel.Trails)
            {
                var levelIdsWithProgress = trail.CompleteObstacles.Select(x => x.LevelNumber).Distinct();
                // The levels played are those with any completed obstacle plus those between the
                // start and end positions inclusive, in trail.Levels order. For example, with
                // start level 2, end level 3 and a completed obstacle on level 1, levels 1, 2 and
                // 3 are played.
                var levels = trail.Levels
                    .Where(x => levelIdsWithProgress.Contains(x.Number) || (trail.StartPosition.LevelNumber <= x.Number && x.Number <= trail.EndPosition.LevelNumber))
                    .ToArray();

                foreach (var level in levels)
                {
                    // The unlock view left by the previous level is hidden and removed before the
                    // next tier starts.
                    if (MiniGameView.UnlockTierView != null)
                    {
                        await new Flow(token, "HideFinalUnlockTierViewFlow")
                            .WithTask(() => MiniGameView.UnlockTierView.HideAsync())
                            .WithVoid(
                                () =>
                                {
                                    MiniGameView.RemoveUnlockTierView();
                                }
                            )
                            .Run();

                        if (IsGameDead)
                        {
                            _tierContentView.Dispose();
                            return;
                        }
                    }

                    // The next level is looked up only among the filtered levels. After the last
                    // of them it is null, so the next trail's first level is preloaded instead.
                    var nextLevelModel = levels.FirstOrDefault(l => l.Number == level.Number + 1);
                    // The tier game and the preload of the following content run at the same time,
                    // and both must finish before the level is judged.
                    await Task.WhenAll(
                        RunTierGameAsync(trail.Id, level.Number, inventoryTools, token),
                        LoadNextTierOrNextTrailContentAsync(trail, nextLevelModel, token)
                    );

                    if (IsGameDead)
                    {
                        _tierContentView.Dispose();
                        _nextTierContentView.DisposeIfNotNull();

                        return;
                    }

                    // A level counts as finished when a completed obstacle on it has the level's
                    // highest obstacle number. For example, if obstacles are numbered 1 to 5, a
                    // completion of obstacle 5 on that level is needed.
                    if (trail.CompleteObstacles.Any(
                            x => x.ObstacleNumber == level.Obstacles.Max(y => y.Number) && x.LevelNumber == level.Number))
                    {
                        // The win popup task is only added when the level number equals the
                        // trail's level count.
                        await new Flow(token, "ShowUnlockTierViewFlow")
                            .WithTask(() => ShowMinigameWinPopupAsync(token), level.Number == trail.Levels.Count)
                            .WithTask(() => ShowUnlockTierViewAsync(level.Number, token))
                            .Run();

                        if (IsGameDead)
                        {
                            _tierContentView.Dispose();
                            _nextTierContentView.DisposeIfNotNull();

                            return;
                        }
                    }

                    // When nothing was preloaded, the current tier view stays in place.
                    if (_nextTierContentView != null)
                    {
                        _tierContentView = _nextTierContentView;
                        _nextTierContentView = null;

                        MiniGameView.RemoveTierContent();
                        MiniGameView.AddTierContent(_tierContentView);
                    }

                    if (IsGameDead)
                    {
                        return;
                    }
                }
            }
        }

        private async Task FirstLoadTierContentAsync(System.Threading.CancellationToken token)
        {
            // First throws if there are no trails, or if no level matches the start position's
            // level number.
            var trail = MiniGameModel.Trails.First();
            var level = trail.Levels.First(x => trail.StartPosition.LevelNumber == x.Number);
            
            // A game resumed after its first start skips the tier's opening and puts the view
            // straight into its zoomed-in state.
            var showStartOfTier = MiniGameModel.IsFirstStartOfMinigame();
            var getTierContentViewResult = await _obstacleTrailViewsFactory.CreateTierContentViewAsync(level,
                trail.StartPosition.ObstacleNumber,
                trail.StartPosition.ProgressOnObstacle,
                trail.CompleteObstacles.Count(o => o.LevelNumber == level.Number),
                _config,
                showStartOfTier,
                token);

            // On cancellation or a dead game, any view that was created is disposed rather than
            // added.
            if (getTierContentViewResult.IsCancelled || IsGameDead)
            {
                getTierContentViewResult.DisposeIfCompleted();
                return;
            }

            _tierContentView = getTierContentViewResult.Result;
            if (!showStartOfTier)
            {
                _tierContentView.ZoomInState();
            }

            MiniGameView.AddTierContent(_tierContentView);
        }

        /// <summary>
        /// The controller gets the current tier view and the shared inventory. It runs in a child
        /// view context that is disposed once the controller's task completes.
        /// </summary>
        private async Task RunTierGameAsync(int trailId, int levelId, Dictionary<int, int> inventoryTools, System.Threading.CancellationToken token)
        {
            var parameters = new ObstacleTrailMiniGameController
                .Parameters(MiniGameModel, trailId, levelId, _tierContentView, _config, inventoryTools);

            using (var context = Controller.ViewContext.CreateChild())
            {
                await _createControllerCommand.CreateAndAddControllerAsync<ObstacleTrailMiniGameController, ObstacleTrailMiniGameController.Parameters, Unit>(
                    Controller, parameters, null, null, context, null, null, token);
            }
        }

        /// <summary>
        /// If loading is cancelled or the game dies, _nextTierContentView is left unchanged.
        /// </summary>
        private async Task LoadNextTierContentAsync(ObstacleTrailLevelModel levelModel, int completedObstacleCount, System.Threading.CancellationToken token)
        {
            var getTierContentViewResult = await _obstacleTrailViewsFactory.CreateTierContentViewAsync(levelModel, FirstObstacleNumber,
                ZeroObstacleProgress, completedObstacleCount, _config, showStart: true, token);
            if (getTierContentViewResult.IsCancelled || IsGameDead)
            {
                getTierContentViewResult.DisposeIfCompleted();
                return;
            }

            _nextTierContentView = getTierContentViewResult.Result;
        }

        private Task LoadNextTierOrNextTrailContentAsync(ObstacleTrailGameModel trail, ObstacleTrailLevelModel levelModel, System.Threading.CancellationToken token)
        {
            if (levelModel != null)
            {
                return LoadNextTierContentAsync(levelModel, trail.CompleteObstacles.Count(o => o.LevelNumber == levelModel.Number), token);
            }
            
            // The next trail is the one whose Id is one higher, for example 2 after 1. When there
            // is none, a completed task is returned and nothing is preloaded.
            var nextTrail = MiniGameModel.Trails.FirstOrDefault(t => t.Id == trail.Id + 1) ;
            if (nextTrail != null)
            {
                // если следующей составляющей нет, то это второй трейл
                var firstLevel = nextTrail.Levels.First();
                return LoadNextTierContentAsync(firstLevel, nextTrail.CompleteObstacles.Count(o => o.LevelNumber == firstLevel.Number), token);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// tierId is a level number, as passed by PlayGameInternalAsync.
        /// </summary>
        private async Task ShowUnlockTierViewAsync(int tierId, System.Threading.CancellationToken token)
        {
            var getUnlockTierViewResult = await _obstacleTrailViewsFactory.CreateUnlockTierViewAsync(tierId, token);
            if (getUnlockTierViewResult.IsCancelled || IsGameDead)
            {
                getUnlockTierViewResult.DisposeIfCompleted();
                return;
            }

            // The view is added to the mini-game view before it is shown. It is hidden and removed
            // at the start of the next level.
            MiniGameView.AddUnlockTierView(getUnlockTierViewResult.Result);

            await MiniGameView.UnlockTierView.ShowAsync();
        }

        /// <summary>
        /// The popup closes itself after LastTierWinPopupDurationMs and is disposed by the using
        /// block once showing ends.
        /// </summary>
        private async Task ShowMinigameWinPopupAsync(System.Threading.CancellationToken token)
        {
            var resultView = await _obstacleTrailViewsFactory.CreateMinigameWinTransitionPopupViewAsync(token);
            if (resultView.IsCancelled || IsGameDead)
            {
                resultView.DisposeIfCompleted();
                return;
            }

            using (var popup = resultView.Result)
            {
                await _showPopupCommand.ShowPopupWithAutoCloseAsync(
                    popup,
                    _config.LastTierWinPopupDurationMs,
                    Controller.ViewContext,
                    token,
                    MiniGameView.FramePulse,
                    new ObstacleTrailPopupBehavior(popup, ShowingBehaviorOptions.KeepVisibility | ShowingBehaviorOptions.FakeVisibility));
            }
        }
    }
}
