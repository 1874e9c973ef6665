/*
 * Tracks whether a video ad is showing through a task completion source. An incomplete task means
 * a video is showing and WaitTillVideoAdIsShownAsync waits for it; a completed task lets waiters
 * pass at once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using Monosyne;
using Monosyne.Utils;

namespace BB.Features.VideoAds
{
    internal class VideoAdsStateHolder : IVideoAdsStateHolder
    {
        private TaskCompletionSource<Unit> _showVideoTaskCompletionSource;

        /// <summary>
        /// Starts completed, so waiting returns immediately before any video has been shown.
        /// </summary>
        public VideoAdsStateHolder()
        {
            _showVideoTaskCompletionSource = new TaskCompletionSource<Unit>();
            _showVideoTaskCompletionSource.SetResult(Unit.Nothing);
        }

        public async Task WaitTillVideoAdIsShownAsync(CancellationToken token)
        {
            await _showVideoTaskCompletionSource.Task.WithFastCancellationSafe(token);
        }

        public IDisposable SetStateVideoAdIsShowing()
        {
            // A nested call while a video is already showing gets a no-op disposable, so only the
            // outer scope ends the showing state.
            if (!_showVideoTaskCompletionSource.Task.IsCompleted)
            {
                return Disposable.NullDisposable;
            }

            _showVideoTaskCompletionSource = new TaskCompletionSource<Unit>();
            // TrySetResult lets the scope be disposed more than once without throwing.
            return new DisposableSource(() => _showVideoTaskCompletionSource.TrySetResult(Unit.Nothing));
        }
    }
}
