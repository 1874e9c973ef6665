/*
 * Provides the shared lifecycle for blast win screens that finish with a BlastWinAction. On start
 * it shows an invisible overlay and runs the subclass's prepare step, then its process step. The
 * action returned by the process step becomes the controller's result, or the controller is
 * cancelled if it died along the way. Helpers load views and show popups, turning a cancelled load
 * or show into FlowCanceledException, and a failed load also shows an error popup.
 * RefreshDataAsync and OpenMapAsync send bubbling events and wait for their results, and stopping
 * disposes the subclass views and removes the overlay.
 */
using Core;
using Core.Utils;
using BB.Assets;
using BB.Features.Blast.Common.Events;
using BB.Features.Blast.Common.Minigame.Popups;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using System;
using System.Threading.Tasks;

namespace BB.Features.Blast.Common.Minigame.Win
{
    internal abstract class BlastMinigameWinControllerBase : ControllerWithResultBase<BlastWinAction>
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Runtime type name, for example BlastMinigameBlastRoundWinController. It is used to name
        /// the start flow.
        /// </summary>
        private readonly string _controllerName;

        /// <summary>
        /// Filled by ProcessPopupsAsync and passed to Complete. It is separate from any private
        /// field of the same name in a subclass.
        /// </summary>
        private BlastWinAction _winAction;
        /// <summary>
        /// Handle of the invisible overlay, or null when none is shown.
        /// </summary>
        private IDisposable _overlay;

        protected BlastMinigameWinControllerBase(
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory)
        {
            _createResourceCommand = createResourceCommand;
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _controllerName = GetType().Name;
        }

        public sealed override bool HasFastInitialization => true;

        protected sealed override void OnInitialize() {}
        /// <summary>
        /// Declared async void, so nothing awaits it. The outcome is reported only through Complete
        /// or Cancel below.
        /// </summary>
        protected sealed override async void OnStart()
        {
            // The overlay is shown before any view loads and is removed only in OnStop.
            ShowOverlay();
            await new Flow(StopToken, _controllerName)
                .WithTask(PreparePopupsAsync, nameof(PreparePopupsAsync))
                .WithTask(ProcessPopupsAsync, nameof(ProcessPopupsAsync))
                .Run();

            // Completes with the action from the process step only if the controller is still
            // alive after both steps. Otherwise it cancels.
            if (IsControllerAlive)
            {
                Complete(_winAction);
            }
            else
            {
                Cancel();
            }
        }

        protected sealed override void OnStop()
        {
            // Runs on every stop, including one in the middle of the flow, so DisposeViews must
            // cope with views that were never created.
            DisposeViews();
            HideOverlay();
        }

        protected Task<TView> CreateViewInFlowAsync<TView>(string path)
            where TView : IContentView
        {
            // Loads the view resource with default download settings, tied to StopToken.
            return CreateViewInFlowAsync<TView>(async () => await _createResourceCommand.ExecuteAsync<TView>(
                path, DownloadSettings.Default, StopToken));
        }
        protected async Task<TView> CreateViewInFlowAsync<TView>(Func<Task<IOperationResult<TView>>> viewFactory)
            where TView : IContentView
        {
            var result = await viewFactory();
            // If the controller died during the load, this returns default instead of raising an
            // error, so no error popup appears for a stopped controller.
            if (IsControllerDead)
            {
                return default;
            }

            if (result.IsCancelled)
            {
                // For example: Win popup was not created. (Type = IBlastRoundBlastWinPopupView)
                var errorMessage = "Win popup was not created. (Type = " + typeof(TView).Name + ")";
                await LogAndShowResourcesLoadErrorPopupAsync(errorMessage);
                // The error popup is awaited first, so the player sees it before the flow is
                // cancelled.
                throw new FlowCanceledException(errorMessage);
            }

            return result.Result;
        }

        protected sealed override void OnDispose()
        {
        }

        protected abstract Task PreparePopupsInFlowAsync();
        protected abstract Task<BlastWinAction> ProcessPopupsInFlowAsync(IViewContext viewContext);
        protected abstract void DisposeViews();

        protected void ShowOverlay()
        {
            // The null check keeps repeated calls from stacking overlays.
            if (_overlay == null)
            {
                _overlay = _overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay);
            }
        }

        protected void HideOverlay()
        {
            _overlay.DisposeIfNotNull();
            // Cleared so that a repeated HideOverlay does nothing and ShowOverlay can create a new
            // overlay later.
            _overlay = null;
        }

        protected async Task<TResult> ShowPopupInFlowAsync<TResult>(IContentViewWithResult<TResult> view, 
            IViewContext viewContext, IShowingBehavior showingBehavior = null)
        {
            // Falls back to BlastPopupShowingBehavior.Default when no behavior is given.
            var result = await _showPopupCommand.ShowPopupAsync(view, viewContext, StopToken, showingBehavior ?? BlastPopupShowingBehavior.Default);
            // A dead controller yields default quietly. Only a cancelled show on a live controller
            // throws.
            if (IsControllerDead)
            {
                return default;
            }

            if (result.IsCancelled)
            {
                throw new FlowCanceledException("Win popup showing cancelled. (Type = " + view.GetType().Name + ")");
            }

            return result.Result;
        }

        protected void ThrowIfControllerStoppedInFlow()
        {
            // Checks the stop token directly and throws, unlike the IsControllerDead checks that
            // return default.
            if (StopToken.IsCancellationRequested)
            {
                throw new FlowCanceledException("Controller stopped");
            }
        }

        protected Task OpenMapAsync()
        {
            var @event = new OpenMapRequestedAsyncEvent();
            // Bubbles the request up and completes when whoever handles it sets a result.
            DispatchBubblingEvent(@event);
            return @event.WaitForResultAsync();
        }

        protected async Task RefreshDataAsync()
        {
            var refreshDataAsyncEvent = new RefreshDataAsyncEvent();
            DispatchBubblingEvent(refreshDataAsyncEvent);
            RefreshDataAsyncEvent.RefreshDataResult result = await refreshDataAsyncEvent.WaitForResultAndReturnAsync();
            // If the controller is gone, it returns quietly without running the failure hook.
            if (!IsControllerAlive)
            {
                return;
            }

            // A null result counts as failure, the same as Success being false. The hook runs
            // first, then the throw stops every step after the refresh.
            if (result == null || !result.Success)
            {
                await OnRefreshDataFailedAsync(refreshDataAsyncEvent);
                throw new FlowCanceledException("Refresh data failed");
            }
        }

        /// <summary>
        /// A no-op by default. Subclasses override it to adjust their outcome before the throw.
        /// </summary>
        protected virtual Task OnRefreshDataFailedAsync(RefreshDataAsyncEvent e)
        {
            return Task.CompletedTask;
        }

        private Task PreparePopupsAsync()
        {
            return PreparePopupsInFlowAsync();
        }

        private async Task ProcessPopupsAsync()
        {
            // Stores the subclass's action for OnStart to pass to Complete.
            _winAction = await ProcessPopupsInFlowAsync(ViewContext);
        }

        private async Task LogAndShowResourcesLoadErrorPopupAsync(string message)
        {
            // The error popup uses a child context that is disposed once the popup handling
            // finishes.
            using (var childViewContext = ViewContext.CreateChild())
            {
                await _errorHandler.HandleWithErrorPopupAsync(
                    new ReportableError(Errors.BlastLoadResourcesError, message),
                    childViewContext, StopToken);
            }
        }
    }
}
