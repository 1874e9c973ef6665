/*
 * Downloads a remote content bundle when needed and then creates a UI view of the requested type
 * from it. The public overloads get a path, either from the type's scene metadata or from the
 * caller, and turn it into a bundle key with ResourceMetadataUtils. All of them then go through
 * ExecuteInternalAsync. Overloads that take a view context show an error popup when the download
 * fails, while the others ignore the error. The cancellation token is checked between each step,
 * and a view created after cancellation is disposed on the game thread instead of being returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using ContentSystem;
using Core;
using Monosyne.Threading;
using RemoteResources;
using XLog;
using BB.Controllers;
using BB.Features.Resources.Remote.Update;

namespace BB.Features.Resources
{
    internal class CreateResourceCommand : ICreateResourceCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CreateResourceCommand));
        private readonly IUiControlSceneMetadataResolver _metadataResolver;
        private readonly IThreadEnvironment _gameThreadEnvironment;
        private readonly IContentProvider _contentProvider;
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IRemoteResourceDownloader _resourceDownloader;
        private readonly IRemoteResourceDownloadErrorHandler _downloadErrorHandler;
        private readonly IRemoteResourceSynchronizationContext _synchronizationContext;

        public CreateResourceCommand(IUiControlSceneMetadataResolver metadataResolver,
                                     IThreadEnvironment gameThreadEnvironment,
                                     IContentProvider contentProvider,
                                     IAsyncUiFactory asyncUiFactory,
                                     IRemoteResourceDownloader resourceDownloader,
                                     IRemoteResourceDownloadErrorHandler downloadErrorHandler,
                                     IRemoteResourceSynchronizationContext synchronizationContext)
        {
            _metadataResolver = metadataResolver;
            _contentProvider = contentProvider;
            _asyncUiFactory = asyncUiFactory;
            _resourceDownloader = resourceDownloader;
            _downloadErrorHandler = downloadErrorHandler;
            _gameThreadEnvironment = gameThreadEnvironment;
            _synchronizationContext = synchronizationContext;
        }

        /// <summary>
        /// Looks up the scene metadata for TResource and uses its Path, so the type must have
        /// resolvable metadata; initialize defaults to true further down the chain.
        /// </summary>
        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(DownloadSettings settings, CancellationToken token) where TResource : IContentView
        {
            var metadata = _metadataResolver.Resolve(typeof(TResource));

            return ExecuteAsync<TResource>(metadata.Path, settings, token);
        }

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(DownloadSettings settings, IViewContext viewContext, CancellationToken token) where TResource : IContentView
        {
            var metadata = _metadataResolver.Resolve(typeof(TResource));

            return ExecuteAsync<TResource>(metadata.Path, settings, viewContext, token);
        }

        /// <summary>
        /// Passes initialize = true, so views created through the path-only overloads are always
        /// initialized by the factory.
        /// </summary>
        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, DownloadSettings settings, CancellationToken token) where TResource : IContentView
        {
            return ExecuteAsync<TResource>(path, true, settings, token);
        }

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where TResource : IContentView
        {
            return ExecuteAsync<TResource>(path, true, settings, viewContext, token);
        }

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, bool initialize, DownloadSettings settings, CancellationToken token) where TResource : IContentView
        {
            var bundleId = ResourceMetadataUtils.GetContentNodeKey(path);

            // The error handler here does nothing, so a failed download gives the caller only an
            // empty OperationResult and no popup.
            return ExecuteInternalAsync<TResource>(bundleId, path, initialize, settings, exception =>
            {
                var task = Task.CompletedTask;

                return task;
            }, token);
        }

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path, bool initialize, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where TResource : IContentView
        {
            var bundleId = ResourceMetadataUtils.GetContentNodeKey(path);

            // The popup receives the same token and the caller's view context; it is invoked only
            // when the download reported an error and the token is not cancelled.
            return ExecuteInternalAsync<TResource>(bundleId, path, initialize, settings, exception => _downloadErrorHandler.ShowErrorPopupAsync(exception, viewContext, token), token);
        }

        /// <summary>
        /// Never returns null: when the token was cancelled before starting, the download failed,
        /// or creation gave no result, the caller gets a default-constructed OperationResult.
        /// </summary>
        private async Task<OperationResult<TResource>> ExecuteInternalAsync<TResource>(string bundleId, string path, bool initialize, DownloadSettings settings, Func<Exception, Task> handleErrorFunc, CancellationToken token) where TResource : IContentView
        {
            OperationResult<TResource> creationResult = null;

            if (token.IsCancellationRequested == false)
            {
                DownloadResult downloadResult;

                // The scope covers both the download and the creation but not the error handler,
                // so any popup runs after the scope has been disposed.
                using (_synchronizationContext.CreateResources())
                {
                    downloadResult = await TryDownloadResourceAsync(bundleId, settings, token).ConfigureAwait(false);

                    // Creation runs only after a successful download with the token still live; a
                    // failed or cancelled download leaves creationResult null.
                    if (downloadResult.IsSuccess && token.IsCancellationRequested == false)
                    {
                        creationResult = await CreateResourceAsync<TResource>(bundleId, path, initialize, token).ConfigureAwait(false);
                    }
                }

                // This checks Error rather than IsSuccess, so the handler runs whenever an error
                // object was set, unless the token was cancelled.
                if (downloadResult.Error != null && token.IsCancellationRequested == false)
                {
                    await handleErrorFunc(downloadResult.Error).ConfigureAwait(false);
                }
            }

            return creationResult ?? new OperationResult<TResource>();
        }

        /// <summary>
        /// Skips the network when the content provider already holds the bundle. DownloadResult is
        /// a reference type, so default here is null, and that null turns into a success result. A
        /// null returned by the downloader is also treated as success.
        /// </summary>
        private async Task<DownloadResult> TryDownloadResourceAsync(string bundleId, DownloadSettings settings, CancellationToken token)
        {
            DownloadResult downloadResult = default;

            if (_contentProvider.Contains(bundleId) == false)
            {
                downloadResult = await _resourceDownloader.DownloadAsync(bundleId, settings, token).ConfigureAwait(false);
            }

            return downloadResult ?? new DownloadResult
            {
                IsSuccess = true
            };
        }

        /// <summary>
        /// Has three outcomes: null when the view was created but the token was cancelled, the
        /// factory's own result when creation did not complete, or a new OperationResult wrapping
        /// the created instance.
        /// </summary>
        private async Task<OperationResult<TResource>> CreateResourceAsync<TResource>(string bundleId, string path, bool initialize, CancellationToken token) where TResource : IContentView
        {
            var creationResult = await _asyncUiFactory.CreateAsync<TResource>(path, initialize, token).ConfigureAwait(false);

            if (creationResult.IsCompleted)
            {
                var instance = creationResult.Result;

                if (token.IsCancellationRequested)
                {
                    // Dispose is marshalled to the game thread and not awaited, so the instance
                    // may still be alive when this method returns null.
                    _gameThreadEnvironment.MarshalAsync<TResource>(r =>
                    {
                        r.Dispose();
                    }, instance);

                    creationResult = null;
                }
                else
                {
                    creationResult = new OperationResult<TResource>(instance);
                }
            }
            else
            {
                // A failure is logged only when it did not come from cancellation, so cancelled
                // requests leave no error in the log.
                if (token.IsCancellationRequested == false)
                {
                    Log.Error($"Can not resolve control. Bundle id: \"{bundleId}\". Path: \"{path}\"");
                }
            }

            return creationResult;
        }
    }
}
