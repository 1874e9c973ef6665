/*
 * Downloads a bundle by id under the given settings, either awaited for a DownloadResult or
 * started through a void BeginDownload.
 */
using BB.Features.Resources.Remote.Models;
using RemoteResources;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceDownloader
    {
        Task<DownloadResult> DownloadAsync(string bundleId, DownloadSettings settings, CancellationToken token);
        void BeginDownload(string bundleId, DownloadSettings settings);
    }
}
