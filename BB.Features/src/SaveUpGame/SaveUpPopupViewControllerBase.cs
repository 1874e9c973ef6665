/*
 * Runs a popup as a fixed chain of async steps and turns the outcome into the controller's result.
 * OnStart runs a Flow on a token linked to StopToken. The steps run in order: load data, create
 * view, after-create hook, show, and after-close hook. Subclasses supply these steps and set
 * ResultData. A thrown exception fails the controller. Otherwise, a ResultData different from
 * default completes it, and a default ResultData cancels it. OnStop runs the disposing hook,
 * disposes the view and the token source, and then calls OnStopped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using Core;
using Core.Utils;
using Monosyne;

namespace BB.Features.SaveUpGame
{
    public abstract class SaveUpPopupViewControllerBase<TData, TView, TResult> : ControllerWithResultBase<TResult>
        where TView : class, IContentViewWithResult<Unit>
    {
        protected TData Data { get; set; }
        
        protected TView PopupView { get; private set; }

        protected TResult ResultData { get; set; }

        /// <summary>
        /// Linked to StopToken, so the flow's token is cancelled either by the controller stopping
        /// or by CancelFlow when a load or create step reports cancellation.
        /// </summary>
        private CancellationTokenSource _flowTokenSource;

        protected abstract Task<IOperationResult<TData>> LoadDataAsync();

        protected abstract Task<IOperationResult<TView>> CreateViewAsync();

        protected abstract Task OnViewCreatedAsync();

        protected abstract Task ShowViewAsync();

        protected abstract Task OnViewClosedAsync();

        protected abstract void OnViewDisposing();

        protected virtual void OnStopped()
        {
        }

        public sealed override bool HasFastInitialization => true;

        protected sealed override void OnInitialize()
        {
        }

        /// <summary>
        /// This method is async void, so any exception from the flow has to be caught here. The
        /// catch turns it into Fail, and the return after Fail skips the Complete and Cancel
        /// branch.
        /// </summary>
        protected sealed override async void OnStart()
        {
            _flowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            try
            {
                await new Flow(_flowTokenSource.Token, nameof(SaveUpPopupViewControllerBase<TData, TView, TResult>))
                    .WithTask(LoadDataInternalAsync, nameof(LoadDataInternalAsync))
                    .WithTask(CreateViewInternalAsync, nameof(CreateViewInternalAsync))
                    .WithTask(OnViewCreatedAsync, nameof(OnViewCreatedAsync))
                    .WithTask(ShowViewAsync, nameof(ShowViewAsync))
                    .WithTask(OnViewClosedAsync, nameof(OnViewClosedAsync))
                    .Run();
            }
            catch (Exception exception)
            {
                Fail(exception);
                return;
            }
            
            // The comparison is against default, so a real result equal to default counts as no
            // result. For example, with TResult as int, a ResultData of 0 leads to Cancel, not
            // Complete.
            if (!Equals(ResultData, default(TResult)))
            {
                Complete(ResultData);
            }
            else
            {
                Cancel();
            }
        }

        protected sealed override void OnStop()
        {
            // The view is non-null only after CreateViewInternalAsync stored a result.
            // OnViewDisposing therefore runs only for a created view, and it runs while that view
            // is still undisposed.
            if (PopupView != null)
            {
                OnViewDisposing();
                PopupView.Dispose();
                PopupView = null;
            }

            // The source is cleared after disposal, so a second stop, or a late CancelFlow, finds
            // null and does nothing.
            if (_flowTokenSource != null)
            {
                _flowTokenSource.Dispose();
                _flowTokenSource = null;
            }

            OnStopped();
        }

        protected sealed override void OnDispose()
        {
        }

        private async Task LoadDataInternalAsync()
        {
            var loadDataResult = await LoadDataAsync();
            // A cancelled load cancels the flow token instead of storing a result, so Data keeps
            // its previous value.
            if (loadDataResult.IsCancelled)
            {
                CancelFlow();
                return;
            }
            
            Data = loadDataResult.Result;
        }
        
        private async Task CreateViewInternalAsync()
        {
            var createViewResult = await CreateViewAsync();
            // A cancelled creation cancels the flow token and leaves PopupView unset, so OnStop
            // then has no view to dispose.
            if (createViewResult.IsCancelled)
            {
                CancelFlow();
                return;
            }
            
            PopupView = createViewResult.Result;
        }

        private void CancelFlow()
        {
            // The null check covers calls made after OnStop has already released the source.
            _flowTokenSource?.Cancel();
        }
    }
}
