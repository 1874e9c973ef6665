/*
 * Runs a login for a given mode and settles the account status the server returns. Both
 * ExecuteAsync overloads lead into AuthenticateAsync: one calls the authentication facade, the
 * other awaits a login task already started elsewhere. The chosen mode is written to LastLoginType
 * before the call. An OK status returns the response as is. CanBeMerged logs out the previous
 * mode, shows a merge popup and sends the user's choice back through the facade. Any other status
 * is an error. On cancellation the recorded mode falls back to Guest, and app errors are reported,
 * with social network errors also logging out the attempted mode.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Login;
using BB.Features.Settings;
using BB.SocialNetwork;
using Core;
using XLog;

namespace BB.App.Login
{
    public class AuthenticateCommand : IAuthenticateCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AuthenticateCommand));
        private readonly ApplicationSettings _applicationSettings;
        private readonly IAuthenticationFacade _authenticationFacade;
        private readonly ILoginModeConverter _loginModeConverter;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IErrorHandler _errorHandler;

        public AuthenticateCommand(
            ApplicationSettings applicationSettings,
            IAuthenticationFacade authenticationFacade,
            ILoginModeConverter loginModeConverter,
            IShowPopupCommand showPopupCommand,
            IErrorHandler errorHandler)
        {
            _applicationSettings = applicationSettings;
            _authenticationFacade = authenticationFacade;
            _loginModeConverter = loginModeConverter;
            _showPopupCommand = showPopupCommand;
            _errorHandler = errorHandler;
        }

        public Task<AuthenticationResponse> ExecuteAsync(LoginMode loginMode, LoginData loginData,
            IViewContext viewContext, CancellationToken token)
        {
            return AuthenticateAsync(loginMode,
                t => _authenticationFacade.AuthenticateAsync(loginMode, loginData, t), viewContext, token);
        }

        public Task<AuthenticationResponse> ExecuteAsync(LoginMode loginMode, Task<AuthenticateResult> preliminaryLogin,
            IViewContext viewContext, CancellationToken token)
        {
            // The delegate ignores the token it is given, because the preliminary task is already
            // running; only the checks after the await observe cancellation.
            return AuthenticateAsync(loginMode, t => preliminaryLogin, viewContext, token);
        }

        private async Task<AuthenticationResponse> AuthenticateAsync(LoginMode loginMode, Func<CancellationToken, Task<AuthenticateResult>> authenticateFunc,
            IViewContext viewContext, CancellationToken token)
        {
            Log.Info(string.Format("Login as {0} user", loginMode));
            
            // The previous mode is kept because the merge branch logs out of it before merging.
            LoginMode previousLoginMode = _applicationSettings.LastLoginType.Value;
            _applicationSettings.LastLoginType.Value = loginMode;
            
            try
            {
                AuthenticateResult authenticateResult = await authenticateFunc(token);
                // A cancel requested while the call was finishing becomes an
                // OperationCanceledException, which the catch below handles.
                token.ThrowIfCancellationRequested();

                switch (authenticateResult.AccountStatus)
                {
                    case AccountStatus.OK:
                        Log.Info("Authenticate complete successfully");
                        return authenticateResult.AuthenticationResponse;
                    case AccountStatus.CanBeMerged:
                        Log.Info("Merge accounts");
                        // Example: a Guest user signing in with Facebook gets CanBeMerged.
                        // previousLoginMode is Guest, so LogoutAsync does nothing, and the popup
                        // then decides which account is kept.
                        await LogoutAsync(previousLoginMode);
                        token.ThrowIfCancellationRequested();
                        var mergeResponse = await MergeAccountsAsync(loginMode, authenticateResult, viewContext, token);
                        // The merge call must end in OK. Any other state is raised as an
                        // AppException, which the catch below reports.
                        if (mergeResponse.state != AccountStatus.OK)
                        {
                            throw new AppException(
                                $"Authentication failed. Unexpected AccountState[{mergeResponse.state}] after Merge call");
                        }
                        Log.Info("Merge complete successfully");
                        return mergeResponse;
                    default:
                        throw new AppException(
                            $"Authentication failed. Unsupported AccountState[{authenticateResult.AccountStatus}] after Authenticate call");
                }
            }
            catch (OperationCanceledException)
            {
                // A cancel not requested through the caller's token comes from inside the flow,
                // such as MergeAccountsAsync throwing when the popup is dismissed. Only in that
                // case is the attempted mode logged out.
                if (!token.IsCancellationRequested)
                {
                    Logout(loginMode);
                }

                // Whatever caused it, a cancelled login leaves Guest as the recorded mode, so the
                // attempted mode is not remembered.
                _applicationSettings.LastLoginType.Value = LoginMode.Guest;
                throw;
            }
            catch (AppException appException)
            {
                // Every AppException is reported to the error handler before it is rethrown.
                _errorHandler.Handle(new ReportableError(110000, "Authentication failed", appException));
                
                if (!token.IsCancellationRequested && appException is SocialNetworkException)
                {
                    Logout(loginMode);
                }

                throw;
            }
        }

        private async Task<AuthenticationResponse> MergeAccountsAsync(LoginMode newLoginMode,
            AuthenticateResult authenticateResult, IViewContext viewContext, CancellationToken token)
        {
            OAuthType authType = _loginModeConverter.ConvertToOAuthType(newLoginMode);
            AccountDto guestAccount = authenticateResult.AuthenticationResponse.GetAccountByType(OAuthType.Guest);
            AccountDto newAccount = authenticateResult.AuthenticationResponse.GetAccountByType(authType);

            // The popup's message is set according to the mode, and result.Result is read only
            // when the popup completed.
            OperationResult<Views.Merge.MergePopupResult> result = await _showPopupCommand
                .CreateAndShowPopupAsync<Views.Merge.IMergePopup, Views.Merge.MergePopupResult>(viewContext, token,
                    popup => SetupMergePopup(popup, newLoginMode, guestAccount, newAccount));
            if (result.IsCompleted)
            {
                AccountDto accountDto;
                // Choosing Merge sends the new account to the facade, and any other completed
                // result sends the guest account.
                if (result.Result == Views.Merge.MergePopupResult.Merge)
                {
                    Log.Info(string.Format("Merge new {0} account to current Guest account", authType));
                    accountDto = newAccount;
                }
                else
                {
                    Log.Info(string.Format("Don't Merge new {0} account to current Guest account", authType));
                    accountDto = guestAccount;
                }

                return await _authenticationFacade.MergeAccountsAsync(
                    newLoginMode,
                    authenticateResult.AuthenticationData,
                    accountDto,
                    token);
            }
            
            // A popup that did not complete is treated as a cancel, which AuthenticateAsync's
            // catch handles.
            throw new OperationCanceledException();
        }

        private static void SetupMergePopup(Views.Merge.IMergePopup popup, LoginMode newLoginMode, AccountDto guestAccount, AccountDto newAccount)
        {
            // Modes other than these three leave the popup without a message.
            switch (newLoginMode)
            {
                case LoginMode.Facebook:
                    popup.SetFacebookMessage(guestAccount.platform.userId);
                    break;
                case LoginMode.OneConnect:
                    popup.SetOneConnectMessage(guestAccount.platform.userId, newAccount.oAuth.credentialsType);
                    break;
                case LoginMode.Apple:
                    popup.SetAppleMessage(guestAccount.platform.userId);
                    break;
            }
        }
        
        /// <summary>
        /// The catch blocks call this to start the logout without waiting for it to finish before
        /// they rethrow.
        /// </summary>
        private async void Logout(LoginMode loginMode)
        {
            await LogoutAsync(loginMode);
        }
        
        private async Task LogoutAsync(LoginMode loginMode)
        {
            // Guest has no external session, so there is nothing to log out.
            if (loginMode != LoginMode.Guest)
            {
                await _authenticationFacade.LogoutAsync(loginMode);
            }
        }
    }
}
