/*
 * Links an extra sign-in provider to the current account and reports the outcome as a bool. It
 * logs in through the provider's context under a light fade overlay, then calls the link API under
 * a spinner. After a successful link, a simple account closes the session with a social-login
 * reason, while other providers raise AccountLinked and start a success popup that is not awaited.
 * Failures are reported to the error handler with code 18100, 18101 or 18102 and shown as an error
 * popup. A simple-account conflict is the exception: it closes the session and counts as success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.LinkAccount;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.Utils;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Login.Common;
using BB.Features.Login.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Session;
using Core;
using Core.Utils;
using XLog;

namespace BB.App.Login
{
    public class LinkAccountCommand : ILinkAccountCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LinkAccountCommand));
        
        private readonly ILinkAccountApi _linkAccountApi;
        private readonly IAuthenticationContextFactory _authenticationContextFactory;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ILinkAccountEventAggregator _linkAccountEventAggregator;
        private readonly ILoginResourcesPathResolver _loginPathResolver;

        public LinkAccountCommand(
            ILinkAccountApi linkAccountApi,
            IAuthenticationContextFactory authenticationContextFactory,
            ISessionEventAggregator sessionEventAggregator,
            IShowErrorPopupCommand showErrorPopupCommand,
            IErrorHandler errorHandler,
            IOverlayFactory overlayFactory,
            ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            ILinkAccountEventAggregator linkAccountEventAggregator,
            ILoginResourcesPathResolver loginPathResolver)
        {
            _linkAccountApi = linkAccountApi;
            _authenticationContextFactory = authenticationContextFactory;
            _sessionEventAggregator = sessionEventAggregator;
            _showErrorPopupCommand = showErrorPopupCommand;
            _errorHandler = errorHandler;
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _linkAccountEventAggregator = linkAccountEventAggregator;
            _loginPathResolver = loginPathResolver;
        }

        /// <summary>
        /// Returns false on cancellation, login failure or link failure. A NetworkException thrown
        /// by the login becomes a failed result, so it reaches the 18101 error path instead of
        /// propagating.
        /// </summary>
        public async Task<bool> ExecuteAsync(LinkAccountData linkAccountData, IViewContext viewContext, CancellationToken cancellationToken)
        {
            var authenticationContext = _authenticationContextFactory.CreateContext(linkAccountData.OuAuthType.ToLoginMode());
            AuthenticationContextResult loginResult;
            // The overlay is disposed when this using block ends, so it covers only the provider
            // login.
            using (_overlayFactory.Show(viewContext, OverlaySettings.LightFadeOverlay))
            {
                try
                {
                    loginResult = await authenticationContext.LoginAsync(linkAccountData.LoginData, cancellationToken);
                }
                catch (NetworkException exception)
                {
                    loginResult = AuthenticationContextResult.Failed(exception);
                }
            }

            // This check runs after the overlay closes. A cancelled token returns false before any
            // result branch, with no error popup.
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }
            
            if (loginResult.IsSuccessful)
            {
                Log.Info($"{linkAccountData.OuAuthType}Context.Authenticate successfully");
                using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
                {
                    bool success = await HandleResponseAsync(
                        () => _linkAccountApi.LinkAccountAsync(loginResult.AuthenticationData),
                        linkAccountData.OuAuthType,
                        linkAccountData.LoginData,
                        viewContext,
                        cancellationToken
                    );
                    // Simple-account contexts are logged out even when the link succeeds. Other
                    // providers stay logged in only after a successful link.
                    if (!success || linkAccountData.OuAuthType == OAuthType.SIMPLE_ACCOUNT)
                    {
                        await authenticationContext.LogoutAsync();
                    }

                    return success;
                }
            }

            if (loginResult.IsFailed)
            {
                _errorHandler.Handle(new ReportableError(18101, $"{linkAccountData.OuAuthType}Context.Authenticate failed", loginResult.Exception));
                await _showErrorPopupCommand.ExecuteAsync(18101, viewContext, cancellationToken);
                return false;
            }

            // A result that is neither successful nor failed is treated as cancelled: it is only
            // logged, and false is returned with no popup.
            Log.Error($"{linkAccountData.OuAuthType}Context.Authenticate canceled");
            return false;
        }

        /// <summary>
        /// The link response body is ignored; only whether the call completes or throws decides the
        /// result. Example: an ApiResponseException with code 500 is logged and reported as 18102,
        /// then control leaves the catch, shows popup 18102 and returns false.
        /// </summary>
        private async Task<bool> HandleResponseAsync(Func<Task<LinkAccountResponse>> func, OAuthType authType, LoginData loginData, IViewContext viewContext, CancellationToken token)
        {
            var loginMode = authType.ToLoginMode();
            try
            {
                await func().WithFastCancellation(token);

                if (loginMode == LoginMode.SimpleAccount)
                {
                    _sessionEventAggregator.CloseSession.Raise(
                        Reason.SocialLoginRequested("Merge accounts", loginData)
                    );
                }
                else
                {
                    _linkAccountEventAggregator.AccountLinked.Raise(authType);

                    // ShowSuccessPopup is async void and runs without being awaited, so this
                    // method returns true before the popup appears, and its exceptions never reach
                    // this try block.
                    ShowSuccessPopup(authType, viewContext, token);
                }

                return true;
            }
            catch (global::ApiCommunication.Exceptions.ApiResponseException e)
            {
                // Code 807 is reported as 18100. For a simple account it closes the session and
                // returns true; any other provider gets the 18100 popup and false.
                if (e.ErrorCode == 807)
                {
                    Log.Warn("Add Network conflict", e);
                    _errorHandler.Handle(new ReportableError(18100, "LinkAccount conflict", e));
                    if (loginMode == LoginMode.SimpleAccount)
                    {
                        _sessionEventAggregator.CloseSession.Raise(Reason.SocialLoginRequested("User changed social network", loginData));
                        return true;
                    }
                    await _showErrorPopupCommand.ExecuteAsync(18100, viewContext, token);
                    return false;
                }

                Log.Warn("Add Network error", e);
                _errorHandler.Handle(new ReportableError(18102, "LinkAccount failed", e));
            }
            catch (NetworkException e)
            {
                _errorHandler.Handle(new ReportableError(18101, $"{authType}LinkAccount failed", e));
                await _showErrorPopupCommand.ExecuteAsync(18101, viewContext, token);
                return false;
            }

            await _showErrorPopupCommand.ExecuteAsync(18102, viewContext, token);
            return false;
        }

        /// <summary>
        /// Loads the provider-specific success popup under a spinner, then shows it only after the
        /// spinner has been disposed. A cancelled load returns without showing anything.
        /// </summary>
        private async void ShowSuccessPopup(OAuthType oAuthType, IViewContext viewContext, CancellationToken token)
        {
            ILinkSuccessPopup popup;
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlay))
            {
                string path = _loginPathResolver.GetLinkSuccessPopupPath(oAuthType);
                OperationResult<ILinkSuccessPopup> popupResult =
                    await _createResourceCommand.ExecuteAsync<ILinkSuccessPopup>(path, DownloadSettings.Default, viewContext, token);

                if (popupResult.IsCancelled) return;

                popup = popupResult.Result;
            }

            await _showPopupCommand.ShowPopupAsync(popup, viewContext, token);
        }
    }
}
