/*
 * Declares a view context that shows content views, either alone or modally, and returns their
 * results as OperationResult. It also declares the overlay mode flags and a factory delegate for
 * contexts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.UI.ShowingBehavior;
using Core;
using Core.UI;
using Monosyne.Scene.V3;

namespace BB.Controllers
{
    /// <summary>
    /// Flags enum, so modes combine bitwise: SpinnerWithText is 2 | 4 = 6.
    /// </summary>
    [Flags]
    public enum OverlayModes
    {
        None = 1,
        Spinner = 2,
        Text = 4,
        Loading = 8,
        SpinnerWithText = Spinner | Text,
        /// <summary>The overlay that draws attention: it shows the loading view.</summary>
        Noticeable = 16
    }

    public interface IViewContext : IViewContext<ContainerNode>, IDisposable
    {
        Task<OperationResult<T>> ShowModalAsync<T>(IContentViewWithResult<T> contentViewWithResult, CancellationToken cancellationToken, IShowingBehavior showingBehavior = null);
        Task<OperationResult<T>> ShowAsync<T>(IContentViewWithResult<T> contentViewWithResult, CancellationToken cancellationToken, IShowingBehavior showingBehavior = null);
        
        Task<IViewContext> LockAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// CreateChild returns another IViewContext, and that context is itself IDisposable.
        /// </summary>
        IViewContext CreateChild();
    }

    /// <summary>
    /// Builds a view context for a container node and a string tag.
    /// </summary>
    public delegate IViewContext ViewContextFactory(ContainerNode view, string tag);
}
