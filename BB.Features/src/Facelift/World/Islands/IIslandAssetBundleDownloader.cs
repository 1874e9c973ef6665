/*
 * Declares one cancellable asynchronous download of the asset bundles for an IslandModel.
 */
using BB.Features.Facelift.World.Islands.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Facelift.World.Islands
{
	public interface IIslandAssetBundleDownloader
	{
		Task DownloadAsync(IslandModel model, CancellationToken token);
	}
}
