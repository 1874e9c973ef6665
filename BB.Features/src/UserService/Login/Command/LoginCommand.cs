/*
 * Exchanges a login token for session and refresh tokens and stores them in the server session.
 * LoginAsync runs TryLoginAsync inside WrapRetryAsync, then accepts the response or treats a
 * non-zero code as a failure. Any exception that escapes the retries is reported and passed to
 * ProcessError. On failure, silent mode falls back to the default response's tokens; otherwise a
 * close-session event with reason Relogin is raised. TryLoginAsync adds one recovery path: a
 * bad-request body carrying LoginTokenExpiredCode triggers a login-token refresh and a second
 * login.
 */
using BB.ApiCommunication.Utils;
using BB.ApiCommunication;
using BB.Features.Communication.Authentication;
using BB.Features.ErrorHandling;
using BB.Features.UserService.Login.Model;
using BB.Features.Session;
using Core;
using Telrania.Http.Exceptions;
using System;
using System.Net;
using System.Threading.Tasks;
using ApiCommunication.Network;

namespace BB.Features.UserService.Login.Command
{
    public class LoginCommand : ILoginCommand
    {
        private const int LoginTokenExpiredCode = 10101;
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("LoginCommand");

        private readonly ILoginServiceApi _loginService;
        private readonly IClientInfo _clientInfo;
        private readonly ILoginServiceSettings _loginServiceSettings;
        private readonly ISilentErrorHandler _errorHandler;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly Communication.ServerSession _serverSession;
        private readonly IRefreshLoginTokenApi _refreshLoginTokenApi;
        private readonly IDtoFormatter _dtoFormatter;

        public LoginCommand(
            ILoginServiceApi loginService,
            IClientInfo clientInfo,
            ILoginServiceSettings loginServiceSettings,
            ISilentErrorHandler errorHandler,
            ISessionEventAggregator sessionEventAggregator, Communication.ServerSession serverSession, IRefreshLoginTokenApi refreshLoginTokenApi, IDtoFormatter dtoFormatter)
        {
            _loginService = loginService;
            _clientInfo = clientInfo;
            _loginServiceSettings = loginServiceSettings;
            _errorHandler = errorHandler;
            _sessionEventAggregator = sessionEventAggregator;
            _serverSession = serverSession;
            _refreshLoginTokenApi = refreshLoginTokenApi;
            _dtoFormatter = dtoFormatter;
        }

        public async Task LoginAsync(string loginToken)
        {
            // With the login service disabled, no request is made and the server session takes the
            // tokens of LoginResponse.Default.
            if (!_loginServiceSettings.Enabled)
            {
                UpdateServerSession(LoginResponse.Default);
                return;
            }

            Log.InfoFormat("Start getting session and refresh tokens");

            try
            {
                var loginResponse = await WrapRetryAsync(() => TryLoginAsync(loginToken));

                ProcessResponse(loginResponse);
            }
            catch (Exception ex)
            {
                // Reached for any exception, including one rethrown after the last retry; the
                // error is reported before the fallback or the close.
                _errorHandler.Handle(new ErrorHandling.ErrorReporter.ReportableError(109101, string.Empty, ex));
                ProcessError();
            }
        }

        /// <summary>
        /// Retries only NoResponseException; other exceptions leave at once. Each failed attempt
        /// before the limit is reported and retried immediately. Example: with LoginAttempts 3,
        /// attempts 1 and 2 are reported and retried, and a failure on attempt 3 is rethrown. A
        /// limit of 1 or less rethrows the first failure.
        /// </summary>
        private async Task<T> WrapRetryAsync<T>(Func<Task<T>> func)
        {
            var attempt = 0;

            while (true)
            {
                try
                {
                    attempt++;
                    return await func();
                }
                catch (NoResponseException ex)
                {
                    if (attempt >= _loginServiceSettings.LoginAttempts)
                    {
                        throw;
                    }

                    // ignore, retry
                    _errorHandler.Handle(new ErrorHandling.ErrorReporter.ReportableError(109104, $"Error during login attempt #{attempt}", ex));
                }
            }
        }

        /// <summary>
        /// A non-zero code has the same two outcomes as an exception: default tokens in silent
        /// mode, or a close-session event otherwise.
        /// </summary>
        private void ProcessResponse(LoginResponse response)
        {
            if (response.code != 0)
            {
                if (_loginServiceSettings.SilentModeEnabled)
                {
                    _errorHandler.Handle(new ErrorHandling.ErrorReporter.ReportableError(109101, $"Error during login: errorCode={response.code}"));
                    UpdateServerSession(LoginResponse.Default);
                }
                else
                {
                    CloseSession($"Error during login: errorCode={response.code}");
                }

                return;
            }

            Log.Debug("Login was successful");
            UpdateServerSession(response);
        }

        private void ProcessError()
        {
            if (_loginServiceSettings.SilentModeEnabled)
            {
                UpdateServerSession(LoginResponse.Default);
            }
            else
            {
                CloseSession("Exception during login");
            }
        }

        private void CloseSession(string message)
        {
            _sessionEventAggregator.CloseSession.Raise(new Reason(CloseSessionReason.Relogin, message, LoginData.Irrelevant).WithErrorCode(109101));
        }

        private void UpdateServerSession(LoginResponse loginResponse)
        => _serverSession.UpdateSession(loginResponse.sessionToken, loginResponse.refreshToken);

        /// <summary>
        /// Only a NoResponseException wrapping a 400 InvalidStatusCodeException is inspected. A
        /// body that deserializes to null, or any other error code, rethrows it to WrapRetryAsync.
        /// The refresh path runs at most once per call. If the second login gets no response, the
        /// retry wrapper starts over with the original token.
        /// </summary>
        private async Task<LoginResponse> TryLoginAsync(string loginToken)
        {
            try
            {
                return await LoginInternalAsync(loginToken);
            }
            catch (NoResponseException ex) when (ex.InnerException is InvalidStatusCodeException { StatusCode: HttpStatusCode.BadRequest } invalidStatusCodeException)
            {
                var errorModel = await _dtoFormatter.DeserializeSafeAsync<LoginServiceErrorResponse>(invalidStatusCodeException.HttpResponseString);

                if (errorModel == null)
                {
                    throw;
                }

                if (errorModel.code == LoginTokenExpiredCode)
                {
                    Log.Debug("Getting new login token");
                    var loginTokenDto = await _refreshLoginTokenApi.RefreshLoginTokenAsync();
                    Log.Debug("Getting new session and refresh token");
                    return await LoginInternalAsync(loginTokenDto.loginToken);
                }

                throw;
            }
        }

        private Task<LoginResponse> LoginInternalAsync(string loginToken)
        {
            return _loginService.LoginAsync(loginToken, _clientInfo.ClientType, _clientInfo.ClientVersion, _clientInfo.ClientLanguage, _clientInfo.TimeZone,
                _clientInfo.PlatformType, _clientInfo.ContainerType, _clientInfo.MarketType);
        }
    }
}
