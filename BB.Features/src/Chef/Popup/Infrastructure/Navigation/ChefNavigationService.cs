/*
 * Drives the chef popup through a small state machine. One startup call builds the initial context
 * and popup, and each later page switch or back navigation builds a fresh page context and swaps
 * controllers on the parent controller. OpenChefAsync must succeed before any navigation, since it
 * stores the parent controller, view context, stop token and popup that the other methods use.
 * Every public entry point requires the game thread. The public navigation methods drop exceptions
 * once the parent controller has been stopped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Chef.Common.ErrorContext;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Monitoring;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Infrastructure.Context;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Utils;
using ContentSystem.Scenes;
using Core;
using Core.Utils;
using Monosyne;
using XLog;

namespace BB.Features.Chef.Popup.Infrastructure.Navigation
{
    internal class ChefNavigationService : IChefNavigationService
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ChefNavigationService));

        private readonly ChefSession _chefSession;
        private readonly IChefStartupContextFactory _startupContextFactory;
        private readonly IChefContextFactory _contextFactory;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IChefAnalytics _analytics;
        private readonly IErrorHandler _errorHandler;
        private readonly IThreadGuard _threadGuard;
        private readonly Func<IChefNavigationFailureHandler> _navigationFailureHandlerFactory;
        private readonly IChefStartupReportableErrorFactory _chefStartupReportableErrorFactory;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        /// <summary>
        /// Only NotStarted accepts OpenChefAsync and only Idle accepts page navigation. Transition
        /// blocks overlapping navigations, and Stopped, set by CloseChef, blocks every later
        /// request.
        /// </summary>
        private enum NavigationServiceState { NotStarted, Starting, Idle, Transition, Stopped }
        private ControllerBase _parentController;
        private IViewContext _viewContext;
        /// <summary>
        /// Taken from the parent's stop token at startup; it suppresses the failure handler and is
        /// passed to error popups.
        /// </summary>
        private CancellationToken _token;
        private IChefPopup _popup;
        /// <summary>
        /// Holds the visible page's controller so it can be removed from the parent after the next
        /// page's controller is added.
        /// </summary>
        private ChefPageControllerBase _currentPageController;
        private NavigationServiceState _navigationServiceState;

        public ChefNavigationService(
            ChefSession chefSession,
            IChefStartupContextFactory startupContextFactory,
            IChefContextFactory contextFactory,
            IChefNavigationHolder navigationHolder,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IChefAnalytics analytics,
            IErrorHandler errorHandler,
            IThreadGuard threadGuard,
            Func<IChefNavigationFailureHandler> navigationFailureHandlerFactory,
            IChefStartupReportableErrorFactory chefStartupReportableErrorFactory,
            ChefEventAggregator eventAggregator,
            IMusicCoordinator musicCoordinator,
            ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _chefSession = chefSession;
            _startupContextFactory = startupContextFactory;
            _contextFactory = contextFactory;
            _navigationHolder = navigationHolder;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _analytics = analytics;
            _errorHandler = errorHandler;
            _threadGuard = threadGuard;
            _navigationFailureHandlerFactory = navigationFailureHandlerFactory;
            _chefStartupReportableErrorFactory = chefStartupReportableErrorFactory;
            _eventAggregator = eventAggregator;
            _musicCoordinator = musicCoordinator;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public async Task<IOperationResult<IChefPopup>> OpenChefAsync(ControllerBase parentController, ChefLinkAction linkAction)
        {
            EnsureGameThread();

            // A second open, even after CloseChef, is refused with a reported error and an empty
            // result, because the state never returns to NotStarted.
            if (_navigationServiceState != NavigationServiceState.NotStarted)
            {
                var errorMessage =
                    $"Navigation service already has been started. " +
                    $"Current page: {_navigationHolder.CurrentPage}. " +
                    $"Action: {linkAction}.";
                _errorHandler.Handle(new ReportableError(Errors.ChefOpenError, errorMessage));

                return new OperationResult<IChefPopup>();
            }

            try
            {
                return await OpenChefInternalAsync(parentController, linkAction);
            }
            catch (Exception e)
            {
                // Exceptions are rethrown only while the parent is still running; after it stops
                // they are dropped and the empty result below is returned.
                if (!parentController.StopToken.IsCancellationRequested)
                {
                    Log.Error($"Error during Chef startup with action: {linkAction}", e);
                    throw;
                }
            }

            return new OperationResult<IChefPopup>();
        }

        /// <summary>
        /// async void means callers cannot await this; an exception rethrown inside goes to the
        /// synchronization context, not to the caller.
        /// </summary>
        public async void NavigateToPage(ChefPage page)
        {
            EnsureGameThread();

            if (_navigationServiceState != NavigationServiceState.Idle)
            {
                var errorMessage =
                    $"Navigation to page {page} failed because service in {_navigationServiceState} state. " +
                    $"Current page: {_navigationHolder.CurrentPage}.";
                ReportNavigationError(2227, errorMessage, page);
                return;
            }

            try
            {
                // The failure handler runs only when navigation failed and the stop token is not
                // cancelled, so failures during shutdown stay silent.
                if (!await NavigateToPageInternalAsync(page) && !_token.IsCancellationRequested)
                {
                    _navigationFailureHandlerFactory().Handle(_navigationHolder.CurrentPage, page);
                }
            }
            catch (Exception e)
            {
                if (!_parentController.StopToken.IsCancellationRequested)
                {
                    Log.Error($"Error during Chef navigation to page: {page}", e);
                    throw;
                }
            }
        }

        public async void NavigateBack()
        {
            EnsureGameThread();

            // Falls back to Main when the holder has no backward page; this is computed before the
            // state check so the error message can name the target.
            var page = _navigationHolder.BackwardNavigationPage == ChefPage.Undefined
                ? ChefPage.Main
                : _navigationHolder.BackwardNavigationPage;

            if (_navigationServiceState != NavigationServiceState.Idle)
            {
                var errorMessage =
                    $"Navigate back to page {page} failed because service in {_navigationServiceState} state. " +
                    $"Current page: {_navigationHolder.CurrentPage}.";
                ReportNavigationError(2228, errorMessage, page);
                return;
            }

            try
            {
                _analytics.SendBackClicked(_chefSession.Id, _navigationHolder.CurrentPage);
                // A failed back navigation closes the whole popup instead of calling the failure
                // handler, and it does so even when the token is cancelled.
                if (!await NavigateToPageInternalAsync(page))
                {
                    CloseChef();
                }
            }
            catch (Exception e)
            {
                if (!_parentController.StopToken.IsCancellationRequested)
                {
                    Log.Error($"Error during Chef navigation back to page: {page}", e);
                    throw;
                }
            }
        }

        public void CloseChef()
        {
            EnsureGameThread();

            // Stopped is set before closing so that later navigation requests fail the Idle
            // checks. A null popup, when startup never succeeded, is skipped.
            _navigationServiceState = NavigationServiceState.Stopped;
            _popup?.DoClose(Monosyne.Unit.Nothing);
        }

        private async Task<IOperationResult<IChefPopup>> OpenChefInternalAsync(ControllerBase parentController, ChefLinkAction linkAction)
        {
            // Starting is set first, so a reentrant open during the awaited context creation is
            // refused.
            _navigationServiceState = NavigationServiceState.Starting;
            _parentController = parentController;
            _viewContext = parentController.ViewContext;
            _token = parentController.StopToken;

            Log.Trace($"Creating context for ChefLinkAction={linkAction} ...");
            var context = await _startupContextFactory.CreateAsync(parentController, linkAction);
            Log.Trace("Context is created");

            // On success the startup context supplies the popup, the page controller, an optional
            // tutorial controller and the cooking flow controller. The state becomes Idle before
            // the controllers are attached.
            if (context.CanBeUsed)
            {
                _loadingMonitoringEventAggregator.StartupFinished.Raise((linkAction, context));
                _currentPageController = context.PageController;
                _popup = context.Popup;
                _navigationServiceState = NavigationServiceState.Idle;

                if (context.TutorialController != null)
                {
                    parentController.AddController(context.TutorialController);
                    // When the tutorial controller produces its result, RemoveTutorialAsync
                    // detaches it from the parent.
                    parentController.WaitForResult(context.TutorialController, RemoveTutorialAsync);
                }

                // Main and TiersMap flag the session to play the extra dish and promo animations,
                // and Leaderboard reports a deep-link open; other pages need nothing extra.
                switch (context.Page)
                {
                    case ChefPage.Main:
                    case ChefPage.TiersMap:
                        _chefSession.ExtraDishRewardAnimationRequested = true;
                        _chefSession.ShouldPlayPromoAnimation = true;
                        break;
                    case ChefPage.Leaderboard:
                        _analytics.SendLeaderBoardOpenedFromDeepLink(_chefSession.Id);
                        break;
                }

                _popup.SetPage(context.PageController.Page);

                // The music registration is handed to the popup through AddOwnership rather than
                // kept by this service.
                var musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(_popup.BackgroundMusicPlayback);
                _popup.AddOwnership(musicPlaybackRegistration);

                // Analytics run before the holder is updated, so SendPageOpenedInstrumentation
                // still sees the previous current page as the origin.
                SendPageOpenedInstrumentation(context.Page);
                _navigationHolder.SetCurrent(context.Page);
                parentController.AddController(context.CookingFlowController);
                parentController.AddController(context.PageController);

                return new OperationResult<IChefPopup>(_popup);
            }

            ChefEvent failEvent;
            // Maintenance and Closed dispatch their own events without error reporting. Any other
            // result logs, handles the startup errors, and dispatches an unavailable event.
            switch (context.ApiCommandResult)
            {
                case ChefApiCommandResult.Maintenance:
                    failEvent = ChefUnderMaintenanceEvent.Default;
                    break;
                case ChefApiCommandResult.Closed:
                    failEvent = ChefIsClosedEvent.Default;
                    break;
                default:
                    failEvent = ChefUnavailableEvent.Default;
                    Log.Info($"Created context for ChefLinkAction={linkAction} can not be used");
                    await HandleStartupErrorsAsync(context, _viewContext, _token);
                    break;
            }

            // The unusable context is disposed before the failure event bubbles up, and the state
            // stays Starting, so no later navigation is accepted.
            context.Dispose();
            _parentController.DispatchBubblingEvent(failEvent);
            return new OperationResult<IChefPopup>();
        }

        private async Task<bool> NavigateToPageInternalAsync(ChefPage page)
        {
            // Transition blocks other navigation while the context is created; both the success
            // path and the unusable-context path set Idle again.
            _navigationServiceState = NavigationServiceState.Transition;
            _loadingMonitoringEventAggregator.PageNavigationStarted.Raise();
            // Page-opened analytics run before the context exists, so they are also sent for
            // navigations that fail, with the still-current page as origin.
            SendPageOpenedInstrumentation(page);
            Log.Trace($"Creating context for {page} page...");
            var context = await _contextFactory.CreateAsync(_parentController, page);
            Log.Trace("Context is created");

            if (context.CanBeUsed)
            {
                _loadingMonitoringEventAggregator.PageNavigationFinished
                    .Raise((_chefSession.Id, _navigationHolder.CurrentPage, page));

                _eventAggregator.PageReady.Clear();
                var previousPageController = _currentPageController;
                _currentPageController = context.PageController;

                _navigationServiceState = NavigationServiceState.Idle;
                // The previous page is captured before SetCurrent so that the featured trigger
                // below knows which page was left.
                var previousPage = _navigationHolder.CurrentPage;
                _navigationHolder.SetCurrent(page);

                _popup.SwapPages(context.PageController.Page);

                // The new controller is added before the old one is removed, so the parent keeps a
                // page controller attached throughout the swap.
                _parentController.AddController(context.PageController);
                _parentController.RemoveController(previousPageController);

                // Leaving Leaderboard or Garden fires the matching featured trigger against the
                // new page controller; leaving any other page completes immediately.
                await TriggerFeaturedSystemAsync(context.PageController, previousPage);

                return true;
            }

            _loadingMonitoringEventAggregator.PageNavigationFailed.Raise();
            Log.Info($"Created context for {page} page can not be used");

            // An error popup is shown only when page parameters were built. The message lists the
            // flags, for example IsPageViewDownloaded True and AreAdditionalResourcesDownloaded
            // False.
            if (context.IsPageParametersCreated)
            {
                // The child view context is disposed once the awaited error popup finishes.
                using var childViewContext = _viewContext.CreateChild();
                var errorMessage = $"PageController: {context.PageController}, " +
                                   $"IsPageViewDownloaded: {context.IsPageViewDownloaded}, " +
                                   $"AreAdditionalResourcesDownloaded: {context.AreAdditionalResourcesDownloaded}";
                await _errorHandler.HandleWithErrorPopupAsync(
                    new ReportableError(Errors.ChefNavigateError, errorMessage),
                    childViewContext, _token);
            }

            // The context is disposed and the state goes back to Idle, so the user stays on the
            // current page and can navigate again.
            context.Dispose();

            _navigationServiceState = NavigationServiceState.Idle;
            return false;
        }

        private void SendPageOpenedInstrumentation(ChefPage page)
        {
            // The Garden impression is sent only when an ingredient is ready to collect, and every
            // page, matched or not, also gets the generic page-opened event.
            switch (page)
            {
                case ChefPage.Leaderboard:
                    _analytics.SendLeaderBoardOpenedFromPage(_chefSession.Id, _navigationHolder.CurrentPage);
                    break;
                case ChefPage.Pantry:
                    SendPantryNavigationAnalytics();
                    break;
                case ChefPage.Garden:
                    if (_chefSession.GardenStatus.IsReadyForCollecting) {
                        _analytics.SendGardenShowedWithAtLeastOneReadyToCollectIngredientImpression(_chefSession.Id);
                    }
                    break;
            }

            _analytics.SendPageOpened(_chefSession.Id, page);
        }

        private void SendPantryNavigationAnalytics()
        {
            _analytics.SendPantryOpenedFromPage(_chefSession.Id, _navigationHolder.CurrentPage);

            // The two trade offer checks are independent, so a pantry open can send zero, one or
            // two extra events.
            if (_chefSession.TradeOffer.ShouldSendTradeOfferTooltipClickedAnalytics) {
                _analytics.SendTradeOfferTooltipClicked(_chefSession.Id);
            }

            if (_chefSession.TradeOffer.IsActive) {
                _analytics.SendTradeOfferIndicationClicked(_chefSession.Id);
            }
        }

        private Task RemoveTutorialAsync(ControllerBase tutorialController, Unit a)
        {
            _parentController.RemoveController(tutorialController);
            return Task.CompletedTask;
        }

        private Task HandleStartupErrorsAsync(ChefStartupContext context,
                                              IViewContext viewContext,
                                              CancellationToken token)
        {
            // Missing data with ready resources returns without reporting. Ready data with missing
            // resources shows an error popup, and every other combination, such as both missing,
            // is only reported.
            if (!context.IsDataReady && context.AreResourcesReady) {
                return TaskUtils.CompletedTask;
            }

            var reportableError = _chefStartupReportableErrorFactory.Create(context, token.IsCancellationRequested);

            if (context is { IsDataReady: true, AreResourcesReady: false }) {
                return _errorHandler.HandleWithErrorPopupAsync(reportableError, viewContext, token);
            }

            _errorHandler.Handle(reportableError);
            return TaskUtils.CompletedTask;
        }

        private Task TriggerFeaturedSystemAsync(ControllerBase controller, ChefPage previousPage)
        {
            // Triggers are chosen by the page being left, not the page entered.
            return previousPage switch
            {
                ChefPage.Leaderboard =>
                    _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.ChefLeaderBoardIsClosed, controller),
                ChefPage.Garden =>
                    _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.ChefGardenPageIsClosed, controller),
                _ => TaskUtils.CompletedTask
            };
        }

        private void EnsureGameThread()
        {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Game);
        }

        private void ReportNavigationError(int errorCode, string errorMessage, ChefPage targetPage)
        {
            // The error context records the session id, current page, target page and service
            // state as strings, so a rejected navigation shows which state blocked it.
            var reportableError = new ReportableError(errorCode, errorMessage)
                .WithErrorContext(new ChefNavigationErrorContext(
                    _chefSession.Id,
                    _navigationHolder.CurrentPage.ToString(),
                    targetPage.ToString(),
                    _navigationServiceState.ToString()
                ));
            _errorHandler.Handle(reportableError);
        }
    }
}
