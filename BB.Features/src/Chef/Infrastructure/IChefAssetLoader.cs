/*
 * Extends IAssetsLoader with BeginDownload, which returns void, so callers cannot await it.
 */
using System.Threading;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Chef.Infrastructure;

internal interface IChefAssetLoader : IAssetsLoader
{
    void BeginDownload(DownloadSettings downloadSettings, CancellationToken token);
}
