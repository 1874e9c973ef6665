/*
 * Fetches the current version string, and the map for a given version such as that one, both
 * asynchronously and with a cancellation token.
 */
using BB.Features.Resources.Remote.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote.Update
{
    public interface IRemoteResourceSilentConfigurationDownloader
    {
        Task<string> DownloadVersionAsync(CancellationToken cancellationToken);
        Task<RemoteResourceMap> DownloadMapAsync(string version, CancellationToken cancellationToken);
    }
}
