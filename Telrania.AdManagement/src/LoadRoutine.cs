/*
 * Turns one platform load call into a task. The constructor subscribes to the shared listener and
 * issues the load for one placement and ad type, and Completion finishes with the first matching
 * loaded, failed or cancelled outcome. The caller must dispose the routine to remove its handlers
 * and its cancellation registration.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using XLog;

namespace Telrania.AdManagement
{
    internal class LoadRoutine : IDisposable
    {
        private readonly string _placementName;
        private readonly AdType _adType;
        private readonly CancellationToken _cancellationToken;
        private readonly IPamSdk _pamSdk;
        private readonly EventfulAdsListener _adsListener;
        /// <summary>
        /// RunContinuationsAsynchronously keeps code awaiting Completion from running inline inside
        /// the SDK callback or token callback that completes it.
        /// </summary>
        private readonly TaskCompletionSource<LoadVideoResult> _tcs =
            new TaskCompletionSource<LoadVideoResult>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly Logger _log = PamLogFactory.GetLogger("LoadRoutine");
        private CancellationTokenRegistration _cancellationRegistration;

        internal LoadRoutine(string placementName, AdType adType, CancellationToken cancellationToken,
            IPamSdk pamSdk, EventfulAdsListener adsListener)
        {
            _placementName = placementName;
            _adType = adType;
            _cancellationToken = cancellationToken;
            _pamSdk = pamSdk;
            _adsListener = adsListener;
            // Handlers are attached before the load is issued, so a callback the SDK raises
            // synchronously during LoadInterstitial or LoadRewardedVideo is still seen.
            _adsListener.Loaded += OnLoaded;
            _adsListener.FailedToLoad += OnFailedToLoad;

            // An already cancelled token completes the task as cancelled without calling the SDK
            // or registering anything; Dispose then disposes a default registration, which does
            // nothing.
            if (_cancellationToken.IsCancellationRequested)
            {
                _tcs.TrySetCanceled(_cancellationToken);
            }
            else
            {
                // A later cancellation completes the task as cancelled unless a result or failure
                // got there first. The TrySet calls let whichever outcome comes first win.
                _cancellationRegistration = _cancellationToken.Register(() => _tcs.TrySetCanceled(_cancellationToken));
                // The returned task is not awaited, so the constructor returns at once. An unknown
                // ad type makes this task fault, and the fault is passed on to Completion.
                RunAsync().ContinueWith(t => _tcs.TrySetException(t.Exception.InnerExceptions),
                    TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        /// <summary>
        /// The task is cancelled when the token is cancelled before a result arrives.
        /// </summary>
        public void Dispose()
        {
            _cancellationRegistration.Dispose();
            _adsListener.Loaded -= OnLoaded;
            _adsListener.FailedToLoad -= OnFailedToLoad;
        }

        public Task<LoadVideoResult> Completion => _tcs.Task;

        private async Task RunAsync()
        {
            switch (_adType)
            {
                case AdType.Interstitial:
                    _log.Info($"Calling LoadInterstitial(placementName = {_placementName})");
                    _pamSdk.LoadInterstitial(_placementName);
                    break;

                case AdType.RewardedVideo:
                    _log.Info($"Calling LoadRewardedVideo(placementName = {_placementName})");
                    _pamSdk.LoadRewardedVideo(_placementName);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(_adType));
            }

            // A platform call that throws also escapes before this try, faulting the task the
            // constructor watches and so faulting Completion with that exception.
            try
            {
                // Waiting on its own completion source keeps this task open until an outcome
                // arrives. Callers read the outcome through Completion, so its exception is
                // dropped here.
                await _tcs.Task.ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Handled;
            }
        }

        private void OnLoaded(string placementName, AdType adType, string loadedProviderName)
        {
            _log.Info($"OnLoaded(placementName = {placementName}, adType = {adType}, loadedProviderName = {loadedProviderName})");

            // Events for another placement or type are ignored, e.g. Loaded for "Default
            // Interstitial" while this routine waits on RewardedVideo with "Default Rewarded".
            if (adType != _adType || placementName != _placementName)
                return;

            _tcs.TrySetResult(new LoadVideoResult(loadedProviderName));
        }

        private void OnFailedToLoad(string placementName, AdType adType, AdError error)
        {
            _log.Info($"OnFailedToLoad(placementName = {placementName}, adType = {adType}, error = {error})");

            if (adType != _adType || placementName != _placementName)
                return;

            // The message follows AdException's format and ends with "Failed to load.".
            _tcs.TrySetException(new AdException("Failed to load", error));
        }
    }
}
