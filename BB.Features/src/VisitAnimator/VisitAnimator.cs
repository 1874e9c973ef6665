using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.TopPanel.Widgets.Common.Views;
using Monosyne.Utils;

namespace BB.Features.VisitAnimator
{
    /// <summary>
    /// The visit of a top panel widget: a feature registers the animation that brings its collected
    /// items to the widget, and the widget plays it when its balance changes. One registration at a
    /// time; a second caller waits until the first one is disposed. Result completes once the
    /// registered animation has been played, cancelled or unregistered.
    /// </summary>
    public class VisitAnimator<TView> : IVisitAnimator<TView> where TView : ICollectibleView
    {
        private readonly SemaphoreSlim _registration = new SemaphoreSlim(1);
        private Func<TView, Task> _playAnimation;
        private TaskCompletionSource<bool> _result = Completed();

        public bool HasAnimation => _playAnimation != null;

        public Task Result => _result.Task;

        public async Task PlayAsync(TView view)
        {
            var playAnimation = _playAnimation;
            var result = _result;
            if (playAnimation == null)
            {
                return;
            }

            // Played once per registration.
            _playAnimation = null;
            try
            {
                await playAnimation(view);
            }
            finally
            {
                result.TrySetResult(true);
            }
        }

        public async Task<IDisposable> RegisterAnimationAsync(Func<TView, Task> playAnimation)
        {
            await _registration.WaitAsync();
            var result = new TaskCompletionSource<bool>();
            _result = result;
            _playAnimation = playAnimation;
            return new DisposableSource(() =>
            {
                if (_result == result)
                {
                    _playAnimation = null;
                }

                result.TrySetResult(true);
                _registration.Release();
            });
        }

        public void Cancel()
        {
            _playAnimation = null;
            _result.TrySetResult(true);
        }

        private static TaskCompletionSource<bool> Completed()
        {
            var source = new TaskCompletionSource<bool>();
            source.SetResult(true);
            return source;
        }
    }
}
