/*
 * Turns one rewarded video show into a task and, when the video ads server API is set, reports the
 * view to it. RunAsync first asks the server to start a view and keeps the returned token, then
 * calls the SDK to show the video; listener callbacks drive the rest. A reward callback sends
 * complete for that token, a close without it sends cancel, and a show failure sends fail, after
 * which Completion gets a ShowVideoResult or an exception. Callers must dispose the routine to
 * detach its four handlers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Telrania.AdManagement.VideoAdsService;
using XLog;

namespace Telrania.AdManagement
{
    internal class ShowRewardedVideoRoutine : IDisposable
    {
        private readonly string _placementName;
        private readonly CancellationToken _cancellationToken;
        private readonly IPamSdk _pamSdk;
        private readonly EventfulAdsListener _adsListener;
        private readonly TaskCompletionSource<ShowVideoResult> _tcs = 
            new TaskCompletionSource<ShowVideoResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly Logger _log = PamLogFactory.GetLogger("ShowRewardedVideoRoutine");
        private readonly IVideoAdsServiceApi _videoAdsServiceApi;

        /// <summary>
        /// Null until StartViewAsync returns. It stays null when the server API is absent, and in
        /// that case no helper reads it.
        /// </summary>
        private string _viewToken;
        /// <summary>
        /// Set only by the reward callback, after _completeViewTask is assigned, so OnClosed seeing
        /// true also finds the task.
        /// </summary>
        private bool _completed;
        private bool _clicked;
        private Task _completeViewTask;


        internal ShowRewardedVideoRoutine(
            string placementName,
            CancellationToken cancellationToken,
            IPamSdk pamSdk,
            EventfulAdsListener adsListener,
            IVideoAdsServiceApi videoAdsServiceApi)
        {
            _placementName = placementName;
            _cancellationToken = cancellationToken;
            _pamSdk = pamSdk;
            _videoAdsServiceApi = videoAdsServiceApi;
            _adsListener = adsListener;
            _adsListener.Closed += OnClosed;
            _adsListener.Clicked += OnClicked;
            _adsListener.RewardedVideoCompleted += OnRewardedVideoCompleted;
            _adsListener.FailedToShow += OnFailedToShow;

            // An already cancelled token ends the task as cancelled, with no server request and no
            // show. There is no token registration here, so a later cancellation reaches the
            // routine only through the server calls that take the token.
            if (_cancellationToken.IsCancellationRequested)
            {
                _tcs.TrySetCanceled(_cancellationToken);
            }
            else
            {
                // The task is not awaited; RunAsync records its own outcomes in the completion
                // source.
                RunAsync();
            }
        }

        public void Dispose()
        {
            _adsListener.Closed -= OnClosed;
            _adsListener.Clicked -= OnClicked;
            _adsListener.RewardedVideoCompleted -= OnRewardedVideoCompleted;
            _adsListener.FailedToShow -= OnFailedToShow;
        }

        public Task<ShowVideoResult> Completion => _tcs.Task;

        private async Task RunAsync()
        {
            try
            {
                await StartViewAsync().ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation of the start request cancels the task, and any other failure faults
                // it with VideoAdsServiceApiException. Either way the SDK show is never called.
                _tcs.TrySetCanceled(ex.CancellationToken);
                return;
            }
            catch (Exception ex)
            {
                _tcs.TrySetException(new VideoAdsServiceApiException("Failed to send start view request", ex));
                return;
            }

            // Checked again so that a cancellation arriving after the start request, or arriving
            // with no server API set, stops the routine before the video is shown.
            if (_cancellationToken.IsCancellationRequested)
            {
                _tcs.TrySetCanceled(_cancellationToken);
                return;
            }

            _log.Info($"Calling ShowRewardedVideo(placementName = {_placementName})");
            _pamSdk.ShowRewardedVideo(_placementName);

            try
            {
                await _tcs.Task.ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Handled;
            }
        }

        private void OnClicked(string placementName, AdType adType)
        {
            _log.Info($"OnClicked(placementName = {placementName}, adType = {adType})");

            if (adType != AdType.RewardedVideo || placementName != _placementName)
                return;

            _clicked = true;
        }

        private async void OnClosed(string placementName, AdType adType)
        {
            _log.Info($"OnClosed(placementName = {placementName}, adType = {adType})");

            if (adType != AdType.RewardedVideo || placementName != _placementName)
                return;

            // When the reward came first, the complete request already in flight is awaited, so
            // its failure can claim the task before the result. Otherwise the view is cancelled on
            // the server.
            if (_completed)
            {
                await _completeViewTask.ConfigureAwait(false);
            }
            else
            {
                await CancelViewAsync().ConfigureAwait(false);
            }

            // Completed is true only if the reward callback came before this close: reward then
            // close gives (true, clicked), and close alone gives (false, clicked). If a server
            // request already failed or was cancelled, this result is ignored.
            _tcs.TrySetResult(new ShowVideoResult(_completed, _clicked));
        }

        private async void OnFailedToShow(string placementName, AdType adType, AdError error)
        {
            _log.Info($"OnFailedToShow(placementName = {placementName}, adType = {adType}, error = {error})");

            if (adType != AdType.RewardedVideo || placementName != _placementName)
                return;

            // The fail request goes first, so its own failure or cancellation claims the task and
            // the AdException is then ignored.
            await FailViewAsync().ConfigureAwait(false);
            _tcs.TrySetException(new AdException("Failed to load rewarded video", error));
        }

        private void OnRewardedVideoCompleted(string placementName, Reward reward)
        {
            _log.Info($"OnRewardedVideoCompleted(placementName = {placementName})");

            if (placementName != _placementName)
                return;

            // The complete request starts here, not at close, and OnClosed later awaits the same
            // task.
            _completeViewTask = CompleteViewAsync();
            _completeViewTask.ContinueWith(p =>
                {
                    _log.Warn("CompleteView call failed", p.Exception);
                },
                TaskContinuationOptions.OnlyOnFaulted);
            _completed = true;
        }

        private async Task StartViewAsync()
        {
            // With no server API, every helper returns at once and the routine only drives the
            // SDK.
            if (_videoAdsServiceApi == null)
            {
                return;
            }

            // A failure here propagates to RunAsync, which turns it into the task's outcome; the
            // later helpers instead set the outcome themselves.
            var result = await _videoAdsServiceApi.StartViewAsync(_placementName, _cancellationToken).ConfigureAwait(false);
            _viewToken = result.viewToken;
        }

        private async Task CompleteViewAsync()
        {
            if (_videoAdsServiceApi == null)
            {
                return;
            }

            try
            {
                await _videoAdsServiceApi.CompleteViewAsync(_viewToken, _cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                _tcs.TrySetCanceled(ex.CancellationToken);
            }
            catch (Exception ex)
            {
                _tcs.TrySetException(new VideoAdsServiceApiException("Failed to send complete view request", ex));
            }
        }

        private async Task CancelViewAsync()
        {
            if (_videoAdsServiceApi == null)
            {
                return;
            }

            try
            {
                await _videoAdsServiceApi.CancelViewAsync(_viewToken, _cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                _tcs.TrySetCanceled(ex.CancellationToken);
            }
            catch (Exception ex)
            {
                _tcs.TrySetException(new VideoAdsServiceApiException("Failed to send cancel view request", ex));
            }
        }

        private async Task FailViewAsync()
        {
            if (_videoAdsServiceApi == null)
            {
                return;
            }

            try
            {
                await _videoAdsServiceApi.FailViewAsync(_viewToken, _cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                _tcs.TrySetCanceled(ex.CancellationToken);
            }
            catch (Exception ex)
            {
                _tcs.TrySetException(new VideoAdsServiceApiException("Failed to send fail view request", ex));
            }
        }
    }
}
