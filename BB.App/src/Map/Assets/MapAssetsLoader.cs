/*
 * A thin subclass of AssetsLoader that passes the bundle ids, progress reporter, resource manager
 * and download command straight to the base, and exposes that loader as IMapAssetsLoader.
 */
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Commands;
using RemoteResources;

namespace BB.App.Map.Assets
{
	internal class MapAssetsLoader : AssetsLoader, IMapAssetsLoader
	{
		public MapAssetsLoader(string[] bundlesIds,
			ProgressReporter<string> progressReporter,
			IRemoteResourceManager remoteResourceManager,
			IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
			: base(bundlesIds, progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
		{
		}
	}
}
