/*
 * Downloads a given set of remote bundles for PvP, skipping any that are already downloaded, and
 * runs all remaining downloads at high priority at the same time. The result is Cancelled if any
 * download reports false, otherwise Completed. GetBundlesToDownload returns an empty array, so the
 * base loader's own bundle list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using Core;
using RemoteResources;

namespace BB.Features.Pvp.Core
{
    internal class PvpAssetsLoader : AssetsLoader, IPvpAssetsLoader
    {
        public PvpAssetsLoader(ProgressReporter<string> progressReporter,
            IRemoteResourceManager remoteResourceManager,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
            : base(progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
        {
        }

        public async Task<IOperationResult> DownloadResourcesAsync(IEnumerable<string> bundlesIds, CancellationToken token)
        {
            var downloaderTasks = new List<Task<bool>>();
            foreach (var bundleId in bundlesIds)
            {
                if (!RemoteResourceManager.IsDownloaded(bundleId))
                {
                    downloaderTasks.Add(DownloadRemoteResourceCommand.DownloadAsync(bundleId, DownloadSettings.WithHighPriority, token));
                }
            }

            // With no pending downloads, WhenAll completes at once with an empty array, so Any
            // finds nothing and the result is Completed; an exception from a download is rethrown
            // here.
            var tasksResults = await Task.WhenAll(downloaderTasks);
            return tasksResults.Any(x => !x) ? OperationResult.Cancelled : OperationResult.Completed;
        }

        protected override string[] GetBundlesToDownload()
        {
            return global::Core.Utils.Array<string>.Empty;
        }
    }
}
