/*
 * Shows a popup telling a non-VIP user that login is forbidden, with a button that opens a
 * redirect link in the browser. The popup is downloaded as a remote resource with high priority.
 * If that result is not completed, an error popup reporting a remote resource download error is
 * shown instead. Otherwise the redirect link is derived from the given redirect response, and the
 * popup is shown and disposed once showing returns.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Features.Communication.Authentication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Login.Common;
using BB.Features.Login.Views;
using Core;
using BB.Features.Resources;
using BB.UI.ShowingBehavior;

namespace BB.Features.Login
{
    internal class ShowLoginForbiddenForNonVipUserPopupCommand : IShowLoginForbiddenForNonVipUserPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBrowser _browser;
        private readonly INonVipUserRedirectUriProvider _nonVipUserRedirectUriProvider;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ILoginResourcesPathResolver _resourcesPathResolver;
        private readonly IErrorHandler _errorHandler;

        public ShowLoginForbiddenForNonVipUserPopupCommand(
            IShowPopupCommand showPopupCommand,
            IBrowser browser,
            INonVipUserRedirectUriProvider nonVipUserRedirectUriProvider,
            ICreateResourceCommand createResourceCommand,
            ILoginResourcesPathResolver resourcesPathResolver,
            IErrorHandler errorHandler)
        {
            _showPopupCommand = showPopupCommand;
            _browser = browser;
            _nonVipUserRedirectUriProvider = nonVipUserRedirectUriProvider;
            _createResourceCommand = createResourceCommand;
            _resourcesPathResolver = resourcesPathResolver;
            _errorHandler = errorHandler;
        }
        
        public async Task ExecuteAsync(string redirectResponse, IViewContext viewContext, CancellationToken token)
        {
            var popupOperation = await CreatePopupAsync(token);
            // Reached when the download did not complete; the error popup is shown with the same
            // view context and token.
            if (!popupOperation.IsCompleted)
            {
                await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.RemoteResourceDownloadError, $"Cannot load bundle {_resourcesPathResolver.GetLoginForbiddenForNonVipUserPopupPath()}", null), viewContext, token);
                return;
            }

            var popup = popupOperation.Result;
            // The link is computed once before showing, and the click handler reuses it for every
            // click.
            var nonVipUserRedirectLink = _nonVipUserRedirectUriProvider.GetNonVipUserRedirectUri(redirectResponse);
            Action onRedirectButtonClicked = () =>
            {
                _browser.BrowseUri(nonVipUserRedirectLink);
            };
            
            using (popup)
            {
                popup.RedirectButtonClicked += onRedirectButtonClicked;
                
                // Shown without tap-outside dismissal, so the user has to leave through the
                // popup's own controls.
                await _showPopupCommand.ShowPopupAsync<Monosyne.Unit>(popup, viewContext, token, 
                    ShowingBehaviors.DefaultNoTapOutside);
                
                // If ShowPopupAsync throws, the using block still disposes the popup, but this
                // unsubscribe is skipped.
                popup.RedirectButtonClicked -= onRedirectButtonClicked;
            }
        }

        private async Task<OperationResult<ILoginForbiddenForNonVipUserPopup>> CreatePopupAsync(CancellationToken token)
        {
            var operation = await _createResourceCommand.ExecuteAsync<ILoginForbiddenForNonVipUserPopup>(
                _resourcesPathResolver.GetLoginForbiddenForNonVipUserPopupPath(), Resources.Remote.Models.DownloadSettings.WithHighPriority, token);
            
            // Cancellation is checked even when the download finished, so a popup created late is
            // disposed rather than returned. The null-conditional covers a result that holds no
            // popup.
            if (token.IsCancellationRequested)
            {
                operation.Result?.Dispose();
                return new OperationResult<ILoginForbiddenForNonVipUserPopup>();
            }
            
            return operation;
        }
    }
}
