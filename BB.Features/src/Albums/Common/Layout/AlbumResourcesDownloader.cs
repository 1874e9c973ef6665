/*
 * Resolves the content location of one album page for the session's album and downloads it as a
 * remote resource.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Assets;

namespace BB.Features.Albums.Common.Layout
{
	internal class AlbumResourcesDownloader : IAlbumResourcesDownloader
	{
		private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
		private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
		private readonly AlbumSession _albumSession;

		public AlbumResourcesDownloader(IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IAlbumResourcesPathResolver albumResourcesPathResolver, AlbumSession albumSession)
		{
			_downloadRemoteResourceCommand = downloadRemoteResourceCommand;
			_albumResourcesPathResolver = albumResourcesPathResolver;
			_albumSession = albumSession;
		}

		/// <summary>
		/// The session supplies the album id, so the same page maps to different content in
		/// different albums. The path is turned into a content node key before the download. The
		/// command provides the task result and handles cancellation.
		/// </summary>
		public Task<bool> DownloadAsync(AlbumPage page, CancellationToken cancellationToken)
		{
			string contentPath = _albumResourcesPathResolver.GetPageContentPath(_albumSession.AlbumId, page);
			string resourcePath = ResourceMetadataUtils.GetContentNodeKey(contentPath);

			return _downloadRemoteResourceCommand.DownloadAsync(resourcePath, DownloadSettings.Default, cancellationToken);
		}
	}
}
