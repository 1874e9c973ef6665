/*
 * Builds the views for an obstacle trail feature by loading prefabs through
 * `_createResourceCommand`, using paths from `_obstacleTrailPathResolver`, and then filling them
 * from the shared progress model and config of `_obstacleTrailInfoProvider` or from the level
 * models passed in. Simple methods hand back the resource command's result unchanged. Composite
 * methods load several parts together through `TransactionsFacade`, or one after another. After
 * each await they check cancellation and dispose the views they already hold before returning an
 * empty `OperationResult`. The pre-round minimized and maximized widgets read the current level
 * and obstacle from the progress model. The tier content view is assembled from map part pages
 * built by `CreateMapPartWithObstacleViewAsync` and `CreateNextPageViewAsync`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundMode.Views;
using BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views;
using BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    /// <summary>
    /// Implements `IObstacleTrailViewsFactory`. It keeps no per-call state apart from the shared
    /// `Random`, so each Create method can be called on its own. A view is returned to the caller
    /// only when every step succeeded, and from then on the caller owns it.
    /// </summary>
    internal class ObstacleTrailViewsFactory : IObstacleTrailViewsFactory
    {
        private readonly IObstacleTrailPathResolver _obstacleTrailPathResolver;
        private readonly IObstacleTrailInfoProvider _obstacleTrailInfoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Shared across calls. It picks one of the tier's transition types for each map part page,
        /// so repeated calls give different page variants.
        /// </summary>
        private readonly Random _random;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        /// <summary>
        /// Obstacle numbers in level models start at 1. `CreateTierContentViewAsync` compares
        /// against this to decide whether the current page becomes the container's current page or
        /// its next page.
        /// </summary>
        private const int FirstObstacleNumber = 1;

        public ObstacleTrailViewsFactory(
            IObstacleTrailPathResolver obstacleTrailPathResolver,
            IObstacleTrailInfoProvider obstacleTrailInfoProvider,
            ICreateResourceCommand createResourceCommand,
            Random random,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IUiFactory uiFactory)
        {
            _obstacleTrailPathResolver = obstacleTrailPathResolver;
            _obstacleTrailInfoProvider = obstacleTrailInfoProvider;
            _createResourceCommand = createResourceCommand;
            _random = random;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// Loads the minimized widget and its character as a pair, fills the widget's rewards for
        /// the current level, then loads one tool view per obstacle and lays them out with
        /// `AddToolsForObstaclesInProgressView`. Only the widget is returned. The character is
        /// handed to it inside `AddToolsForObstaclesInProgressView`.
        /// </summary>
        public async Task<OperationResult<IObstacleTrailPreRoundMinimizedProgressWidgetView>> CreatePreRoundProgressViewAsync(
            CancellationToken token)
        {
            // Both loads go through one all-or-dispose call. When it reports cancelled, this
            // method returns at once without disposing anything itself.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreatePreRoundProgressViewInternalAsync(token),
                () => CreateMinimizedCharacterAsync(token),
                token);

            if (result.IsCancelled)
            {
                return new OperationResult<IObstacleTrailPreRoundMinimizedProgressWidgetView>();
            }

            var progressModel = _obstacleTrailInfoProvider.ProgressModel;
            var mapProgressModel = progressModel.CurrentProgress;
            // `First` throws `InvalidOperationException` if no level has the number in
            // `CurrentProgress.LevelNumber`, so the progress model must point at an existing
            // level.
            var currentLevelModel = progressModel.Levels.First(level => level.Number == mapProgressModel.LevelNumber);
            var obstacles = currentLevelModel.Obstacles;

            var progressView = result.Result.Item1;
            var characterView = result.Result.Item2;
            // Caps the rewards shown on the minimized widget. For example, with 5 level rewards
            // and a maximum of 3 configured, only the first 3 are passed on.
            var rewards = currentLevelModel.Rewards.Take(_obstacleTrailInfoProvider.Config.BcsMinimizedTierRewardsMaxCount).ToArray();
            await _setupRewardsComponentCommand.ExecuteAsync(progressView.RewardsComponent, rewards, token);
            // Neither view has been handed to the caller yet, so this method must dispose both
            // when cancellation arrives during the rewards setup.
            if (token.IsCancellationRequested)
            {
                progressView.Dispose();
                characterView.Dispose();
                return new OperationResult<IObstacleTrailPreRoundMinimizedProgressWidgetView>();
            }

            // The count equals `obstacles.Count`, so tool view `i` lines up with `obstacles[i]` in
            // `AddToolsForObstaclesInProgressView`, which indexes both lists by the same `i`.
            var toolsResult = await CreatePreRoundProgressMinimizedToolViewAsync(obstacles.Count, token);
            if (toolsResult.IsCancelled || token.IsCancellationRequested)
            {
                progressView.Dispose();
                characterView.Dispose();
                // The tools operation may have completed even though the token was cancelled
                // afterwards, so its result is disposed only in that case.
                toolsResult.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailPreRoundMinimizedProgressWidgetView>();
            }

            AddToolsForObstaclesInProgressView(progressView, characterView, toolsResult.Result, obstacles);

            return new OperationResult<IObstacleTrailPreRoundMinimizedProgressWidgetView>(progressView);
        }

        /// <summary>
        /// The current level is resolved before any loading, because its number selects the
        /// background path and its obstacles decide how many obstacle views to create.
        /// </summary>
        public async Task<OperationResult<IObstacleTrailPreRoundMaximizedProgressWidgetView>>
            CreatePreRoundMaximizedProgressWidgetViewAsync(CancellationToken token)
        {
            var progressModel = _obstacleTrailInfoProvider.ProgressModel;
            var mapProgressModel = progressModel.CurrentProgress;
            var currentLevelModel = progressModel.Levels.First(x => x.Number == mapProgressModel.LevelNumber);

            // Six parts load under one all-or-dispose call. The tuple deconstructed below follows
            // the same order as the factory delegates here.
            var viewCreationResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundMaximizedProgressWidgetView>(
                    _obstacleTrailPathResolver.ResolvePreRoundMaximizedProgressWidgetViewPath(),
                    DownloadSettings.Default,
                    token),
                () => _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                    _obstacleTrailPathResolver.ResolvePreRoundMaximizedBackgroundViewPath(currentLevelModel.Number),
                    DownloadSettings.Default,
                    token),
                () => CreateMaximizedWidgetObstacleViewsAsync(currentLevelModel.Obstacles, mapProgressModel, token),
                () => _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundMaximizedTrailElementView>(
                    _obstacleTrailPathResolver.ResolvePreRoundMaximizedStartViewPath(),
                    DownloadSettings.Default,
                    token),
                () => _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundMaximizedTrailElementView>(
                    _obstacleTrailPathResolver.ResolvePreRoundMaximizedFinishViewPath(),
                    DownloadSettings.Default,
                    token),
                () => _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundMaximizedCharacterView>(
                    _obstacleTrailPathResolver.ResolvePreRoundMaximizedCharacterViewPath(),
                    DownloadSettings.Default,
                    token),
                token);

            if (viewCreationResult.IsCancelled)
            {
                return new OperationResult<IObstacleTrailPreRoundMaximizedProgressWidgetView>();
            }

            var (
                widgetView,
                backgroundView,
                obstacleViewsSet,
                startViewForTrailElement,
                finishViewForTrailElement,
                characterView)
                = viewCreationResult.Result;

            // Scroll damping and resistance both come from config, so the feel of the scroll can
            // be tuned without touching the view.
            widgetView.SetupScrollBehaviour(_obstacleTrailInfoProvider.Config.BcsMaximizedFinishScrollDamping, _obstacleTrailInfoProvider.Config.BcsMaximizedFinishScrollResistance);

            widgetView.SetBackground(backgroundView);

            startViewForTrailElement.SetTierNumber(currentLevelModel.Number);
            finishViewForTrailElement.SetTierNumber(currentLevelModel.Number);

            // The order of trail elements is: start element, then the obstacle views in level
            // order, then the finish element. `SetupCharacter` depends on this, because index 0 is
            // the start and index k is the obstacle numbered k.
            var trailElementViews = new List<IContentView>();
            trailElementViews.Add(startViewForTrailElement);
            trailElementViews.AddRange(obstacleViewsSet.Views);
            trailElementViews.Add(finishViewForTrailElement);
            widgetView.SetContent(trailElementViews);

            // The character stays at the start only when the progress model says the mini game
            // never ran and no mini game is active right now.
            var isMinigameNeverTriggered =  progressModel.IsMinigameNeverTriggered && !_obstacleTrailInfoProvider.IsMiniGameActive;
            SetupCharacter(trailElementViews, characterView, mapProgressModel, isMinigameNeverTriggered);
            // Runs after `SetupCharacter`, so the widget receives a character that is already
            // attached to its trail element.
            widgetView.SetupProgress(characterView, _obstacleTrailInfoProvider.Config.BcsCharacterOffsetRatio);

            // Rewards are set up for every tier. If the token is cancelled partway, the widget,
            // which by now holds all other loaded parts, is disposed.
            await SetupPreRoundMaximizedProgressWidgetRewardsAsync(widgetView, progressModel, token);
            if (token.IsCancellationRequested)
            {
                widgetView.Dispose();
                return new OperationResult<IObstacleTrailPreRoundMaximizedProgressWidgetView>();
            }

            // Only tools with a positive amount update their component. Components for tools with
            // zero amount keep the state they were loaded with.
            foreach (var tool in progressModel.Inventory.Where(tool => tool.Amount > 0))
            {
                widgetView.GetToolComponent(tool.ToolType).SetToolsAmount(tool.Amount);
            }

            return new OperationResult<IObstacleTrailPreRoundMaximizedProgressWidgetView>(widgetView);
        }

        /// <summary>
        /// A direct load: success, failure and cancellation all come from the resource command's
        /// own result.
        /// </summary>
        public Task<OperationResult<IObstacleTrailPreRoundChangeModeAnimationView>> CreatePreRoundChangeModeAnimationViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundChangeModeAnimationView>(
                _obstacleTrailPathResolver.ResolvePreRoundChangeModeAnimationViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<IObstacleTrailMiniGameView>> CreateMiniGameViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailMiniGameView>(
                _obstacleTrailPathResolver.ResolveMiniGameViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Builds the mini game tier screen. The container, the page for the current obstacle and
        /// the following page load together. The method then configures background sections, page
        /// placement, level rewards and the obstacle progress bar, disposing the container on any
        /// later cancellation.
        /// </summary>
        public async Task<OperationResult<IObstacleTrailTierContentView>> CreateTierContentViewAsync(ObstacleTrailLevelModel levelModel, int currentObstacleNumber, int currentObstacleProgress, int completedObstacleCount, ObstacleTrailConfig config, bool showStartOfTier, CancellationToken token)
        {
            var currentTierId = levelModel.Number;
            // `currentObstacleNumber` must match an obstacle in `levelModel`, otherwise `First`
            // throws.
            var currentObstacle = levelModel.Obstacles.First(o => o.Number == currentObstacleNumber);
            // Tier numbers are 1-based while `TransitionTypesByTier` is 0-based, so tier 1 reads
            // index 0. The same array is shared by the current page and the next page.
            var transitionTypes = config.TransitionTypesByTier[currentTierId - 1];

            var viewCreationResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IObstacleTrailTierContentView>(
                    _obstacleTrailPathResolver.ResolveTierContentViewPath(currentTierId),
                    DownloadSettings.Default,
                    token),
                () => CreateMapPartWithObstacleViewAsync(currentTierId, currentObstacle, transitionTypes, token),
                () => CreateNextPageViewAsync(currentTierId, levelModel, currentObstacle.Number, transitionTypes, token),
                token);
            
            if (viewCreationResult.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<IObstacleTrailTierContentView>();
            }
            
            var (miniGameContentView, currentPageView, pageNextTierView) = viewCreationResult.Result;
            // Replaces the zero progress that `CreateMapPartWithObstacleViewAsync` set, with the
            // player's real progress on this obstacle.
            currentPageView.ObstacleView.SetProgress(currentObstacleProgress, currentObstacle.ToolAmountNeeded);
            // Hides the character on the following page, so the character shows only on the
            // current page.
            pageNextTierView.CharacterView.Hide();

            // The scrollable background calls this factory whenever it needs another section. Each
            // call creates a new tier background synchronously through `_uiFactory`, using the
            // `currentTierId` captured here.
            miniGameContentView.ScrollableBackgroundComponent.SetSectionFactory(() =>
            {
                var backgroundView = _uiFactory.Create<IObstacleTrailBackgroundView>(_obstacleTrailPathResolver.ResolveBackgroundViewPath(currentTierId));
                return backgroundView;
            }, config.SectionsInitialCapacity);
            // When the screen does not open at the start of the tier, the character is moved onto
            // the obstacle and the background progress begins at the current obstacle. Otherwise
            // the background progress begins at 0.
            if (!showStartOfTier)
            {
                currentPageView.CharacterView.Move();
                currentPageView.ShowStateWithObstacle();
                miniGameContentView.ScrollableBackgroundComponent.SetupProgress(currentObstacleNumber,
                    levelModel.Obstacles.Count, config.MilestonesPerPageCount);
            }
            else
            {
                miniGameContentView.ScrollableBackgroundComponent.SetupProgress(0, levelModel.Obstacles.Count, config.MilestonesPerPageCount);
            }

            // For the first obstacle, the new page becomes the container's current page and the
            // following page becomes its next page. For later obstacles, both shift one slot: the
            // current page goes in as the next page and the following page is appended after it.
            if (currentObstacleNumber == FirstObstacleNumber)
            {
                miniGameContentView.SetCurrentPageView(currentPageView);
                miniGameContentView.SetNextPageView(pageNextTierView);
            }
            else
            {
                miniGameContentView.SetNextPageView(currentPageView);
                miniGameContentView.AddNewPage(pageNextTierView);
            }
            
            // Unlike the minimized widget, the tier screen receives all level rewards, with no
            // cap.
            await _setupRewardsComponentCommand.ExecuteAsync(miniGameContentView.LevelRewardsComponent, levelModel.Rewards, token);
            if (token.IsCancellationRequested)
            {
                miniGameContentView.Dispose();
                return new OperationResult<IObstacleTrailTierContentView>();
            }

            // The remaining obstacles include the current one. For example, in a 10-obstacle level
            // with current obstacle 4, obstacles 4 to 10 remain (7 items).
            var remainingObstacles = levelModel.Obstacles.Where(obstacle => obstacle.Number >= currentObstacleNumber).ToArray();
            // The visible limit is the bar's own `MaxProgressBarObstacleCount` plus
            // `completedObstacleCount`, the count passed in.
            var obstacles = GetProgressBarVisibleObstacles(levelModel, config, remainingObstacles,
                miniGameContentView.ProgressBar.MaxProgressBarObstacleCount + completedObstacleCount);

            // Loads one progress bar marker for each obstacle chosen for display, so the marker
            // count matches `obstacles.Count`.
            var createViewsResult = await CreateProgressBarObstacleViewsAsync(obstacles.Count, token);
            if (createViewsResult.IsCancelled || token.IsCancellationRequested)
            {
                miniGameContentView.Dispose();
                createViewsResult.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailTierContentView>();
            }

            var progressBarObstacles = createViewsResult.Result;
            miniGameContentView.ProgressBar.SetupProgressBarObstacles(config.MaxShownObstacleCount, progressBarObstacles, obstacles, currentObstacleNumber);

            // The completed count is the total minus the remaining. In the 10-obstacle example
            // with current obstacle 4, that is 10 - 7 = 3.
            miniGameContentView.ProgressBar.SetupProgressBar(
                levelModel.Obstacles.Count - remainingObstacles.Length,
                levelModel.Obstacles.Count, showStartOfTier);
            // The slider is positioned within the current obstacle only when the current tier page
            // is not in its start state.
            if (!miniGameContentView.PageCurrentTierView.IsStartState())
            {
                miniGameContentView.ProgressBar.SetPositionProgressBar(
                    config.ProgressBarSliderIndent,
                    currentObstacleProgress,
                    currentObstacle.ToolAmountNeeded);
            }

            return new OperationResult<IObstacleTrailTierContentView>(miniGameContentView);
        }

        /// <summary>
        /// Loads one map page for an obstacle, then loads and attaches a character and an obstacle
        /// view, one after another. A page that was already loaded is disposed if a later step is
        /// cancelled.
        /// </summary>
        public async Task<OperationResult<IObstacleTrailMapPartWithObstacleView>> CreateMapPartWithObstacleViewAsync(
            int tierId,
            ObstacleTrailObstacleModel obstacle,
            int[] transitionTypes,
            CancellationToken token)
        {
            // `Next(0, Length)` returns an index from 0 to `Length` - 1, for example 0, 1 or 2
            // when there are 3 types. This needs at least one transition type for the tier.
            var transitionType = transitionTypes[_random.Next(0, transitionTypes.Length)];
            // Obstacle 1 uses the tier's start page path. Every other obstacle uses the page path
            // for the chosen transition type. The type is still stored on the view below in both
            // cases.
            var pagePath = obstacle.Number == 1
                ? _obstacleTrailPathResolver.ResolveMapPartStartViewPath(tierId)
                : _obstacleTrailPathResolver.ResolveMapPartViewPath(tierId, transitionType);

            var createMapPartWithObstacleViewOperation = await _createResourceCommand.ExecuteAsync<IObstacleTrailMapPartWithObstacleView>(
                pagePath,
                DownloadSettings.Default,
                token);
            if (createMapPartWithObstacleViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                createMapPartWithObstacleViewOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailMapPartWithObstacleView>();
            }

            var pageView = createMapPartWithObstacleViewOperation.Result;
            pageView.TransitionType = transitionType;

            // The character variant is picked by the tool type the obstacle needs.
            var createCharacterOperation = await CreateCharacterViewAsync(tierId, token, obstacle.ToolTypeNeeded);
            if (createCharacterOperation.IsCancelled || token.IsCancellationRequested)
            {
                pageView.Dispose();
                createCharacterOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailMapPartWithObstacleView>();
            }

            pageView.SetCharacterView(createCharacterOperation.Result);

            var createObstacleOperation = await CreateObstacleViewAsync(tierId, obstacle.ToolTypeNeeded, token);
            if (createObstacleOperation.IsCancelled || token.IsCancellationRequested)
            {
                pageView.Dispose();
                createObstacleOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailMapPartWithObstacleView>();
            }

            var obstacleView = createObstacleOperation.Result;
            // Starts the obstacle at zero progress. `CreateTierContentViewAsync` later overwrites
            // this for the current obstacle.
            obstacleView.SetProgress(0, obstacle.ToolAmountNeeded);
            pageView.SetObstacleView(obstacleView);

            // Returns the original operation, whose `Result` is the page view configured above.
            return createMapPartWithObstacleViewOperation;
        }

        /// <summary>
        /// Builds the end-of-tier page: it loads the page, fills the level rewards, then attaches a
        /// character. Each step disposes the page if cancellation arrives after it.
        /// </summary>
        public async Task<OperationResult<IObstacleTrailMapPartView>> CreateMapPartViewAsync(
            ObstacleTrailLevelModel level,
            CancellationToken token)
        {
            var createMapPartViewOperation =
                await _createResourceCommand.ExecuteAsync<IObstacleTrailMapPartView>(
                    _obstacleTrailPathResolver.ResolveMapPartEndViewPath(level.Number),
                    DownloadSettings.Default,
                    token);

            if (createMapPartViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                createMapPartViewOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailMapPartView>();
            }

            var pageView = createMapPartViewOperation.Result;
            await _setupRewardsComponentCommand.ExecuteAsync(pageView.RewardsComponent, level.Rewards, token);
            if (token.IsCancellationRequested)
            {
                pageView.Dispose();
                return new OperationResult<IObstacleTrailMapPartView>();
            }

            // No tool type is passed here, so the character uses the default type 1 of
            // `CreateCharacterViewAsync`.
            var createCharacterOperation = await CreateCharacterViewAsync(level.Number, token);
            if (createCharacterOperation.IsCancelled || token.IsCancellationRequested)
            {
                pageView.Dispose();
                createCharacterOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailMapPartView>();
            }

            pageView.SetCharacterView(createCharacterOperation.Result);

            return createMapPartViewOperation;
        }

        public Task<OperationResult<IObstacleTrailTutorialPopupView>> CreateTutorialPopupViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailTutorialPopupView>(
                _obstacleTrailPathResolver.ResolveTutorialPopupViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// The tier number selects which transition popup path is used for the unlock view.
        /// </summary>
        public Task<OperationResult<IObstacleTrailUnlockTierView>> CreateUnlockTierViewAsync(int tierId, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailUnlockTierView>(
                _obstacleTrailPathResolver.ResolveTransitionPopupViewPath(tierId),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// The current mode selects which bingo animation path is loaded.
        /// </summary>
        public Task<OperationResult<IObstacleTrailBingoAnimationView>> CreateBingoAnimationViewAsync(int currentMode, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailBingoAnimationView>(
                _obstacleTrailPathResolver.ResolveBingoAnimationViewPath(currentMode),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<IObstacleTrailCollectedToolsView>> CreateSummaryCollectedToolsViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailCollectedToolsView>(
                _obstacleTrailPathResolver.ResolveSummaryCollectedToolsViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<IObstacleTrailObstacleRewardsView>> CreateSummaryObstacleRewardsViewAsync(
            CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailObstacleRewardsView>(
                _obstacleTrailPathResolver.ResolveSummaryObstacleRewardsViewPath(),
                DownloadSettings.Default,
                token);
        }

        public Task<OperationResult<IObstacleTrailLevelRewardsView>> CreateSummaryLevelRewardsViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailLevelRewardsView>(
                _obstacleTrailPathResolver.ResolveSummaryLevelRewardsViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Creates one flying tool view per dropped tool, in list order, under an all-or-dispose
        /// call, so the caller gets all of them or none.
        /// </summary>
        public Task<OperationResult<IModFlyAnimView[]>> CreateFlyToolViewsAsync(IReadOnlyList<ObstacleTrailToolModel> droppedTools, CancellationToken token)
        {
            return TransactionsFacade.CreateAllOrDisposeAsync(token,
                TransactionFacadeHelper.WrapTasksWithFunc(droppedTools.Select(t => CreateFlyToolViewAsync(t.ToolType, token))));
        }

        /// <summary>
        /// Loads the inventory popup, then applies the bag mode from `modeIndex` and the initial
        /// tool amounts. The dictionary is passed to the view as it stands.
        /// </summary>
        public async Task<OperationResult<IObstacleTrailInventoryView>> CreateInventoryViewAsync(int tierId, int modeIndex, int bagCount, Dictionary<int, int> initialInventoryTools, CancellationToken token)
        {
            var createInventoryOperation =
                await _createResourceCommand.ExecuteAsync<IObstacleTrailInventoryView>(
                    _obstacleTrailPathResolver.ResolveInventoryPopupViewPath(),
                    DownloadSettings.Default,
                    token);

            if (createInventoryOperation.IsCancelled || token.IsCancellationRequested)
            {
                createInventoryOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailInventoryView>();
            }

            var inventoryView = createInventoryOperation.Result;
            inventoryView.SetBagMode(modeIndex);
            inventoryView.SetToolsAmount(initialInventoryTools);

            return createInventoryOperation;
        }

        /// <summary>
        /// Every tool shares one prefab path. The tool type is applied only after loading, and only
        /// when loading was not cancelled.
        /// </summary>
        public async Task<OperationResult<IObstacleTrailToolView>> CreateToolViewAsync(int toolType, CancellationToken token)
        {
            var createToolOperation =
                await _createResourceCommand.ExecuteAsync<IObstacleTrailToolView>(
                    _obstacleTrailPathResolver.ResolveToolViewPath(),
                    DownloadSettings.Default,
                    token);

            if (createToolOperation.IsCancelled || token.IsCancellationRequested)
            {
                createToolOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailToolView>();
            }

            createToolOperation.Result.SetToolType(toolType);

            return createToolOperation;
        }

        public Task<OperationResult<IObstacleTrailRoundFeatureBarView>> CreateRoundFeatureBarViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailRoundFeatureBarView>(
                _obstacleTrailPathResolver.ResolveRoundFeatureBarViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Success is judged by `IsCompleted` on the load result. The loaded item gets its mode and
        /// is re-wrapped as an `IModFlyAnimView` result, so callers see the fly animation interface
        /// only.
        /// </summary>
        public async Task<OperationResult<IModFlyAnimView>> CreateRoundFeatureBarItemViewAsync(int modeIndex,
            CancellationToken token)
        {
            var bingoFlyItemOperation =
                await _createResourceCommand.ExecuteAsync<IObstacleTrailRoundFeatureBarItemView>(
                    _obstacleTrailPathResolver.ResolveBingoFlyItemViewPath(),
                    DownloadSettings.Default,
                    token);

            if (bingoFlyItemOperation.IsCompleted)
            {
                var barItemView = bingoFlyItemOperation.Result;
                barItemView.SetupMode(modeIndex);
                return new OperationResult<IModFlyAnimView>(barItemView);
            }

            return new OperationResult<IModFlyAnimView>();
        }

        /// <summary>
        /// `isFinalReward` chooses between the tier's final reward path and its milestone reward
        /// path. The loaded view then has its rewards filled, and it is disposed if cancellation
        /// arrives during that step.
        /// </summary>
        public async Task<OperationResult<IObstacleTrailRewardView>> CreateRewardViewAsync(int tierId, IReadOnlyList<RewardModel> rewards, CancellationToken token, bool isFinalReward = false)
        {
            var createRewardViewOperationResult = await _createResourceCommand.ExecuteAsync<IObstacleTrailRewardView>(
                isFinalReward
                    ? _obstacleTrailPathResolver.ResolveFinalRewardViewPath(tierId)
                    : _obstacleTrailPathResolver.ResolveMilestoneRewardViewPath(tierId),
                DownloadSettings.Default,
                token);
            
            if (createRewardViewOperationResult.IsCancelled || token.IsCancellationRequested)
            {
                createRewardViewOperationResult.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailRewardView>();
            }

            var rewardView = createRewardViewOperationResult.Result;

            await _setupRewardsComponentCommand.ExecuteAsync(rewardView.RewardsComponent, rewards, token);
            if (token.IsCancellationRequested)
            {
                rewardView.Dispose();
                return new OperationResult<IObstacleTrailRewardView>();
            }
            
            return createRewardViewOperationResult;

        }

        public Task<OperationResult<IObstacleTrailMinigameWinTransitionPopup>>
            CreateMinigameWinTransitionPopupViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailMinigameWinTransitionPopup>(
                _obstacleTrailPathResolver.ResolveMinigameWinTransitionPopupViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// The `type` parameter selects the character variant. It defaults to 1 when the caller has
        /// no tool type, as on the end-of-tier page.
        /// </summary>
        private Task<OperationResult<IObstacleTrailCharacterView>> CreateCharacterViewAsync(int tierId, CancellationToken token, int type = 1)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailCharacterView>(
                _obstacleTrailPathResolver.ResolveMapCharacterViewPath(tierId, type),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// An obstacle view owns a nested reward view. The reward loads after the obstacle, and the
        /// obstacle is disposed if the reward load is cancelled.
        /// </summary>
        private async Task<OperationResult<IObstacleTrailObstacleView>> CreateObstacleViewAsync(int tierId, int type, CancellationToken token)
        {
            var createObstacleViewOperation =
                await _createResourceCommand.ExecuteAsync<IObstacleTrailObstacleView>(
                    _obstacleTrailPathResolver.ResolveObstacleViewPath(tierId, type),
                    DownloadSettings.Default,
                    token);
            
            if (createObstacleViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                createObstacleViewOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailObstacleView>();
            }
            
            var obstacleView = createObstacleViewOperation.Result;
            var createRewardOperation = await CreateObstacleRewardViewAsync(tierId, token);
            
            if (createRewardOperation.IsCancelled || token.IsCancellationRequested)
            {
                obstacleView.Dispose();
                createRewardOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailObstacleView>();
            }
            
            obstacleView.SetReward(createRewardOperation.Result);
            
            return createObstacleViewOperation;
        }

        /// <summary>
        /// As with the feature bar item, success is judged by `IsCompleted`. The tool type is
        /// applied before the view is re-wrapped as an `IModFlyAnimView`.
        /// </summary>
        private async Task<OperationResult<IModFlyAnimView>> CreateFlyToolViewAsync(int toolType, CancellationToken token)
        {
            var flyToolOperation =
                await _createResourceCommand.ExecuteAsync<IObstacleTrailFlyToolView>(
                    _obstacleTrailPathResolver.ResolveFlyToolViewPath(),
                    DownloadSettings.Default,
                    token);
            if (flyToolOperation.IsCompleted)
            {
                var toolView = flyToolOperation.Result;
                toolView.SetToolType(toolType);
                return new OperationResult<IModFlyAnimView>(toolView);
            }

            return new OperationResult<IModFlyAnimView>();
        }

        private Task<OperationResult<IObstacleTrailObstacleRewardView>> CreateObstacleRewardViewAsync(int tierId, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailObstacleRewardView>(
                _obstacleTrailPathResolver.ResolveObstacleRewardViewPath(tierId),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Produces `obstacleCount` identical marker loads from one path and passes them to an
        /// all-or-dispose call. The markers are differentiated later by
        /// `SetupProgressBarObstacles`.
        /// </summary>
        private Task<OperationResult<IObstacleTrailProgressBarObstacleView[]>> CreateProgressBarObstacleViewsAsync(int obstacleCount, CancellationToken token)
        {
            var createTasks = Enumerable.Range(0, obstacleCount)
                .Select(_ =>
                    _createResourceCommand.ExecuteAsync<IObstacleTrailProgressBarObstacleView>(
                        _obstacleTrailPathResolver.ResolveProgressBarObstacleViewPath(),
                        DownloadSettings.Default,
                        token));

            return TransactionsFacade.CreateAllOrDisposeAsync(token,
                TransactionFacadeHelper.WrapTasksWithFunc(createTasks));
        }

        private Task<OperationResult<IObstacleTrailPreRoundMinimizedProgressWidgetView>>
            CreatePreRoundProgressViewInternalAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundMinimizedProgressWidgetView>(
                _obstacleTrailPathResolver.ResolvePreRoundProgressViewPath(),
                DownloadSettings.Default,
                token);
        }

        private Task<OperationResult<IObstacleTrailPreRoundProgressMinimizedCharacterView>> CreateMinimizedCharacterAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundProgressMinimizedCharacterView>(
                _obstacleTrailPathResolver.ResolvePreRoundProgressMinimizedCharacterViewPath(),
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Each `ExecuteAsync` call here starts its load inside the loop, before the array reaches
        /// the facade. A count of 0 yields an empty task array.
        /// </summary>
        private Task<OperationResult<IObstacleTrailPreRoundProgressMinimizedToolView[]>>
            CreatePreRoundProgressMinimizedToolViewAsync(int toolsCount, CancellationToken token)
        {
            var creationTasks = new Task<OperationResult<IObstacleTrailPreRoundProgressMinimizedToolView>>[toolsCount];

            for (var i = 0; i < toolsCount; ++i)
            {
                creationTasks[i] = _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundProgressMinimizedToolView>(
                    _obstacleTrailPathResolver.ResolvePreRoundProgressMinimizedToolViewPath(),
                    DownloadSettings.Default,
                    token);
            }

            return TransactionsFacade.CreateAllOrDisposeAsync(creationTasks, token);
        }

        /// <summary>
        /// Places the tool icons and the character along the minimized track. The track is split
        /// into obstacle count + 1 equal steps. Obstacle i sits at (i + 1) steps, and upcoming
        /// obstacles simulate spending the current inventory in order.
        /// </summary>
        private void AddToolsForObstaclesInProgressView(
            IObstacleTrailPreRoundMinimizedProgressWidgetView minimizedProgressView,
            IObstacleTrailPreRoundProgressMinimizedCharacterView characterView,
            IReadOnlyList<IObstacleTrailPreRoundProgressMinimizedToolView> toolViews,
            IReadOnlyList<ObstacleTrailObstacleModel> obstaclesModels)
        {
            var progressModel = _obstacleTrailInfoProvider.ProgressModel;
            var mapProgressModel = progressModel.CurrentProgress;
            // The extra step leaves room after the last obstacle. For example, 4 obstacles give a
            // step of 0.2, with icons at 0.2, 0.4, 0.6 and 0.8.
            var obstaclesCount = obstaclesModels.Count + 1;
            var everyObstacleProgress = (1.0f / obstaclesCount);
            
            var isMinigameNeverTriggered =  progressModel.IsMinigameNeverTriggered && !_obstacleTrailInfoProvider.IsMiniGameActive;

            minimizedProgressView.SetLevel(mapProgressModel.LevelNumber);
            // Overall progress is the current obstacle number times the step, for example 3 × 0.2
            // = 0.6. It is 0 when the mini game never ran.
            var progress = isMinigameNeverTriggered ? 0 : mapProgressModel.ObstacleNumber * everyObstacleProgress;
            minimizedProgressView.SetProgress(progress);

            // A local copy of the inventory, so the simulated spending below never changes the
            // model. `ToDictionary` throws if two inventory entries share a tool type.
            var inventory = progressModel.Inventory.ToDictionary(
                model => model.ToolType,
                model => model.Amount);

            // The loop runs over the tool views but indexes the obstacle list with the same `i`,
            // so the caller must pass equal counts. `CreatePreRoundProgressViewAsync` does this by
            // loading `obstacles.Count` tools.
            for (var i = 0; i < toolViews.Count; ++i)
            {
                var toolView = toolViews[i];
                var obstacle = obstaclesModels[i];
                toolView.SetToolType(obstacle.ToolTypeNeeded);

                if (obstacle.Number < mapProgressModel.ObstacleNumber)
                {
                    toolView.ShowCompletedState();
                }

                // The character is attached only on the obstacle matching the current obstacle
                // number. If no obstacle matches, the widget never receives the character.
                if (obstacle.Number == mapProgressModel.ObstacleNumber)
                {
                    if (isMinigameNeverTriggered)
                    {
                        characterView.SetLevelNotStarted();
                        minimizedProgressView.SetCharacterView(0, characterView);
                    }
                    else
                    {
                        toolView.ShowActiveState();
                        minimizedProgressView.SetCharacterView((i + 1) * everyObstacleProgress, characterView);   
                    }
                    
                    // Progress on the current obstacle is a fraction, for example 3 of 5 tools
                    // gives 0.6. The current obstacle draws nothing from the simulated inventory.
                    var obstacleProgress = (float) mapProgressModel.ProgressOnObstacle / obstacle.ToolAmountNeeded;
                    toolView.SetToolProgress(obstacleProgress);
                }

                if (obstacle.Number > mapProgressModel.ObstacleNumber)
                {
                    // Every tool type needed by an upcoming obstacle must be present in the
                    // inventory, otherwise the indexer throws `KeyNotFoundException`.
                    var toolsAmount = inventory[obstacle.ToolTypeNeeded];
                    // Inventory is consumed in obstacle order. With 7 tools and two later
                    // obstacles needing 5 and then 4 of that type: the first shows 1 and leaves 2,
                    // and the second shows 2/4 = 0.5 and leaves 0.
                    var obstacleProgress = toolsAmount >= obstacle.ToolAmountNeeded
                        ? 1
                        : (float) toolsAmount / obstacle.ToolAmountNeeded;
                    var updatedToolsAmount = toolsAmount <= obstacle.ToolAmountNeeded
                        ? 0
                        : toolsAmount - obstacle.ToolAmountNeeded;
                    inventory[obstacle.ToolTypeNeeded] = updatedToolsAmount;
                    toolView.SetToolProgress(obstacleProgress);
                    if (obstacleProgress >= 1)
                    {
                        toolView.SetShiningIdleAnimation();
                    }
                }

                // Every tool is placed at its step along the track, whatever its state.
                minimizedProgressView.SetToolForObstacle((i + 1) * everyObstacleProgress, toolView);
            }
        }

        /// <summary>
        /// Chooses the page that follows the current obstacle. If there is no obstacle numbered
        /// current + 1, it builds the end-of-tier page with the level rewards. Otherwise it builds
        /// the map page for that next obstacle.
        /// </summary>
        private async Task<OperationResult<IObstacleTrailMapPartView>> CreateNextPageViewAsync(
            int currentTierId,
            ObstacleTrailLevelModel levelModel,
            int currentObstacleNumber,
            int[] transitionTypes,
            CancellationToken token)
        {
            IObstacleTrailMapPartView nextPageView;
            var nextObstacleModel =
                levelModel.Obstacles.FirstOrDefault(o => o.Number == currentObstacleNumber + 1);

            if (nextObstacleModel == null)
            {
                var createMapPartViewOperation = await CreateMapPartViewAsync(levelModel, token);
                if (createMapPartViewOperation.IsCancelled || token.IsCancellationRequested)
                {
                    createMapPartViewOperation.DisposeIfCompleted();
                    return new OperationResult<IObstacleTrailMapPartView>();
                }

                nextPageView = createMapPartViewOperation.Result;
            }
            else
            {
                var createMapPartWithObstacleViewOperation = await CreateMapPartWithObstacleViewAsync(
                    currentTierId,
                    nextObstacleModel,
                    transitionTypes,
                    token);
                if (createMapPartWithObstacleViewOperation.IsCancelled || token.IsCancellationRequested)
                {
                    createMapPartWithObstacleViewOperation.DisposeIfCompleted();
                    return new OperationResult<IObstacleTrailMapPartView>();
                }

                nextPageView = createMapPartWithObstacleViewOperation.Result;
            }

            return new OperationResult<IObstacleTrailMapPartView>(nextPageView);
        }

        /// <summary>
        /// Loads one maximized obstacle view per obstacle, keeping level order, under an
        /// all-or-dispose call, and wraps the array in a `ViewsSet` for the widget.
        /// </summary>
        private async Task<OperationResult<ViewsSet<IObstacleTrailPreRoundMaximizedObstacleView>>>
            CreateMaximizedWidgetObstacleViewsAsync(
                IReadOnlyList<ObstacleTrailObstacleModel> obstacles,
                ObstacleTrailMapProgressModel mapProgressModel,
                CancellationToken token)
        {
            var factoryMethods = TransactionFacadeHelper.WrapTasksWithFunc(
                obstacles
                    .Select(x => CreateMaximizedWidgetObstacleViewAsync(x, mapProgressModel, token))
                    .ToArray(obstacles.Count));

            var createObstacleViewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(
                token,
                factoryMethods);
            if (createObstacleViewsOperation.IsCancelled)
            {
                return new OperationResult<ViewsSet<IObstacleTrailPreRoundMaximizedObstacleView>>();
            }

            return new OperationResult<ViewsSet<IObstacleTrailPreRoundMaximizedObstacleView>>(
                new ViewsSet<IObstacleTrailPreRoundMaximizedObstacleView>(createObstacleViewsOperation.Result));
        }

        /// <summary>
        /// Loads the obstacle prefab matching the needed tool type and stamps the tier number on
        /// it. Obstacles before the current one are marked completed, and the current one shows
        /// percent progress. Later obstacles keep their loaded state.
        /// </summary>
        private async Task<OperationResult<IObstacleTrailPreRoundMaximizedObstacleView>>
            CreateMaximizedWidgetObstacleViewAsync(
                ObstacleTrailObstacleModel obstacleModel,
                ObstacleTrailMapProgressModel mapProgressModel,
                CancellationToken token)
        {
            var createObstacleViewOperation = await _createResourceCommand.ExecuteAsync<IObstacleTrailPreRoundMaximizedObstacleView>(
                _obstacleTrailPathResolver.ResolvePreRoundMaximizedObstacleViewPath(obstacleModel.ToolTypeNeeded),
                DownloadSettings.Default,
                token);
            if (createObstacleViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                createObstacleViewOperation.DisposeIfCompleted();
                return new OperationResult<IObstacleTrailPreRoundMaximizedObstacleView>();
            }
            
            var obstacleView = createObstacleViewOperation.Result;
            obstacleView.SetTierNumber(mapProgressModel.LevelNumber);

            if (obstacleModel.Number < mapProgressModel.ObstacleNumber)
            {
                obstacleView.SetCompleted();
            }
            else if(obstacleModel.Number == mapProgressModel.ObstacleNumber)
            {
                // The cast to `int` truncates the percentage. For example, 2 of 8 gives 25, and 1
                // of 3 gives 33.33, which shows as 33.
                var progressOnObstacleInPercents = (float) mapProgressModel.ProgressOnObstacle /
                                                   obstacleModel.ToolAmountNeeded * 100;
                obstacleView.SetProgress((int) progressOnObstacleInPercents);
            }

            return createObstacleViewOperation;
        }

        /// <summary>
        /// Attaches the character either to the start element or to the current obstacle view. The
        /// casts require the start entry to be a trail element view and the indexed entry to be an
        /// obstacle view.
        /// </summary>
        private static void SetupCharacter(IReadOnlyList<IContentView> trailElementViews, IObstacleTrailPreRoundMaximizedCharacterView characterView, ObstacleTrailMapProgressModel mapProgressModel, bool isMinigameNeverTriggered)
        {
            characterView.SetTierNumber(mapProgressModel.LevelNumber);
            
            if (isMinigameNeverTriggered)
            {
                var startContentView = trailElementViews.First();
                ((IObstacleTrailPreRoundMaximizedTrailElementView)startContentView).SetCharacter(characterView);
                return;
            }

            // Uses the obstacle number directly as the list index, because index 0 holds the start
            // element. Obstacle number 2 therefore maps to `trailElementViews[2]`, the second
            // obstacle. The number must stay between 1 and the obstacle count to land on an
            // obstacle view.
            var currentObstacleViewIndex = mapProgressModel.ObstacleNumber;
            ((IObstacleTrailPreRoundMaximizedObstacleView) trailElementViews[currentObstacleViewIndex]).SetCharacter(characterView);
        }

        /// <summary>
        /// Walks every level in order and sets its tier component to completed, unlocked or locked
        /// relative to the current tier, then fills its rewards. On cancellation it stops and
        /// leaves later tiers untouched. The caller disposes the widget.
        /// </summary>
        private async Task SetupPreRoundMaximizedProgressWidgetRewardsAsync(
            IObstacleTrailPreRoundMaximizedProgressWidgetView widgetView,
            ObstacleTrailProgressModel progressModel,
            CancellationToken token)
        {
            var currentTierNumber = progressModel.CurrentProgress.LevelNumber;
            
            foreach (var level in progressModel.Levels)
            {
                var tierRewardsComponent = widgetView.GetTierRewardsComponent(level.Number);

                if (level.Number < currentTierNumber)
                {
                    tierRewardsComponent.SetCompleted();
                }
                else if (level.Number == currentTierNumber)
                {
                    tierRewardsComponent.SetUnlocked();
                }
                else
                {
                    tierRewardsComponent.SetLocked();
                }

                var maxRewardsCount = _obstacleTrailInfoProvider.Config.BcsMaximizedTierRewardsMaxCount;
                // Rewards are trimmed only when a level has more than the configured maximum.
                // Otherwise the level's own list is passed through as it is.
                var rewards = level.Rewards.Count > maxRewardsCount
                    ? level.Rewards.Take(maxRewardsCount).ToArray(maxRewardsCount)
                    : level.Rewards;

                await _setupRewardsComponentCommand.ExecuteAsync(tierRewardsComponent.RewardsComponent, rewards, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Picks which obstacles the progress bar shows. A short level shows all of its obstacles.
        /// A long level shows its last `MaxShownObstacleCount` obstacles once fewer than that
        /// remain. Before that point it shows up to `maxProgressBarVisibleObstacles` of the
        /// remaining ones.
        /// </summary>
        private static IReadOnlyList<ObstacleTrailObstacleModel> GetProgressBarVisibleObstacles(ObstacleTrailLevelModel levelModel, ObstacleTrailConfig config, IReadOnlyList<ObstacleTrailObstacleModel> remainingObstacles, int maxProgressBarVisibleObstacles)
        {
            if (levelModel.Obstacles.Count > config.MaxShownObstacleCount)
            {
                // Example with 12 obstacles and `MaxShownObstacleCount` 5. At current obstacle 10,
                // 3 remain, so obstacles 8 to 12 are shown. At current obstacle 4 with a limit of
                // 6, 9 remain, so obstacles 4 to 9 are shown.
                return remainingObstacles.Count < config.MaxShownObstacleCount
                    ? levelModel.Obstacles.Skip(levelModel.Obstacles.Count - config.MaxShownObstacleCount).ToArray()
                    : remainingObstacles.Take(remainingObstacles.Count > maxProgressBarVisibleObstacles
                        ? maxProgressBarVisibleObstacles
                        : remainingObstacles.Count).ToArray();
            }

            return levelModel.Obstacles;
        }
    }
}
