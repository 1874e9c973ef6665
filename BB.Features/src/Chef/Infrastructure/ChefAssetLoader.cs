/*
 * Adapts the shared remote-asset loader to the Chef feature by handing bundle ids, the progress
 * reporter, the resource manager and the download command straight to the base class.
 * BeginDownload starts the load and returns.
 */
using System.Threading;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefAssetLoader : AssetsLoader, IChefAssetLoader
    {
        public ChefAssetLoader(
            string[] bundlesIds,
            RemoteResources.ProgressReporter<string> progressReporter,
            IRemoteResourceManager remoteResourceManager,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
            : base(bundlesIds, progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
        {
        }

        public void BeginDownload(DownloadSettings downloadSettings, CancellationToken token)
        {
            // The result of LoadAssetsAsync is neither kept nor awaited, so BeginDownload returns
            // without waiting. Callers learn about progress only through the reporter given to the
            // constructor.
            LoadAssetsAsync(downloadSettings, token);
        }
    }
}
