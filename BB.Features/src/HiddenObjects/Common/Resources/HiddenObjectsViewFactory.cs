/*
 * Creates the views of the hidden-objects feature: each public method resolves a theme-specific
 * path and loads the resource through ICreateResourceCommand, returning an IOperationResult whose
 * IsCancelled marks that no view came back. Plain views go straight through the two private
 * CreateViewAsync overloads; views that need setup after loading use ViewFactoryFlow chains, and
 * pairs of views go through TransactionsFacade.CreateAllOrDisposeAsync. The saga and level control
 * popups first load a config with a default value and apply it to the finished view. Only the
 * overload taking an IViewContext reports failed loads to the error handler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Minigame.Level.Common;
using BB.Features.HiddenObjects.Minigame.Level.Views;
using BB.Features.HiddenObjects.Minigame.Saga.Common;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Features.HiddenObjects.Tutorial.Views;
using BB.Features.HiddenObjects.Narrative.Views;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.HiddenObjects.Common.Resources
{
    internal class HiddenObjectsViewFactory : IHiddenObjectsViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IHiddenObjectsPathResolver _hiddenObjectsPathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IUiFactory _uiFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;

        public HiddenObjectsViewFactory(
            ICreateResourceCommand createResourceCommand,
            IHiddenObjectsPathResolver hiddenObjectsPathResolver,
            IResourceConfigLoader resourceConfigLoader,
            IUiFactory uiFactory,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IErrorHandler errorHandler,
            IShowErrorPopupCommand showErrorPopupCommand)
        {
            _createResourceCommand = createResourceCommand;
            _hiddenObjectsPathResolver = hiddenObjectsPathResolver;
            _resourceConfigLoader = resourceConfigLoader;
            _uiFactory = uiFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _errorHandler = errorHandler;
            _showErrorPopupCommand = showErrorPopupCommand;
        }

        #region Saga

        /// <summary>
        /// Returns the saga popup with its cards component set up from the theme's saga config. The
        /// config is awaited before the view path is resolved, so the download starts only once the
        /// config is in hand.
        /// </summary>
        public async Task<IOperationResult<IHiddenObjectsSagaPopupView>> CreateSagaPopupViewAsync(
            int themeId,
            IViewContext viewContext,
            CancellationToken token)
        {
            var sagaConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync(
                _hiddenObjectsPathResolver.ResolveSagaConfigPath(themeId),
                SagaConfig.Default,
                token);

            // A token cancelled during the config load ends here with a result that holds no view,
            // and no download is started.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<IHiddenObjectsSagaPopupView>();
            }

            var viewResult = await CreateViewAsync<IHiddenObjectsSagaPopupView>(
                _hiddenObjectsPathResolver.ResolveSagaPath(themeId),
                viewContext,
                token);

            // The cards component is set up only when a view was created; otherwise the result is
            // returned as it came from CreateViewAsync, which has already reported the failure if
            // the token was live.
            if (viewResult.IsCompleted)
            {
                viewResult.Result.CardsComponent.Setup(
                    sagaConfig.SideItemScale,
                    sagaConfig.CenterItemScale,
                    sagaConfig.MaxDeviation);
            }

            return viewResult;
        }

        /// <summary>
        /// Once the refund popup exists, the flow passes amount to SetAmount; the method awaits
        /// nothing itself and hands back the task from RunAsync.
        /// </summary>
        public Task<IOperationResult<IHiddenObjectsRefundPopupView>> CreateRefundPopupViewAsync(
            int themeId,
            int amount,
            IViewContext viewContext,
            CancellationToken token)
        {
            return new ViewFactoryFlow<IHiddenObjectsRefundPopupView>(
                    factoryFunc: () => CreateViewAsync<IHiddenObjectsRefundPopupView>(
                        _hiddenObjectsPathResolver.ResolveRefundPath(themeId),
                        viewContext,
                        token),
                    token,
                    flowName: nameof(CreateRefundPopupViewAsync))
                .WithVoid(v => v.SetAmount(amount))
                .RunAsync();
        }

        /// <summary>
        /// Loads the postcard through the context-free overload, so a failed load is not sent to
        /// the error handler; AsCovariantAsync widens the result from RemoteResourceContentView to
        /// IContentView.
        /// </summary>
        public Task<IOperationResult<IContentView>> CreatePostcardViewAsync(
            int levelThemeId,
            CancellationToken token)
        {
            return CreateViewAsync<RemoteResourceContentView>(
                    _hiddenObjectsPathResolver.ResolvePostcardPath(levelThemeId),
                    token)
                .AsCovariantAsync<IContentView, RemoteResourceContentView>();
        }

        /// <summary>
        /// The only synchronous method here: it builds the card from a template path through
        /// IUiFactory, with no download, token or operation result, so the caller gets the view
        /// directly.
        /// </summary>
        public IHiddenObjectsCardView CreateCardView(int levelThemeId)
        {
            return _uiFactory.Create<IHiddenObjectsCardView>(
                _hiddenObjectsPathResolver.ResolveCardTemplatePath(levelThemeId));
        }

        public Task<IOperationResult<IHiddenObjectsSagaCompletePopupView>> CreateSagaCompletePopupViewAsync(
            int themeId,
            IViewContext viewContext,
            CancellationToken token)
        {
            return CreateViewAsync<IHiddenObjectsSagaCompletePopupView>(
                _hiddenObjectsPathResolver.ResolveSagaCompletePath(themeId),
                viewContext,
                token);
        }

        /// <summary>
        /// Like the postcard, the easter egg and better-with-sounds popups load without a view
        /// context, so a failed load comes back with no error report from this class.
        /// </summary>
        public Task<IOperationResult<IHiddenObjectsSagaEasterEggPopupView>> CreateSagaEasterEggPopupViewAsync(
            int themeId,
            CancellationToken token)
        {
            return CreateViewAsync<IHiddenObjectsSagaEasterEggPopupView>(
                _hiddenObjectsPathResolver.ResolveSagaEasterEggPath(themeId),
                token);
        }

        public Task<IOperationResult<IHiddenObjectsBetterWithSoundsPopupView>> CreateBetterWithSoundsPopupViewAsync(
            int themeId,
            CancellationToken token)
        {
            return CreateViewAsync<IHiddenObjectsBetterWithSoundsPopupView>(
                _hiddenObjectsPathResolver.ResolveBetterWithSoundsPath(themeId),
                token);
        }

        #endregion

        #region HiddenObjects

        /// <summary>
        /// Returns the level control popup with the level view attached and touch and zoom handling
        /// configured from the level config. The config and the level view are looked up by
        /// levelThemeId, while the control popup's own path uses themeId.
        /// </summary>
        public async Task<IOperationResult<IHiddenObjectsLevelControlPopupView>> CreateLevelControlPopupViewAsync(
            int themeId,
            int levelThemeId,
            IViewContext viewContext,
            CancellationToken token)
        {
            var levelConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync(
                _hiddenObjectsPathResolver.ResolveLevelConfigPath(levelThemeId),
                LevelConfig.Default,
                token);

            // Checked before any view is requested, so cancelling during the config load leaves
            // nothing to dispose.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<IHiddenObjectsLevelControlPopupView>();
            }

            // The popup and the level view are requested as one pair; the resulting tuple keeps
            // the order of the two delegates, popup first.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateViewAsync<IHiddenObjectsLevelControlPopupView>(
                    _hiddenObjectsPathResolver.ResolveLevelControlPath(themeId),
                    viewContext,
                    token),
                () => CreateViewAsync<IHiddenObjectsLevelView>(
                    _hiddenObjectsPathResolver.ResolveLevelPath(levelThemeId),
                    viewContext,
                    token),
                token);

            if (result.IsCancelled)
            {
                return new OperationResult<IHiddenObjectsLevelControlPopupView>();
            }

            var (controlPopupView, levelView) = result.Result;

            // The token may be cancelled after both views exist; since the caller will get no
            // view, both are disposed here so neither is left behind.
            if (token.IsCancellationRequested)
            {
                controlPopupView.Dispose();
                levelView.Dispose();

                return new OperationResult<IHiddenObjectsLevelControlPopupView>();
            }

            controlPopupView.SetLevelView(levelView);

            // The level view is attached before this call, and the six touch, zoom, movement and
            // scale values all come from the level config loaded above.
            controlPopupView.ConfigureInteractions(
                levelConfig.TouchThreshold,
                levelConfig.TouchZoomCoefficient,
                levelConfig.WheelZoomCoefficient,
                levelConfig.TouchMoveStartTime,
                levelConfig.TouchMoveThreshold,
                levelConfig.MaxScale);

            return new OperationResult<IHiddenObjectsLevelControlPopupView>(controlPopupView);
        }

        /// <summary>
        /// Loads the icon and the silhouette of one slot item as a pair, both from paths built from
        /// levelThemeId and itemId, and returns them as (item, silhouette). Both use the
        /// context-free overload, so viewContext serves only the error popup below.
        /// </summary>
        public async Task<IOperationResult<(IContentView, IContentView)>> CreateSlotItemViewsAsync(
            int levelThemeId,
            int itemId,
            IViewContext viewContext,
            CancellationToken token)
        {
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateViewAsync<RemoteResourceContentView>(
                    _hiddenObjectsPathResolver.ResolveSlotItemPath(levelThemeId, itemId),
                    token),
                () => CreateViewAsync<RemoteResourceContentView>(
                    _hiddenObjectsPathResolver.ResolveSlotSilhouettePath(levelThemeId, itemId),
                    token),
                token);

            // A cancelled pair with a live token counts as a failed download and shows the user an
            // error popup through viewContext before the empty result returns; when the token
            // itself was cancelled, the method returns quietly.
            if (result.IsCancelled)
            {
                if (token.IsCancellationRequested == false)
                {
                    await _showErrorPopupCommand.ExecuteAsync(15001, viewContext, token);
                }

                return new OperationResult<(IContentView, IContentView)>();
            }

            // A new result is built because the element types change from
            // RemoteResourceContentView to IContentView, which a value tuple cannot do through
            // covariance.
            var (itemIconView, silhouetteIconView) = result.Result;

            return new OperationResult<(IContentView, IContentView)>((itemIconView, silhouetteIconView));
        }

        public Task<IOperationResult<IHiddenObjectsPenaltyView>> CreatePenaltyViewAsync(
            int themeId,
            CancellationToken token)
        {
            return CreateViewAsync<IHiddenObjectsPenaltyView>(
                _hiddenObjectsPathResolver.ResolveLevelPenaltyLabelPath(themeId),
                token);
        }

        /// <summary>
        /// Creates the instant rewards container, then awaits the rewards command to fill its
        /// InstantRewardsComponent with rewardViews before RunAsync completes.
        /// </summary>
        public Task<IOperationResult<IHiddenObjectsInstantRewardsView>> CreateInstantRewardsViewAsync(
            int themeId,
            RewardModel[] rewardViews,
            CancellationToken token)
        {
            return new ViewFactoryFlow<IHiddenObjectsInstantRewardsView>(
                    factoryFunc: () => CreateViewAsync<IHiddenObjectsInstantRewardsView>(
                        _hiddenObjectsPathResolver.ResolveInstantRewardContainerPath(themeId),
                        token),
                    token,
                    flowName: nameof(CreateInstantRewardsViewAsync))
                .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(
                    v.InstantRewardsComponent,
                    rewardViews,
                    token))
                .RunAsync();
        }

        /// <summary>
        /// Creates the level complete popup and runs three setup steps in the order they are
        /// chained: completed parts, level rewards, then instant rewards.
        /// </summary>
        public Task<IOperationResult<IHiddenObjectsLevelCompletePopupView>> CreateLevelCompletePopupViewAsync(
            int themeId,
            CompletedParts completedParts,
            RewardModel[] levelRewardViews,
            RewardModel[] instantRewardViews,
            IViewContext viewContext,
            CancellationToken token)
        {
            // Level rewards are set up only when levelRewardViews is neither null nor empty, as
            // the condition checks; instant rewards have no condition and always go to
            // ExecuteOrHideAsync, which receives the array as passed, null or empty included.
            return new ViewFactoryFlow<IHiddenObjectsLevelCompletePopupView>(
                    factoryFunc: () => CreateViewAsync<IHiddenObjectsLevelCompletePopupView>(
                        _hiddenObjectsPathResolver.ResolveLevelCompletePath(themeId),
                        viewContext,
                        token),
                    token,
                    flowName: nameof(CreateLevelCompletePopupViewAsync))
                .WithVoid(v => v.SetCompletedParts(completedParts))
                .WithTask(
                    v => _setupRewardsComponentCommand.ExecuteAsync(
                        v.LevelRewardsComponent,
                        levelRewardViews,
                        token),
                    condition: () => !levelRewardViews.IsNullOrEmpty())
                .WithTask(v => _setupRewardsComponentCommand.ExecuteOrHideAsync(
                    v.InstantRewardsComponent,
                    instantRewardViews,
                    token))
                .RunAsync();
        }

        /// <summary>
        /// Tutorial and narrative views both load through the context-bound overload, so a failed
        /// load with a live token reaches the error handler.
        /// </summary>
        public Task<IOperationResult<IHiddenObjectsTutorialView>> CreateTutorialViewAsync(
            int themeId,
            IViewContext viewContext,
            CancellationToken token)
        {
            return CreateViewAsync<IHiddenObjectsTutorialView>(
                _hiddenObjectsPathResolver.ResolveTutorialPath(themeId),
                viewContext,
                token);
        }

        #endregion

        #region Narrative

        public Task<IOperationResult<IHiddenObjectsNarrativeView>> CreateNarrativeViewAsync(
            int themeId,
            IViewContext viewContext,
            CancellationToken token)
        {
            return CreateViewAsync<IHiddenObjectsNarrativeView>(
                _hiddenObjectsPathResolver.ResolveNarrativeViewPath(themeId),
                viewContext,
                token);
        }

        #endregion

        #region Utils

        /// <summary>
        /// Context-free overload: returns the command's result converted by AsInterfaceAsync, with
        /// no error reporting.
        /// </summary>
        private Task<IOperationResult<TView>> CreateViewAsync<TView>(string path, CancellationToken token)
            where TView : IContentView
        {
            return _createResourceCommand
                .ExecuteAsync<TView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync();
        }

        /// <summary>
        /// Context-bound overload: passes viewContext on to the command and reports a failed load
        /// before returning the result unchanged.
        /// </summary>
        private async Task<IOperationResult<TView>> CreateViewAsync<TView>(
            string path,
            IViewContext viewContext,
            CancellationToken token)
            where TView : IContentView
        {
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<TView>(path, DownloadSettings.Default, viewContext, token)
                .AsInterfaceAsync();

            // IsCancelled while the token is still live means the resource could not be created,
            // so an error is reported; cancellation caused by the token is expected and goes
            // unreported. Either way the caller receives the same result.
            if (createViewResult.IsCancelled && token.IsCancellationRequested == false)
            {
                _errorHandler.Handle(new ReportableError(Errors.HiddenObjectsDownloadResourceError, $@"View not created."));
            }

            return createViewResult;
        }

        #endregion
    }
}
