/*
 * Contract for a per-view animation: callers register an animation delegate, play it on a view,
 * await the result or cancel.
 */
using System;
using System.Threading.Tasks;
using BB.Features.TopPanel.Widgets.Common.Views;

#nullable enable

namespace BB.Features.VisitAnimator
{
    public interface IVisitAnimator<TView> where TView : ICollectibleView
    {
        bool HasAnimation { get; }
        Task PlayAsync(TView view);
        Task Result { get; }
        Task<IDisposable> RegisterAnimationAsync(Func<TView, Task> playAnimation);

        void Cancel();
    }
}
