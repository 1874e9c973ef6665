using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Commands
{
    public static class ShowPopupCommandExtensions
    {
        public static Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(
        this IShowPopupCommand showPopupCommand,
        ControllerBase controller,
        Action<TView> afterPopupCreated = null,
        IShowingBehavior showingBehavior = null,
        OverlaySettings overlaySettings = null,
        CancellationToken cancellationToken = default)
        where TView : IContentViewWithResult<TResult>
        {
            // The controller's stop token is linked in, so stopping the controller also closes the
            // popup.
            return showPopupCommand.CreateAndShowPopupAsync<TView, TResult>(controller.ViewContext, CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, controller.StopToken).Token, afterPopupCreated, showingBehavior, overlaySettings);
        }

        /// <summary>
        /// Shows the popup in the controller's view context under the given token alone, so a popup
        /// shown with CancellationToken.None outlives the controller's stop.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(
        this IShowPopupCommand showPopupCommand,
        ControllerBase controller,
        CancellationToken token,
        Action<TView> afterPopupCreated = null,
        IShowingBehavior showingBehavior = null,
        OverlaySettings overlaySettings = null)
        where TView : IContentViewWithResult<TResult>
        {
            return showPopupCommand.CreateAndShowPopupAsync<TView, TResult>(controller.ViewContext, token, afterPopupCreated, showingBehavior, overlaySettings);
        }

        /// <summary>
        /// The form BB.Bingo's announcer command calls with a view it has already loaded: the view is
        /// shown modally after the created callback. The overlay covers only the making of a view
        /// (as in the flow form), so with the view made none is shown.
        /// </summary>
        public static Task<OperationResult<Unit>> CreateAndShowPopupAsync<TView>(
        this IShowPopupCommand showPopupCommand,
        IViewContext viewContext,
        CancellationToken cancellationToken,
        TView view,
        Action<TView> afterPopupCreated,
        IShowingBehavior showingBehavior,
        OverlaySettings overlaySettings)
        where TView : IContentViewWithResult<Unit>
        {
            afterPopupCreated?.Invoke(view);
            return showPopupCommand.ShowPopupAsync<Unit>(view, viewContext, cancellationToken, showingBehavior);
        }

        public static Task<OperationResult<T>> ShowPopupAsync<T>(
          this IShowPopupCommand showPopupCommand,
          ControllerBase controller,
          IContentViewWithResult<T> popup,
          IShowingBehavior showingBehavior = null)
        {
            return showPopupCommand.ShowPopupAsync<T>(popup, controller.ViewContext, controller.StopToken, showingBehavior);
        }

        public static async Task<OperationResult<T>> ShowPopupWithAutoCloseAsync<T>(
          this IShowPopupCommand showPopupCommand,
          IContentViewWithResult<T> popup,
          int autoCloseTimeoutMs,
          IViewContext viewContext,
          CancellationToken cancellationToken,
          IFramePulse framePulse = null,
          IShowingBehavior showingBehavior = null)
        {
            Task<OperationResult<T>> showPopupTask = showPopupCommand.ShowPopupAsync<T>(popup, viewContext, cancellationToken, showingBehavior);
            // Whichever finishes first wins: the popup closing or the timeout, counted on the
            // frame pulse of the popup content when none is given.
            await Task.WhenAny(showPopupTask, MonosyneTimer.WaitSafeAsync(autoCloseTimeoutMs, framePulse ?? ((NodeUtils.GetFramePulse(popup.Content))), cancellationToken));
            // On timeout the popup is cancelled, then its task is still awaited so the caller gets
            // its final result.
            if (!showPopupTask.IsCompleted)
                popup.Cancel();
            return await showPopupTask;
        }

        /// <summary>
        /// Shows a controller's view modally in the controller's view context, through ShowPopupAsync.
        /// </summary>
        public static async Task<ShowResult<T>> ShowAsync<T>(this IShowPopupCommand showPopupCommand,
            ControllerBase controller, IContentViewWithResult<T> view, ShowOperation operation)
        {
            var result = await showPopupCommand.ShowPopupAsync<T>(view, controller.ViewContext, operation.CancellationToken);
            return new ShowResult<T>(result, view.GetType().Name);
        }
    }
}
