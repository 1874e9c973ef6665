/*
 * Base for save-up view factories; it wraps resource creation so results come back as
 * IOperationResult of the view interface. The overload that takes a view context reports a
 * ReportableError when creation ends cancelled even though the caller did not cancel. The overload
 * without a context reports nothing. ShowErrorPopupIfCancellationNotRequestedAsync is a separate
 * step that subclasses call to show the user an error popup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.SaveUpGame.Common.Resources
{
    internal abstract class SaveUpViewFactoryBase
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;

        protected SaveUpViewFactoryBase(ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler,
            IShowErrorPopupCommand showErrorPopupCommand)
        {
            _createResourceCommand = createResourceCommand;
            _errorHandler = errorHandler;
            _showErrorPopupCommand = showErrorPopupCommand;
        }

        protected Task<IOperationResult<TView>> CreateViewAsync<TView>(string path, CancellationToken token)
            where TView : IContentView
        {
            // Cancelled results are returned unchanged, so callers must check them.
            return _createResourceCommand
                .ExecuteAsync<TView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<TView>();
        }

        protected async Task<IOperationResult<TView>> CreateViewAsync<TView>(
            string path,
            IViewContext viewContext,
            CancellationToken token,
            int errorCode = 0) where TView : IContentView
        {
            var operationResult = await _createResourceCommand
                .ExecuteAsync<TView>(path, DownloadSettings.Default, viewContext, token)
                .AsInterfaceAsync<TView>();

            // A cancelled result while the token is still live means the view could not be made,
            // not that the caller gave up, so only this case is reported. errorCode defaults to 0.
            if (operationResult.IsCancelled && !token.IsCancellationRequested)
            {
                _errorHandler.Handle(new ReportableError(errorCode, "View not created."));
            }

            return operationResult;
        }

        protected async Task ShowErrorPopupIfCancellationNotRequestedAsync(IViewContext viewContext, CancellationToken token, int errorCode = 0)
        {
            // Skipped when the caller has cancelled or when there is no view context to host the
            // popup.
            if (!token.IsCancellationRequested && viewContext != null)
            {
                await _showErrorPopupCommand.ExecuteAsync(errorCode, viewContext, token);
            }
        }
    }
}
