/*
 * Opens the recomplete screen for the current album. It resolves the album's recomplete bundle id
 * and downloads that bundle behind a spinner overlay. On success it creates a RecompleteController
 * in a child view context and returns that controller's result. If the download reports failure,
 * it shows an error popup and returns a Fail result.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Layout;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using Core;
using Monosyne;

namespace BB.Features.Albums.Common.Recomplete
{
    internal class OpenAlbumRecompleteCommand : IOpenAlbumRecompleteCommand
    {
        private readonly AlbumSession _albumSession;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IErrorHandler _errorHandler;

        public OpenAlbumRecompleteCommand(
            AlbumSession albumSession, IAlbumResourcesPathResolver albumResourcesPathResolver, IOverlayFactory overlayFactory,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand, ICreateControllerCommand createControllerCommand, IErrorHandler errorHandler)
        {
            _albumSession = albumSession;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _overlayFactory = overlayFactory;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _createControllerCommand = createControllerCommand;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// The caller's resetFunc and creditsAmount go to the controller unchanged. The
        /// controller's StopToken cancels both the download and the error popup.
        /// </summary>
        public async Task<OperationResult<RecompleteResult>> ExecuteAsync(ControllerBase controller, Func<Task> resetFunc, int creditsAmount)
        {
            var viewContext = controller.ViewContext;
            var token = controller.StopToken;
            string recompleteBundleId = _albumResourcesPathResolver.GetRecompleteBundleId(_albumSession.AlbumId);
            bool success;
            // Disposing the overlay at the end of the using block removes the spinner once
            // DownloadAsync finishes, whether it returned or threw.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                success = await _downloadRemoteResourceCommand.DownloadAsync(recompleteBundleId, DownloadSettings.Default, token);
            }

            if (success)
            {
                var parameters = new RecompleteController.Parameters(resetFunc, creditsAmount);
                
                // The child view context is disposed only after the awaited controller task
                // completes, so it stays alive while the controller runs.
                using (var childViewContext = controller.ViewContext.CreateChild())
                {
                    return await _createControllerCommand
                        .CreateAndAddControllerAsync<RecompleteController, RecompleteController.Parameters, RecompleteResult>(
                            controller, parameters, viewContext: childViewContext);
                }
            }

            // This is reached only when DownloadAsync returned false. An exception from the
            // download propagates instead, because there is no catch here.
            await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.AlbumGetResourcesError), viewContext, token);
            return new OperationResult<RecompleteResult>(RecompleteResult.Fail);
        }
    }
}
