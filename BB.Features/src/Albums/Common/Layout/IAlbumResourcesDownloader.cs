/*
 * Downloads the resources for an album page asynchronously, returns a bool result, and is
 * cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Albums.Common.Layout
{
    public interface IAlbumResourcesDownloader
    {
        Task<bool> DownloadAsync(AlbumPage page, CancellationToken cancellationToken);
    }
}
