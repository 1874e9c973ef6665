/*
 * Applies a showing behavior to a child in a view. Showing returns an IDisposable from its task,
 * hiding returns a plain task, and both take a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public interface IShowingBehaviorManager
    {
        Task<IDisposable> ShowAsync(IShowingBehavior showingBehavior, ContainerNode view, IContentView child, CancellationToken cancellationToken);

        Task HideAsync(IShowingBehavior showingBehavior, ContainerNode view, IContentView child, CancellationToken cancellationToken);
    }
}
