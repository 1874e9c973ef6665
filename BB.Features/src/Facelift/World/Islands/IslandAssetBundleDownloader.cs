/*
 * Downloads every bundle the resolver lists for an island and repeats whole passes until one pass
 * succeeds or the token is cancelled. After a failed pass it waits one second before retrying.
 * Cancellation ends the method quietly instead of throwing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using Core.Utils;

namespace BB.Features.Facelift.World.Islands
{
    sealed class IslandAssetBundleDownloader : IIslandAssetBundleDownloader
    {
        private readonly IDownloadRemoteResourceCommand _downloadResourceCommand;
        private readonly IIslandAssetBundleResolver _assetBundleResolver;

        public IslandAssetBundleDownloader(IDownloadRemoteResourceCommand downloadResourceCommand,
                                           IIslandAssetBundleResolver assetBundleResolver)
        {
            _downloadResourceCommand = downloadResourceCommand;
            _assetBundleResolver = assetBundleResolver;
        }

        public async Task DownloadAsync(IslandModel model, CancellationToken token)
        {
            bool success;
            do
            {
                success = true;
                // Bundle ids are enumerated anew on each pass, so the set can change between
                // retries.
                foreach (var bundleId in _assetBundleResolver.GetBundleIds(model))
                {
                    // Once one bundle fails, success stays false for the rest of the pass, but the
                    // remaining bundles are still requested.
                    var storageLocationSuccess = success;
                    var downloadCommandSuccess = await _downloadResourceCommand.DownloadAsync(bundleId,
                        DownloadSettings.Default, token).ConfigureAwait(false);
                    success = storageLocationSuccess && downloadCommandSuccess;
                    // This check runs after each download, so cancellation stops the pass at the
                    // current bundle.
                    if (token.IsCancellationRequested)
                        return;
                }
                
                if (!success)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1f))
                        .WithFastCancellationSafe(token).ConfigureAwait(false);
                    // This check stops a cancelled delay from starting another pass.
                    if (token.IsCancellationRequested)
                        return;
                }
            }
            while(!success);
        }
    }
}
