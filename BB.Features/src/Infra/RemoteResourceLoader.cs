/*
 * Loads remote content views by passing the path, default download settings and the token to the
 * resource command. It reports whether a path is already downloaded by asking the remote resource
 * manager. Results and exceptions from the command pass through unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Infra
{
	public class RemoteResourceLoader : IRemoteResourceLoader
	{
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IRemoteResourceManager _remoteResourceManager;

		public RemoteResourceLoader(ICreateResourceCommand createResourceCommand, IRemoteResourceManager remoteResourceManager)
		{
			_createResourceCommand = createResourceCommand;
			_remoteResourceManager = remoteResourceManager;
		}

		public Task<OperationResult<TResource>> LoadAsync<TResource>(string path, CancellationToken token) where TResource : IContentView
		{
			return _createResourceCommand.ExecuteAsync<TResource>(path, Resources.Remote.Models.DownloadSettings.Default, token);
		}

		/// <summary>
		/// The initialize flag is passed to the command as given.
		/// </summary>
		public Task<OperationResult<TResource>> LoadAsync<TResource>(string path, bool initialize, CancellationToken token) where TResource : IContentView
		{
			return _createResourceCommand.ExecuteAsync<TResource>(path, initialize, Resources.Remote.Models.DownloadSettings.Default, token);
		}

		public bool IsLoaded(string path)
		{
			return _remoteResourceManager.IsDownloadedByPath(path);
		}
	}
}
