/*
 * Creates popup views and shows them modally in a view context, handing back an OperationResult
 * with the popup's result or the created view. Views are made by calling the UI factory, with or
 * without a path, inside a Func. The private CreatePopupAsync runs that Func through
 * AsyncOps.TryOnBackgroundThread while an overlay from the overlay factory is up. Showing locks
 * the view context and calls ShowModalAsync on the locked context. A view created here and shown
 * here is disposed when the modal call ends, and one finished after cancellation is disposed at
 * once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Commands
{
    public class ShowPopupCommand : IShowPopupCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly IUiFactory _uiFactory;

        public ShowPopupCommand(IOverlayFactory overlayFactory, IUiFactory uiFactory)
        {
            this._overlayFactory = overlayFactory;
            this._uiFactory = uiFactory;
        }

        /// <summary>
        /// Uses the UI factory's parameterless Create and forwards to the private overload below,
        /// which does the locking, creation and showing.
        /// </summary>
        public Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(
          IViewContext viewContext,
          CancellationToken cancellationToken,
          Action<TView> afterPopupCreated = null,
          IShowingBehavior showingBehavior = null,
          OverlaySettings overlaySettings = null)
          where TView : IContentViewWithResult<TResult>
        {
            return this.CreateAndShowPopupAsync<TView, TResult>(() => this._uiFactory.Create<TView>(), viewContext, cancellationToken, afterPopupCreated, showingBehavior, overlaySettings);
        }

        /// <summary>
        /// Same as the overload above, but the view is created from the given path.
        /// </summary>
        public Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(
          string path,
          IViewContext viewContext,
          CancellationToken cancellationToken,
          Action<TView> afterPopupCreated = null,
          IShowingBehavior showingBehavior = null,
          OverlaySettings overlaySettings = null)
          where TView : IContentViewWithResult<TResult>
        {
            return this.CreateAndShowPopupAsync<TView, TResult>(() => this._uiFactory.Create<TView>(path), viewContext, cancellationToken, afterPopupCreated, showingBehavior, overlaySettings);
        }

        /// <summary>
        /// Unlike the Func overloads, this one does not check the token on entry and holds no view
        /// context lock while creating. The lock is taken only later, inside ShowPopupAsync.
        /// </summary>
        public async Task<IOperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(
          ViewFactoryFlow<TView> viewFactory,
          IViewContext viewContext,
          CancellationToken cancellationToken = default,
          IShowingBehavior showingBehavior = null,
          OverlaySettings overlaySettings = null)
          where TView : IContentViewWithResult<TResult>
        {
            // The overlay stays up only while the view is being created, not while it is shown.
            overlaySettings = overlaySettings ?? OverlaySettings.SpinnerWithFadeOverlay;
            IOperationResult<TView> creatingResult;
            using (this._overlayFactory.Show(viewContext, overlaySettings))
            {
                // RunAsync gets no token, so only a flow that reports IsCancelled stops the popup
                // from being shown.
                creatingResult = await viewFactory.RunAsync();
                // Returning inside the using still removes the overlay.
                if (creatingResult.IsCancelled)
                    return new OperationResult<TResult>();
            }
            // The created view is disposed after the popup closes, whatever the outcome.
            using (TView result = creatingResult.Result)
                return await this.ShowPopupAsync<TResult>(result, viewContext, cancellationToken, showingBehavior);
        }

        /// <summary>
        /// The popup is not disposed here, so the caller keeps ownership of the view it passes in.
        /// </summary>
        public async Task<OperationResult<T>> ShowPopupAsync<T>(
          IContentViewWithResult<T> popup,
          IViewContext viewContext,
          CancellationToken cancellationToken,
          IShowingBehavior showingBehavior = null)
        {
            if (cancellationToken.IsCancellationRequested)
                return new OperationResult<T>();
            // This lock takes no token, so cancellation during the wait is only seen by the modal
            // call itself.
            using (IViewContext lockedContext = await viewContext.LockAsync().ConfigureAwait(true))
                return await lockedContext.ShowModalAsync<T>(popup, cancellationToken, showingBehavior).ConfigureAwait(true);
        }

        /// <summary>
        /// Creates the view without showing it. Nothing here disposes a view that is handed back,
        /// so disposing it falls to the caller.
        /// </summary>
        public Task<OperationResult<TView>> CreatePopupAsync<TView, TResult>(
          IViewContext viewContext,
          CancellationToken cancellationToken,
          OverlaySettings overlaySettings = null)
          where TView : IContentViewWithResult<TResult>
        {
            Func<TView> func = () => this._uiFactory.Create<TView>();
            // The private helper takes overlay settings before the token, so the arguments are
            // passed in that order.
            return this.CreatePopupAsync<TView, TResult>(func, viewContext, overlaySettings, cancellationToken);
        }

        public Task<OperationResult<TView>> CreatePopupAsync<TView, TResult>(
          string path,
          IViewContext viewContext,
          CancellationToken cancellationToken,
          OverlaySettings overlaySettings = null)
          where TView : IContentViewWithResult<TResult>
        {
            Func<TView> func = () => this._uiFactory.Create<TView>(path);
            return this.CreatePopupAsync<TView, TResult>(func, viewContext, overlaySettings, cancellationToken);
        }

        private async Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(
          Func<TView> viewFactory,
          IViewContext viewContext,
          CancellationToken cancellationToken,
          Action<TView> afterPopupCreated = null,
          IShowingBehavior showingBehavior = null,
          OverlaySettings overlaySettings = null)
          where TView : IContentViewWithResult<TResult>
        {
            // An already cancelled token returns an empty result before any lock is taken or any
            // view is created.
            if (cancellationToken.IsCancellationRequested)
                return new OperationResult<TResult>();
            // The created callback is folded into the factory so it runs on the same thread as
            // creation.
            Func<TView> func = () =>
            {
                TView tview = viewFactory();
                if (afterPopupCreated != null)
                    afterPopupCreated(tview);
                return tview;
            };
            OperationResult<TView> creatingResult;
            // The lock is held through both creation and showing, so the overlay and the modal
            // both go to the same locked context.
            using (IViewContext lockedContext = await viewContext.LockAsync().ConfigureAwait(true))
            {
                creatingResult = await this.CreatePopupAsync<TView, TResult>(func, lockedContext, overlaySettings, cancellationToken).ConfigureAwait(true);
                // Only a completed creation is shown; a cancelled or failed one yields an empty
                // result while the lock is still held.
                if (creatingResult.IsCompleted)
                {
                    // `result` and `creatingResult.Result` are the same view, and the using
                    // disposes it once ShowModalAsync finishes or throws.
                    using (TView result = creatingResult.Result)
                        return await lockedContext.ShowModalAsync<TResult>(creatingResult.Result, cancellationToken, showingBehavior).ConfigureAwait(true);
                }
                else
                    return new OperationResult<TResult>();
            }
        }

        /// <summary>
        /// Shared by both create-only overloads and by the create-and-show path. The Func runs on a
        /// background thread under the overlay.
        /// </summary>
        private async Task<OperationResult<TView>> CreatePopupAsync<TView, TResult>(
          Func<TView> func,
          IViewContext viewContext,
          OverlaySettings overlaySettings = null,
          CancellationToken cancellationToken = default)
          where TView : IContentViewWithResult<TResult>
        {
            overlaySettings = overlaySettings ?? OverlaySettings.SpinnerWithFadeOverlay;
            OperationResult<TView> operationResult;
            // The overlay is removed as soon as background creation ends, before the cancellation
            // check below.
            using (this._overlayFactory.Show(viewContext, overlaySettings))
                operationResult = await AsyncOps.TryOnBackgroundThread<TView>(func, cancellationToken);
            // The result is handed back unless cancellation arrived after a view was created; in
            // that case the view is disposed and an empty result returned.
            if (!cancellationToken.IsCancellationRequested || !operationResult.IsCompleted)
                return operationResult;
            using (operationResult.Result)
                return new OperationResult<TView>();
        }
    }
}
