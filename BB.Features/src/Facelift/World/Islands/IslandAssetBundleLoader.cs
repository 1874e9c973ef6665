/*
 * Downloads the asset bundles of queued islands on a background thread and raises Loaded on the
 * game thread for each island whose bundles all download. Callers fill the queue with Enqueue and
 * then call LoadQueuedAsync. That method calls Cancel on the shared repeatable source, which ends
 * an earlier run, and links the source's token with the caller's token for the new pass over the
 * same queue. An island that fails goes back to the tail of the queue. After each full pass that
 * leaves work, the loop waits DelaySeconds before retrying. Dispose cancels the current run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Platform;
using Monosyne.Threading;

namespace BB.Features.Facelift.World.Islands
{
    internal sealed class IslandAssetBundleLoader : IIslandAssetBundleLoader
    {
        /// <summary>
        /// Starts with an empty handler, so raising Loaded needs no null check.
        /// </summary>
        public event Action<IslandModel> Loaded = _ => { };
        
        private const int DelaySeconds = 5;
        private readonly IPlatform _platform;
        private readonly IDownloadRemoteResourceCommand _downloadResourceCommand;
        private readonly IRemoteResourceManager _remoteResourceManager;
        private readonly IIslandAssetPathProvider _pathProvider;
        private readonly IIslandAssetBundleResolver _assetBundleResolver;
        /// <summary>
        /// Enqueue fills this queue and DownloadViews drains it; islands that fail are added back
        /// at the tail.
        /// </summary>
        private readonly Queue<IslandModel> _downloadQueue;
        private readonly RepeatableCancellationTokenSource _cancellation;

        public IslandAssetBundleLoader(
            IPlatform platform,
            IDownloadRemoteResourceCommand downloadResourceCommand,
            IRemoteResourceManager remoteResourceManager,
            IIslandAssetPathProvider pathProvider,
            IIslandAssetBundleResolver assetBundleResolver)
        {
            _downloadResourceCommand = downloadResourceCommand;
            _remoteResourceManager = remoteResourceManager;
            _pathProvider = pathProvider;
            _assetBundleResolver = assetBundleResolver;
            _platform = platform;
            _downloadQueue = new Queue<IslandModel>();
            _cancellation = new RepeatableCancellationTokenSource();
        }

        public bool IsIslandDownloaded(IslandModel model)
        {
            // Checks only the single bundle id derived from the model's Asset.
            var id = _pathProvider.GetIslandBundleId(model.Asset);
            return _remoteResourceManager.IsDownloaded(id);
        }

        public void Enqueue(IslandModel model) => _downloadQueue.Enqueue(model);

        public async Task LoadQueuedAsync(CancellationToken token)
        {
            _cancellation.Cancel();

            var linked = CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, token);
            // DownloadViews is async void, so the call returns to the background thread at its
            // first pending await, and the rest of the loop is not awaited here. Cancellation
            // reaches the loop only through the linked token.
            await AsyncOps.TryOnBackgroundThread(() => DownloadViews(linked.Token), CancellationToken.None);
        }

        public void Dispose()
        {
            _cancellation.Cancel();
            _cancellation.Dispose();
        }

        private async Task<IOperationResult> LoadIslandAsync(IslandModel model, CancellationToken token)
        {
            // The island succeeds only if every bundle downloads. The first failure or
            // cancellation skips the remaining bundles and reports Cancelled, which the loop
            // treats as a retry. An empty bundle list yields Completed.
            var ids = _assetBundleResolver.GetBundles(model);
            foreach (var id in ids)
            {
                var remoteSuccess =
                    await _downloadResourceCommand.DownloadAsync(id, DownloadSettings.Default, token);

                if (!remoteSuccess || token.IsCancellationRequested)
                    return OperationResult.Cancelled;
            }

            return OperationResult.Completed;
        }

        /// <summary>
        /// Loaded handlers run on the game thread, not on the download thread.
        /// </summary>
        private void RaiseLoaded(IslandModel model) => _platform.GameThreadEnvironment.MarshalAsync(() => Loaded(model));

        private async void DownloadViews(CancellationToken token)
        {
            // attempts counts the items left in the current pass. Example: with 3 islands queued
            // and one failing, attempts reaches 0 after three dequeues. The failed island is the
            // only one left, so attempts resets to 1 and the loop waits 5 seconds before retrying
            // it.
            var attempts = _downloadQueue.Count;
            while (_downloadQueue.Count > 0)
            {
                var model = _downloadQueue.Dequeue();
                var result = await LoadIslandAsync(model, token);
                // Returning here skips the re-enqueue, so an island interrupted by cancellation is
                // dropped from the queue.
                if (token.IsCancellationRequested) return;
                if (result.IsCompleted) RaiseLoaded(model);
                else _downloadQueue.Enqueue(model);

                if (--attempts == 0 && _downloadQueue.Count > 0)
                {
                    attempts = _downloadQueue.Count;
                    // The delay itself is created with CancellationToken.None and is tied to the
                    // run token through WithFastCancellationSafe. The check below then exits if
                    // cancellation ended the wait.
                    await Task.Delay(TimeSpan.FromSeconds(DelaySeconds), CancellationToken.None)
                        .WithFastCancellationSafe(token);
                }

                if (token.IsCancellationRequested) return;
            }
        }
    }
}
