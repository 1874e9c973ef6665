/*
 * Loads remote content views the same way as RemoteResourceLoader, but awaits the command's task
 * inside a guard. A ContentException is reported to the error handler as a loading-resource error
 * and turned into a default result, while any other exception still propagates.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Infra
{
public class SafeRemoteResourceLoader : IRemoteResourceLoader
{
	private readonly ICreateResourceCommand _createResourceCommand;
	private readonly IRemoteResourceManager _remoteResourceManager;
	private readonly IErrorHandler _errorHandler;

	public SafeRemoteResourceLoader(ICreateResourceCommand createResourceCommand, IRemoteResourceManager remoteResourceManager, IErrorHandler errorHandler)
	{
		_createResourceCommand = createResourceCommand;
		_remoteResourceManager = remoteResourceManager;
		_errorHandler = errorHandler;
	}

	public bool IsLoaded(string path)
	{
		return _remoteResourceManager.IsDownloadedByPath(path);
	}

	public Task<OperationResult<TResource>> LoadAsync<TResource>(string path, CancellationToken token) where TResource : IContentView
	{
		var task = _createResourceCommand.ExecuteAsync<TResource>(path, Resources.Remote.Models.DownloadSettings.Default, token);
		// ExecuteAsync is called before the guard is entered, so only exceptions that surface
		// through the returned task are caught.
		return LoadInternalAsync(task);
	}

	public Task<OperationResult<TResource>> LoadAsync<TResource>(string path, bool initialize, CancellationToken token) where TResource : IContentView
	{
		var task = _createResourceCommand.ExecuteAsync<TResource>(path, initialize, Resources.Remote.Models.DownloadSettings.Default, token);
		return LoadInternalAsync(task);
	}

	private async Task<OperationResult<TResource>> LoadInternalAsync<TResource>(Task<OperationResult<TResource>> createTask)
	{
		try
		{
			return await createTask;
		}
		catch (ContentSystem.ContentException e)
		{
			// The reported error carries an empty message, the loading-resource error code and the
			// caught exception.
			_errorHandler.Handle(new ReportableError(ErrorCode.UIFlowFailed_LoadingResourceError, "", e));
			// Callers get a result built with the parameterless constructor instead of an
			// exception.
			return new OperationResult<TResource>();
		}
	}
}
}
