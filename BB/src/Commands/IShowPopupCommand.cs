/*
 * Declares popup calls for views implementing IContentViewWithResult<TResult>, each returning a
 * task tied to a CancellationToken. The overloads create a popup, show an existing one, or do both
 * in one call. Creation picks the view by its type, by a string path or through a
 * ViewFactoryFlow<TView>. Showing takes an optional IShowingBehavior, and creation takes an
 * optional OverlaySettings.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;

namespace BB.Commands
{
    /// <summary>
    /// Creates popups under an overlay and shows them modally in a view context.
    /// </summary>
    public interface IShowPopupCommand
    {
        Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(IViewContext viewContext,
            CancellationToken cancellationToken, Action<TView> afterPopupCreated = null,
            IShowingBehavior showingBehavior = null, OverlaySettings overlaySettings = null)
            where TView : IContentViewWithResult<TResult>;

        Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(string path, IViewContext viewContext,
            CancellationToken cancellationToken, Action<TView> afterPopupCreated = null,
            IShowingBehavior showingBehavior = null, OverlaySettings overlaySettings = null)
            where TView : IContentViewWithResult<TResult>;

        /// <summary>
        /// Only this overload returns the IOperationResult interface rather than OperationResult,
        /// and its token is optional.
        /// </summary>
        Task<IOperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(ViewFactoryFlow<TView> viewFactory,
            IViewContext viewContext, CancellationToken cancellationToken = default,
            IShowingBehavior showingBehavior = null, OverlaySettings overlaySettings = null)
            where TView : IContentViewWithResult<TResult>;

        /// <summary>
        /// Takes a popup that already exists, so it has no OverlaySettings parameter, and T comes
        /// from the popup.
        /// </summary>
        Task<OperationResult<T>> ShowPopupAsync<T>(IContentViewWithResult<T> popup, IViewContext viewContext,
            CancellationToken cancellationToken, IShowingBehavior showingBehavior = null);

        /// <summary>
        /// Returns the created view without showing it; TResult is needed only for the view's
        /// constraint.
        /// </summary>
        Task<OperationResult<TView>> CreatePopupAsync<TView, TResult>(IViewContext viewContext,
            CancellationToken cancellationToken, OverlaySettings overlaySettings = null)
            where TView : IContentViewWithResult<TResult>;

        Task<OperationResult<TView>> CreatePopupAsync<TView, TResult>(string path, IViewContext viewContext,
            CancellationToken cancellationToken, OverlaySettings overlaySettings = null)
            where TView : IContentViewWithResult<TResult>;
    }
}
