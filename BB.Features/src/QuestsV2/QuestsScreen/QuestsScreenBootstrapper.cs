/*
 * Runs the quests screen from start to finish under a spinner overlay. The view config and the
 * opening tab's data are fetched in parallel, and the config is stored in the shared quests screen
 * context. Shared resources and the opening tab's resources are then preloaded in parallel. After
 * that the Quests feature scene opens and QuestsScreenController runs as a child of the caller's
 * controller until it returns a popup result. If that result carries a game link action, the link
 * action processor handles it. Any cancellation or failed step ends the run without opening
 * anything further, and a failed data fetch first shows an error popup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.QuestsV2.QuestsScreen.Commands;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Communication;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.Features.Utils;
using Core;

namespace BB.Features.QuestsV2.QuestsScreen
{
    /// <summary>
    /// Every collaborator comes in through the constructor. Across runs, the only thing written
    /// outside this instance is the view config stored in the shared screen context.
    /// </summary>
    internal class QuestsScreenBootstrapper : IQuestsScreenBootstrapper
    {
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// The screen context is shared with the rest of the quests screen. It receives the view
        /// config model only after both data requests succeed.
        /// </summary>
        private readonly IQuestsScreenContext _questsScreenContext;
        private readonly IQuestsScreenPreloadResourcesCommand _questsScreenPreloadResourcesCommand;
        private readonly IPreloadQuestsScreenTabResourcesCommand _preloadQuestsScreenTabResourcesCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IQuestsScreenCommunicationService _communicationService;
        private readonly IGetQuestsScreenTabDataCommand _getQuestsScreenTabDataCommand;
        private readonly ISceneHolder _sceneHolder;
        private readonly IQuestsScreenOpeningTabProvider _questsScreenOpeningTabProvider;
        private readonly ILinkActionProcessor _linkActionProcessor;
        private readonly IShowQuestsDataLoadingErrorPopupCommand _showQuestsDataLoadingErrorPopupCommand;

        public QuestsScreenBootstrapper(IOverlayFactory overlayFactory,
            IQuestsScreenContext questsScreenContext,
            IQuestsScreenPreloadResourcesCommand questsScreenPreloadResourcesCommand,
            IPreloadQuestsScreenTabResourcesCommand preloadQuestsScreenTabResourcesCommand,
            ICreateControllerCommand createControllerCommand,
            IQuestsScreenCommunicationService communicationService,
            IGetQuestsScreenTabDataCommand getQuestsScreenTabDataCommand,
            ISceneHolder sceneHolder,
            IQuestsScreenOpeningTabProvider questsScreenOpeningTabProvider,
            ILinkActionProcessor linkActionProcessor,
            IShowQuestsDataLoadingErrorPopupCommand showQuestsDataLoadingErrorPopupCommand)
        {
            _overlayFactory = overlayFactory;
            _questsScreenContext = questsScreenContext;
            _questsScreenPreloadResourcesCommand = questsScreenPreloadResourcesCommand;
            _preloadQuestsScreenTabResourcesCommand = preloadQuestsScreenTabResourcesCommand;
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
            _getQuestsScreenTabDataCommand = getQuestsScreenTabDataCommand;
            _sceneHolder = sceneHolder;
            _questsScreenOpeningTabProvider = questsScreenOpeningTabProvider;
            _linkActionProcessor = linkActionProcessor;
            _showQuestsDataLoadingErrorPopupCommand = showQuestsDataLoadingErrorPopupCommand;
        }

        /// <summary>
        /// The caller's controller becomes the parent of the screen controller, and its view
        /// context hosts the spinner and the child contexts. The returned task finishes once the
        /// screen has closed and any link action has been handled.
        /// </summary>
        public async Task RunAsync(ControllerBase controller, CancellationToken token)
        {
            var parentViewContext = controller.ViewContext;

            // The spinner and the child view context stay alive for the whole run, including while
            // the screen is open and the link action runs. Both using blocks dispose them on every
            // early return.
            using (_overlayFactory.Show(parentViewContext, OverlaySettings.SpinnerOverlay))
            using (var childViewContext = parentViewContext.CreateChild())
            {
                // The opening tab is read once, so the data fetch, the resource preload and the
                // screen parameters all refer to the same tab.
                var openingTab = _questsScreenOpeningTabProvider.OpeningTab;

                var getQuestsScreenDataResult = await GetQuestsDataAsync(openingTab, childViewContext, token);
                // A cancelled result covers both a cancelled token and a failed fetch. In the
                // failed case the error popup has already been shown and closed.
                if (getQuestsScreenDataResult.IsCancelled)
                    return;

                var questsDataHolder = getQuestsScreenDataResult.Result;

                // Nothing is shown to the user when preloading fails. The run simply stops.
                if (!await PreloadResourcesAsync(openingTab, questsDataHolder, childViewContext, token) ||
                    token.IsCancellationRequested)
                {
                    return;
                }

                OperationResult<QuestsScreenPopupResult> screenResult;
                // The feature scene handle is disposed as soon as the screen controller returns.
                // Any link action is therefore processed after the Quests scene has closed.
                using (_sceneHolder.OpenFeature(FeatureSceneType.Quests))
                {
                    var parameters = new QuestsScreenController.Parameters(questsDataHolder, openingTab);
                    // This awaits the screen controller's completion. The controller finishes
                    // either with a popup result or cancelled.
                    screenResult = await _createControllerCommand.CreateAndAddControllerAsync<
                        QuestsScreenController, QuestsScreenController.Parameters, QuestsScreenPopupResult>(controller,
                        parameters, cancellationToken: token);
                }

                if (screenResult.IsCancelled || token.IsCancellationRequested)
                    return;

                // The link action runs in the child view context while the spinner overlay is
                // still up, because both using blocks are still open.
                await ProcessQuestResultAsync(screenResult.Result, controller, childViewContext);
            }
        }

        /// <summary>
        /// Shared resources and opening-tab resources load at the same time. Cancellation or a false
        /// result of the shared preload, or cancellation of the token, counts as failure.
        /// </summary>
        private async Task<bool> PreloadResourcesAsync(QuestsScreenTab openingTab,
            QuestsScreenTabsDataHolder dataHolder, IViewContext viewContext, CancellationToken token)
        {
            Task<bool> preloadQuestsScreenResourcesTask =
                _questsScreenPreloadResourcesCommand.ExecuteAsync(viewContext, token);

            Task preloadQuestsScreenTabResourcesTask =
                _preloadQuestsScreenTabResourcesCommand.ExecuteAsync(openingTab, dataHolder, token);

            // Only the shared preload's boolean decides success. The tab preload just has to
            // finish.
            await Task.WhenAll(preloadQuestsScreenResourcesTask, preloadQuestsScreenTabResourcesTask);
            return !token.IsCancellationRequested && !preloadQuestsScreenResourcesTask.IsCanceled &&
                   preloadQuestsScreenResourcesTask.Result;
        }

        /// <summary>
        /// Returns an empty OperationResult on cancellation or failure, and callers treat it as
        /// cancelled. On success it returns the tab data, after first writing the view config into
        /// the screen context.
        /// </summary>
        private async Task<OperationResult<QuestsScreenTabsDataHolder>> GetQuestsDataAsync(QuestsScreenTab openingTab,
            IViewContext viewContext, CancellationToken token)
        {
            Task<OperationResult<QuestsScreenViewConfigModel>> getViewConfigOperation =
                _communicationService.GetScreenViewConfigAsync(token);

            Task<OperationResult<QuestsScreenTabsDataHolder>> getTabDataOperation =
                _getQuestsScreenTabDataCommand.ExecuteAsync(openingTab, viewContext, token);

            // Both requests are awaited together, so the error popup appears at most once even if
            // both fail.
            await Task.WhenAll(getViewConfigOperation, getTabDataOperation);

            // A cancelled token ends quietly. Only when one of the operations reports cancellation
            // on its own does the user see the error popup.
            if (token.IsCancellationRequested)
                return new OperationResult<QuestsScreenTabsDataHolder>();

            var getViewConfigResult = getViewConfigOperation.Result;
            var getTabDataResult = getTabDataOperation.Result;

            if (getViewConfigResult.IsCancelled || getTabDataResult.IsCancelled)
            {
                await ShowDataLoadingErrorPopupAsync(viewContext, token);
                
                return new OperationResult<QuestsScreenTabsDataHolder>();
            }

            // The context is written only when both results are valid, so a failed fetch never
            // replaces the view config with an empty one.
            InitializeQuestsContext(getViewConfigResult.Result);
            var questsScreenTabsDataHolder = getTabDataResult.Result;
            return new OperationResult<QuestsScreenTabsDataHolder>(questsScreenTabsDataHolder);
        }

        /// <summary>
        /// The popup gets its own child view context, which is disposed once the popup's command
        /// completes.
        /// </summary>
        private async Task ShowDataLoadingErrorPopupAsync(IViewContext viewContext, CancellationToken token)
        {
            using (var childViewContext = viewContext.CreateChild())
                await _showQuestsDataLoadingErrorPopupCommand.ExecuteAsync(childViewContext, token);
        }

        private void InitializeQuestsContext(QuestsScreenViewConfigModel viewConfigModel)
        {
            _questsScreenContext.ViewConfigModel = viewConfigModel;
        }

        /// <summary>
        /// A result without a game link action, such as a close by the user, finishes immediately.
        /// Otherwise the Result of HandleAction is invoked, and the task it returns is what
        /// RunAsync awaits.
        /// </summary>
        private Task ProcessQuestResultAsync(QuestsScreenPopupResult result, ControllerBase controller,
            IViewContext viewContext)
        {
            if (result.GameLinkAction != null)
                return _linkActionProcessor
                    .HandleAction(controller, result.GameLinkAction, viewContext)
                    .Result
                    .Invoke();
            else
                return Task.CompletedTask;
        }
    }
}
