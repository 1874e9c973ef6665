/*
 * Fetches either a remote resource map or a version string, each from a given URI.
 */
using BB.Features.Resources.Remote.Models;
using System.Threading.Tasks;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceConfigurationDownloader
    {
        Task<RemoteResourceMap> DownloadMapAsync(string uri);
        Task<string> DownloadVersionAsync(string uri);
    }
}
