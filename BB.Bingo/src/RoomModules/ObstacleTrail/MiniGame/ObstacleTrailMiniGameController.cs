/*
 * Plays the obstacle trail mini-game for one trail and level. OnInitialize picks the trail, the
 * level, this level's completed obstacles and the obstacles still ahead from the shared model, and
 * OnStart runs a fixed sequence of steps that ends in the tier progress flow and a room message.
 * Each completed obstacle is animated in turn through the animator, and the tool inventory is then
 * reduced so later steps see what is left. The trail then either finishes the tier or shows
 * partial progress on its end obstacle. The inventory dictionary is the same instance the caller
 * passed in, so its changes reach the caller and the animator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Communication.Service;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame
{
    internal class ObstacleTrailMiniGameController : ControllerWithResultBase<Unit>
    {
        /// <summary>
        /// Offset from the obstacle just completed to the one after the next, which the update flow
        /// receives as a look-ahead.
        /// </summary>
        private const int NextObstacleStep = 2;

        private readonly ObstacleTrailMiniGameModel _model;
        private readonly IObstacleTrailTierContentView _view;
        private readonly int _currentGameId;
        private readonly int _currentLevelId;
        private readonly ObstacleTrailConfig _config;
        /// <summary>
        /// Maps tool type to amount held and is reduced by UpdateInventoryToolsAmount as obstacles
        /// complete; every tool type the level needs must be a key, since the indexer is used
        /// without a check.
        /// </summary>
        private readonly Dictionary<int, int> _inventoryTools;
        private readonly IObstacleTrailViewsFactory _obstacleTrailViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IObstacleTrailAnimator _obstacleTrailAnimator;
        private readonly IObstacleTrailCommunicationService _obstacleTrailCommunicationService;

        private ObstacleTrailGameModel _currentTrail;
        private ObstacleTrailLevelModel _currentLevel;
        /// <summary>
        /// Completed obstacles of the current level only, kept in the trail's order.
        /// </summary>
        private IReadOnlyList<ObstacleTrailCompleteObstacleModel> _completeObstacles;
        private IList<ObstacleTrailObstacleModel> _remainingObstacles;

        public ObstacleTrailMiniGameController(IObstacleTrailViewsFactory obstacleTrailViewsFactory,
            IShowPopupCommand showPopupCommand,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IObstacleTrailAnimator obstacleTrailAnimator,
            IObstacleTrailCommunicationService obstacleTrailCommunicationService,
            Parameters parameters)
        {
            _obstacleTrailViewsFactory = obstacleTrailViewsFactory;
            _model = parameters.MiniGameModel;
            _view = parameters.TierContentView;
            _currentGameId = parameters.CurrentGameId;
            _currentLevelId = parameters.CurrentLevelId;
            _config = parameters.Config;
            _inventoryTools = parameters.InventoryTools;
            _showPopupCommand = showPopupCommand;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _obstacleTrailAnimator = obstacleTrailAnimator;
            _obstacleTrailCommunicationService = obstacleTrailCommunicationService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // First throws if the trail id or level number is missing from the model, so the
            // caller must pass ids that exist.
            _currentTrail = _model.Trails
                .First(t => t.Id == _currentGameId);
            _currentLevel = _currentTrail.Levels
                .First(l => l.Number == _currentLevelId);
            _completeObstacles = _currentTrail.CompleteObstacles
                .Where(o => o.LevelNumber == _currentLevelId)
                .ToArray();
            // Obstacles before the start position are dropped only on the start level; for
            // example, starting at obstacle 3 keeps obstacles 3, 4 and on, while any other level
            // keeps all of its obstacles.
            _remainingObstacles = _currentLevel.Number == _currentTrail.StartPosition.LevelNumber
                ? _currentLevel.Obstacles.Where(o => o.Number >= _currentTrail.StartPosition.ObstacleNumber).ToList()
                : _currentLevel.Obstacles.ToList();
        }

        protected override async void OnStart()
        {
            // Steps run in the listed order, and the tutorial step is gated so it runs only when
            // the tutorial should be shown and has not been shown yet.
            var startMiniGameFlow = new Flow(StopToken, "StartMinigameFlow")
                .WithTask(CreateInventoryPopupAsync)
                .WithVoid(AddInitialToolsInProgressObstacles)
                .WithVoid(SetShiningAnimationForFutureCompletedObstacles)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(_config.StartTierDelayMs, _view.FramePulse, StopToken))
                .WithTask(ShowTutorialPopupAsync, _model.TutorialShouldBeShown && !_model.TutorialWasShown)
                .WithTask(RunTierProgressFlowAsync)
                .WithVoid(() => _bingoRoomCommunicationService.Send("SEND_MESSAGE"))
                .Run();

            await startMiniGameFlow.WithFastCancellationSafe(StopToken);
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Only detached progress bar obstacle views are disposed here; views still attached to
            // a parent are left alone.
            foreach (var progressBarObstacleView in _view.ProgressBar.ProgressBarObstacleViews)
            {
                if (!progressBarObstacleView.HasParent())
                {
                    progressBarObstacleView.Dispose();
                }
            }
        }

        protected override void OnDispose()
        {
        }

        private async Task RunTierProgressFlowAsync()
        {
            // The start-tier animation runs only while the tier page is in its start state, and
            // the inventory animation runs only if the inventory has not been shown; the shining
            // animation is applied again after both.
            await new Flow(StopToken, nameof(RunTierProgressFlowAsync))
                .WithTask(() => _obstacleTrailAnimator.RunStartTierFlowAsync(_view, _currentLevel,
                    _currentTrail, StopToken), _view.PageCurrentTierView.IsStartState())
                .WithTask(() =>
                    _obstacleTrailAnimator.RunInventoryFlowAsync(_view, _model, _remainingObstacles,
                        _inventoryTools,
                        StopToken), !_model.InventoryWasShown)
                .WithVoid(SetShiningAnimationForFutureCompletedObstacles)
                .Run();

            // Completed obstacles are replayed one at a time, and each animation is awaited and
            // the controller's liveness checked before the shared inventory changes.
            foreach (var completeObstacle in _completeObstacles)
            {
                var obstacle = _currentLevel.Obstacles
                    .First(o => o.Number == completeObstacle.ObstacleNumber);

                // The duration scales with how far the obstacle view must fill, from its shown
                // progress up to ToolAmountNeeded; the flag marks the obstacle holding the trail's
                // start position.
                await _obstacleTrailAnimator.RunObstacleCompleteFlowAsync(_view, _currentLevel, obstacle,
                    completeObstacle, _remainingObstacles, _model, _currentTrail,
                    GetProgressDuration(obstacle.ToolAmountNeeded, _view.PageCurrentTierView.ObstacleView),
                    completeObstacle.IsLast, _currentLevel.Number == _currentTrail.StartPosition.LevelNumber &&
                                             obstacle.Number == _currentTrail.StartPosition.ObstacleNumber,
                    _inventoryTools, StopToken);

                if (IsControllerDead)
                {
                    return;
                }

                UpdateInventoryToolsAmount(obstacle);

                // Completing the last obstacle finishes the tier and ends the method, so the steps
                // after the loop run only when no completed obstacle is last.
                if (completeObstacle.IsLast)
                {
                    await _obstacleTrailAnimator.RunFinishTierFlowAsync(_currentLevelId, _view,
                        _currentLevel.Rewards, StopToken);
                    return;
                }

                // The obstacle two ahead may not exist and can be null, while the next obstacle is
                // required and First throws if it is missing.
                var nextObstacle = _currentLevel.Obstacles.FirstOrDefault(o => o.Number == obstacle.Number + NextObstacleStep);

                obstacle = _currentLevel.Obstacles
                    .First(o => o.Number == obstacle.Number + 1);

                await _obstacleTrailAnimator.RunUpdateTierFlowAsync(_view, obstacle, nextObstacle, _currentLevel, StopToken);

                if (IsControllerDead)
                {
                    return;
                }
            }

            // Without a last obstacle the trail stops at its end position; partial progress is
            // animated only when the view's progress differs from the stored ProgressOnObstacle,
            // but the inventory update and uncompleted flow always run.
            var currentObstacle = _currentLevel.Obstacles
                .First(o => o.Number == _currentTrail.EndPosition.ObstacleNumber);
            await new Flow(StopToken, "RunTierProgressFlowAsyncNotFullProgress")
                .WithTask(() => _obstacleTrailAnimator.RunObstacleNotFullProgressFlowAsync(_view,
                        _currentTrail,
                        _model, currentObstacle, _inventoryTools,
                        GetProgressDuration(_currentTrail.EndPosition.ProgressOnObstacle,
                            _view.PageCurrentTierView.ObstacleView),
                        StopToken),
                    _view.PageCurrentTierView.ObstacleView.Progress !=
                    _currentTrail.EndPosition.ProgressOnObstacle)
                .WithVoid(() => UpdateInventoryToolsAmount(currentObstacle))
                .WithTask(() => _obstacleTrailAnimator.RunUncompletedProgressFlowAsync(_view, StopToken))
                .Run();
        }

        private async Task ShowTutorialPopupAsync()
        {
            var tutorialPopupViewResult = await _obstacleTrailViewsFactory.CreateTutorialPopupViewAsync(StopToken);
            // On cancellation or a dead controller, a view that was created is disposed and
            // TutorialWasShown stays false.
            if (tutorialPopupViewResult.IsCancelled || IsControllerDead)
            {
                tutorialPopupViewResult.DisposeIfCompleted();
                return;
            }

            // The using block disposes the popup once the auto-closing show returns.
            using (var tutorialPopupView = tutorialPopupViewResult.Result)
            {
                await _showPopupCommand.ShowPopupWithAutoCloseAsync(
                    tutorialPopupView,
                    _model.TutorialDisplayDurationMs,
                    ViewContext,
                    StopToken,
                    _view.FramePulse,
                    new ObstacleTrailPopupBehavior(tutorialPopupView,
                        ShowingBehaviorOptions.Fading | ShowingBehaviorOptions.HasClickItself |
                        ShowingBehaviorOptions.TransparentBackground | ShowingBehaviorOptions.HasBackButton));

                // The impression is sent without being awaited, and AvoidUnobserved keeps its task
                // from going unobserved.
                _obstacleTrailCommunicationService.SendMiniGameTutorialPopupImpressionAsync(StopToken)
                    .AvoidUnobserved();
            }

            _model.TutorialWasShown = true;
        }

        private void AddInitialToolsInProgressObstacles()
        {
            // Works on a copy so this preview fill leaves _inventoryTools unchanged, and hands out
            // tools in the order of the progress bar views; for example, 5 tools of one type and
            // obstacles needing 3 and 4 give bars of 3/3 and 2/4.
            var inventoryToolsLeft = new Dictionary<int, int>(_inventoryTools);

            foreach (var progressBarObstacleView in _view.ProgressBar.ProgressBarObstacleViews)
            {
                var obstacle = _remainingObstacles
                    .FirstOrDefault(o => o.Number == progressBarObstacleView.ObstacleNumber);

                // Obstacles that are no longer remaining are skipped, as is any obstacle whose
                // tool type has run out.
                if (obstacle == null || inventoryToolsLeft[obstacle.ToolTypeNeeded] == 0)
                {
                    continue;
                }

                var inventoryAmount = inventoryToolsLeft[obstacle.ToolTypeNeeded];
                // A strictly larger stock fills the bar and keeps the surplus; an equal or smaller
                // stock is handled below, filling as far as it reaches and emptying that tool
                // type.
                if (inventoryAmount > obstacle.ToolAmountNeeded)
                {
                    inventoryToolsLeft[obstacle.ToolTypeNeeded] = inventoryAmount - obstacle.ToolAmountNeeded;
                    progressBarObstacleView.SetProgressBar(obstacle.ToolAmountNeeded, obstacle.ToolAmountNeeded);
                    continue;
                }

                progressBarObstacleView.SetProgressBar(inventoryAmount, obstacle.ToolAmountNeeded);
                inventoryToolsLeft[obstacle.ToolTypeNeeded] = 0;
            }
        }

        private void SetShiningAnimationForFutureCompletedObstacles()
        {
            // Completed obstacles past the start position get the shining idle animation; the
            // start obstacle itself and those before it do not.
            var startPositionObstacleNumber = _currentTrail.StartPosition.ObstacleNumber;

            _view.ProgressBar.ProgressBarObstacleViews
                .Where(obstacle => obstacle.IsCompleted && obstacle.ObstacleNumber > startPositionObstacleNumber)
                .ForEach(obstacle => obstacle.SetShiningIdleAnimation());
        }

        private async Task CreateInventoryPopupAsync()
        {
            // The inventory view is built from the level, the selected mode index, the count of
            // dropped tools and the current inventory.
            var inventoryViewResult = await _obstacleTrailViewsFactory.CreateInventoryViewAsync(_currentLevelId,
                _bffModuleInfoProvider.SelectedModeIndex,
                _model.DroppedTools.Count,
                _inventoryTools,
                StopToken);
            
            // If the controller died or creation was cancelled, a created view is disposed instead
            // of added.
            if (IsControllerDead || inventoryViewResult.IsCancelled)
            {
                inventoryViewResult.DisposeIfCompleted();
                return;
            }

            _view.AddInventoryView(inventoryViewResult.Result);
        }

        private int GetProgressDuration(int value, IObstacleTrailObstacleView obstacle)
        {
            // Gives the percent of the bar still to fill, in integer arithmetic, so MaxValue must
            // not be zero; for example, progress 2, value 6 and max 8 give (4*100)/8 = 50, and
            // thresholds 0, 25 and 75 with durations 300, 500 and 800 pick 500.
            var change = (value - obstacle.Progress) * 100 / obstacle.MaxValue;

            // The longest duration among thresholds at or below the change is used; Max throws if
            // none qualifies, as with a negative change and all thresholds at zero or above.
            return _config.ObstacleTrailProgressDurationConfig
                .Where(x => x.PercentThreshold <= change)
                .Max(x => x.DurationMs);
        }

        private void UpdateInventoryToolsAmount(ObstacleTrailObstacleModel obstacleModel)
        {
            var inventoryToolAmount = _inventoryTools[obstacleModel.ToolTypeNeeded];

            // For the start-position obstacle only the tools still missing are taken off, without
            // clamping at zero: needing 10 with progress 4 subtracts 6.
            if (_currentLevel.Number == _currentTrail.StartPosition.LevelNumber &&
                obstacleModel.Number == _currentTrail.StartPosition.ObstacleNumber)
            {
                var remainingTools = obstacleModel.ToolAmountNeeded -
                                     _currentTrail.StartPosition.ProgressOnObstacle;
                _inventoryTools[obstacleModel.ToolTypeNeeded] -= remainingTools;
                return;
            }

            // Any other obstacle takes its full amount, and the stock is clamped at zero: holding
            // 5 and needing 8 leaves 0.
            if (inventoryToolAmount > obstacleModel.ToolAmountNeeded)
            {
                _inventoryTools[obstacleModel.ToolTypeNeeded] = inventoryToolAmount - obstacleModel.ToolAmountNeeded;
            }
            else
            {
                _inventoryTools[obstacleModel.ToolTypeNeeded] = 0;
            }
        }

        /// <summary>
        /// Carries the per-run inputs into the controller; InventoryTools is stored by reference
        /// and mutated by the controller.
        /// </summary>
        internal class Parameters
        {
            public readonly ObstacleTrailMiniGameModel MiniGameModel;
            public readonly int CurrentGameId;
            public readonly int CurrentLevelId;
            public readonly IObstacleTrailTierContentView TierContentView;
            public readonly ObstacleTrailConfig Config;
            public readonly Dictionary<int, int> InventoryTools;

            public Parameters(ObstacleTrailMiniGameModel miniGameModel, int currentGameId, int currentLevelId,
                IObstacleTrailTierContentView tierContentView, ObstacleTrailConfig config,
                Dictionary<int, int> inventoryTools)
            {
                MiniGameModel = miniGameModel;
                TierContentView = tierContentView;
                CurrentGameId = currentGameId;
                CurrentLevelId = currentLevelId;
                Config = config;
                InventoryTools = inventoryTools;
            }
        }
    }
}
