/*
 * Provides the shared pipeline for featured view loaders; each subclass decides which asset types
 * it accepts and how an asset maps to a resource path. Preloading downloads the content node for
 * that path, Create builds a view synchronously through the UI factory, and LoadAsync downloads
 * and creates the view in one step. Download and create failures are reported to the error handler
 * unless the token was cancelled. They come back as a false or empty result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using Core;
using ContentSystem;

namespace BB.Features.FeaturedSystem.Features.Content
{
    internal abstract class FeaturedViewLoaderBase : IFeaturedViewLoader
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IUiFactory _uiFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IErrorHandler _errorHandler;

        protected FeaturedViewLoaderBase(IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IUiFactory uiFactory, ICreateResourceCommand createResourceCommand, IErrorHandler errorHandler)
        {
            _createResourceCommand = createResourceCommand;
            _errorHandler = errorHandler;
            _uiFactory = uiFactory;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
        }

        public abstract bool CanLoad(FeatureAssetType type);

        public virtual async Task<OperationResult<bool>> PreloadAsync(string asset, FeatureAssetType assetType, CancellationToken token)
        {
            var uri = GetPath(asset);
            // The download is keyed by the content node key derived from the path, not by the path
            // itself.
            var nodeKey = ResourceMetadataUtils.GetContentNodeKey(uri);

            var downloadResult = await _downloadRemoteResourceCommand.DownloadAsync(nodeKey, DownloadSettings.Default, token);
            if (!downloadResult)
            {
                HandleErrorIfTokenIsNotCancelled("Failed to preload featured view", asset, uri, token);
            }

            // The result wraps the download flag, so a failed preload still returns a result, with
            // false inside.
            return new OperationResult<bool>(downloadResult);
        }

        public OperationResult<IContentView> Create(string asset, FeatureAssetType assetType)
        {
            var uri = GetPath(asset);
            // Unlike LoadAsync, this path makes no download call of its own and reports no errors.
            return new OperationResult<IContentView>(_uiFactory.Create<RemoteResourceContentView>(uri, true));
        }

        public virtual async Task<OperationResult<IContentView>> LoadAsync(string asset, FeatureAssetType assetType, CancellationToken token)
        {
            var uri = GetPath(asset);
            try
            {
                var result = await _createResourceCommand.ExecuteAsync<UiControl>(uri, true, DownloadSettings.Default, token);
                if (result.IsCompleted)
                {
                    return new OperationResult<IContentView>(result.Result);
                }

                HandleErrorIfTokenIsNotCancelled("Failed to download featured view", asset, uri, token);
            }
            catch (ContentException)
            {
                HandleErrorIfTokenIsNotCancelled("Failed to create featured view", asset, uri, token);
            }

            return new OperationResult<IContentView>();
        }

        private void HandleErrorIfTokenIsNotCancelled(string message, string asset, string path, CancellationToken token)
        {
            // Cancellation is treated as expected, so a cancelled preload or load returns its
            // failure result without reporting an error.
            if (!token.IsCancellationRequested)
            {
                HandleError(message, asset, path);
            }
        }

        private void HandleError(string message, string asset, string path)
        {
            var error = new ReportableError(Errors.FeaturedSystemResourcesNotLoaded, message)
            {
                ErrorContext = new FeaturedViewErrorContext(asset, path),
            };

            _errorHandler.Handle(error);
        }

        protected abstract string GetPath(string asset);
    }
}
