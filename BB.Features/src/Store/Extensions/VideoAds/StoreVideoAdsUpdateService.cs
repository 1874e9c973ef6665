/*
 * Keeps video-ad placement data for the store up to date and lets callers read it after any
 * pending refresh has finished. Initialize must run first, because it creates the completed
 * completion source and the linked token that every other member reads. RequestUpdate either
 * starts a refresh at once or, while LockUpdate handles are held, only records the request;
 * releasing the last handle runs the recorded refresh. Each refresh clears the models, swaps in a
 * fresh completion source, fetches every placement concurrently and then completes the source that
 * GetPlacementDataAsync awaits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Models;
using BB.Features.VideoAds;
using BB.Features.VideoAds.Models;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Utils;
using XLog;
using XLogExtension;

namespace BB.Features.Store.Extensions.VideoAds
{
    internal sealed class StoreVideoAdsUpdateService : IStoreVideoAdsUpdateService
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StoreVideoAdsUpdateService));

        private readonly IVideoAdsFacade _videoAdsFacade;
        private readonly IReadOnlyList<string> _placements = new[] {"boost_store"};
        /// <summary>
        /// Seeded in the constructor with a null entry per placement, so GetPlacementDataAsync
        /// finds every known placement even before the first refresh.
        /// </summary>
        private readonly Dictionary<string, VideoAdsPlacementModel> _placementModels = new Dictionary<string, VideoAdsPlacementModel>();

        /// <summary>
        /// Replaced at the start of each refresh and completed at its end; a completed source means
        /// no refresh is running.
        /// </summary>
        private TaskCompletionSource<bool> _updateTaskCompletionSource;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Copied from the linked source so refresh code can still check it after RemoveToken has
        /// disposed of and dropped that source.
        /// </summary>
        private CancellationToken _internalToken;

        private int _lockCounter;
        private bool _isUpdateRequested;

        public StoreVideoAdsUpdateService(IVideoAdsFacade videoAdsFacade)
        {
            _videoAdsFacade = videoAdsFacade;
            _placements.ForEach(p => _placementModels.Add(p, null));
        }

        private bool IsFeatureEnabled => _videoAdsFacade.IsFeatureEnabled;

        private bool IsUpdateInProgress => !_updateTaskCompletionSource.Task.IsCompleted;

        private bool IsUpdateLocked => _lockCounter > 0;

        private bool IsUpdateRequestedOrInProgress => _isUpdateRequested || IsUpdateInProgress;

        public IDisposable Initialize(CancellationToken token)
        {
            _updateTaskCompletionSource = new TaskCompletionSource<bool>();
            _updateTaskCompletionSource.SetResult(true);

            _lockCounter = 0;
            // Linked to the caller's token, so cancelling either that token or this service's own
            // source stops refreshes.
            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);
            _internalToken = _cancellationTokenSource.Token;

            Log.Info("Initialized");

            return new DisposableSource(DeInitialize);
        }

        public async void RequestUpdate()
        {
            // A request made while another is pending or running is dropped, not queued.
            if (!IsFeatureEnabled || IsUpdateRequestedOrInProgress)
            {
                return;
            }

            if (IsUpdateLocked)
            {
                _isUpdateRequested = true;
                return;
            }

            await UpdateVideoAdsDataAsync();
        }

        public IDisposable LockUpdate()
        {
            _lockCounter++;
            return new DisposableSource(() =>
            {
                // Only the release that brings the count back to zero runs a deferred request, so
                // the order in which handles are released does not matter.
                _lockCounter--;
                if (_lockCounter == 0)
                {
                    TriggerLockedUpdateRequest();
                }
            });
        }

        public async Task<VideoAdsPlacementModel> GetPlacementDataAsync(string placementName)
        {
            if (!_placements.Contains(placementName))
            {
                Log.Error($"Info for unknown placement '{placementName}' was requested, request skipped");
                return null;
            }

            // While a refresh is only requested under a lock, this is still the previous completed
            // source, so the current models come back at once.
            if (IsUpdateRequestedOrInProgress)
            {
                await _updateTaskCompletionSource.Task;
            }

            return _placementModels[placementName];
        }

        public void Dispose()
        {
            RemoveToken();
        }

        private void DeInitialize()
        {
            RemoveToken();
            Log.Info("DeInitialized");
        }

        private void RemoveToken()
        {
            // The null-conditional calls let Dispose and DeInitialize both run, in either order,
            // with the second call doing nothing.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
        }

        private async void TriggerLockedUpdateRequest()
        {
            if (_isUpdateRequested)
            {
                _isUpdateRequested = false;
                await UpdateVideoAdsDataAsync();
            }
        }

        private async Task UpdateVideoAdsDataAsync()
        {
            if (_internalToken.IsCancellationRequested)
            {
                return;
            }

            Log.Info("Update started");

            // Runs before the first await, so IsUpdateInProgress is already true and concurrent
            // readers wait for this refresh.
            ResetLastUpdateState();
            await Task.WhenAll(_placements.SelectArray(UpdatePlacementDataAsync));

            _updateTaskCompletionSource.SetResult(true);
            Log.Info("Update finished");
        }

        private async Task UpdatePlacementDataAsync(string placementName)
        {
            var result = await _videoAdsFacade.GetVideoAdPlacementAsync(placementName, _internalToken);
            // A cancelled fetch leaves this placement null from the reset; the refresh still
            // completes, so readers then get null.
            if (result.IsCancelled)
            {
                return;
            }

            _placementModels[placementName] = result.Result;
        }

        private void ResetLastUpdateState()
        {
            _placements.ForEach(p => _placementModels[p] = null);
            _updateTaskCompletionSource = new TaskCompletionSource<bool>();
        }
    }
}
