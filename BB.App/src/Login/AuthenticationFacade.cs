/*
 * Signs a user in through a login-mode context, then exchanges the resulting credentials with the
 * authentication API; it also merges accounts and logs out. AuthenticateAsync and
 * MergeAccountsAsync both pass their API call to HandleResponseAsync. When the account is active,
 * HandleResponseAsync saves the first account to the context. On recoverable auth errors it logs
 * the context out and calls AuthenticateAsync again, so each further recoverable error repeats
 * that cycle. A context is requested from the factory on every call, and the class holds no login
 * state of its own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Utils;
using Core.Utils;
using EventStream;
using XLog;

namespace BB.App.Login
{
    public class AuthenticationFacade : IAuthenticationFacade
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AuthenticationFacade));

        private readonly IAuthenticationApi _authenticationApi;
        private readonly IAuthenticationContextFactory _authenticationContextFactory;
        private readonly IEventStream _eventStream;

        public AuthenticationFacade(
            IAuthenticationApi authenticationApi,
            IAuthenticationContextFactory authenticationContextFactory,
            IEventStream eventStream)
        {
            _authenticationApi = authenticationApi;
            _authenticationContextFactory = authenticationContextFactory;
            _eventStream = eventStream;
        }

        /// <summary>
        /// The context login has three outcomes. Success continues to the API, failure rethrows the
        /// context's own exception, and any other result counts as cancellation and throws
        /// OperationCanceledException.
        /// </summary>
        public async Task<AuthenticateResult> AuthenticateAsync(LoginMode loginMode, LoginData loginData, CancellationToken token)
        {
            var loginResult = await _authenticationContextFactory.CreateContext(loginMode).LoginAsync(loginData, token);
            if (loginResult.IsSuccessful)
            {
                Log.Info($"{loginMode}Context.Authenticate successfully");
                // The event send is not awaited, so the API call proceeds at once. The event
                // carries the seconds since app start as a float.
                _eventStream.SendAsync(GeneratedEvents.USER_AUTHENTICATED((float)Time.SinceAppStart.TotalSeconds));
                // The lambda defers the API call so HandleResponseAsync can apply fast
                // cancellation to it and catch its API errors.
                var response = await HandleResponseAsync(() =>
                {
                    return _authenticationApi.AuthenticateAsync(loginResult.AuthenticationData, token);
                }, loginMode, loginData, token);

                // Pairs the context's authentication data with the API response, which may come
                // from a re-authentication inside HandleResponseAsync.
                return new AuthenticateResult(loginResult.AuthenticationData, response);
            }

            if (loginResult.IsFailed)
            {
                Log.Error($"{loginMode}Context.Authenticate failed");
                throw loginResult.Exception;
            }

            Log.Error($"{loginMode}Context.Authenticate canceled");
            throw new OperationCanceledException();
        }

        /// <summary>
        /// Merges into the given account, then authenticates again with the same authentication
        /// data under the new login mode. Any retry after a recoverable error logs in with a
        /// LoginData whose source is Irrelevant.
        /// </summary>
        public async Task<AuthenticationResponse> MergeAccountsAsync(LoginMode newLoginMode, AuthenticationData authenticationData, AccountDto to, CancellationToken token)
        {
            var authenticationResponse = await _authenticationApi.MergeAsync(authenticationData, to, token);
            return await HandleResponseAsync(() =>
            {
                return _authenticationApi.AuthenticateAsync(authenticationData, token);
            }, newLoginMode, LoginData.Create(LoginSource.Irrelevant), token);
        }

        public Task LogoutAsync(LoginMode loginMode)
        {
            return _authenticationContextFactory.CreateContext(loginMode).LogoutAsync();
        }

        /// <summary>
        /// Only the ACTIVE state saves accounts[0], so that state requires a non-empty account
        /// list. Codes 805 and 806, and the token errors matched by IsHandleableTokenError, fall
        /// through to logout and full re-authentication. Code 999 becomes DarkDeprecationException,
        /// and every other API error is rethrown unchanged. Example: a 401 with
        /// AUTHENTICATION_EXPIRED_AUTH_TOKEN logs warnings, logs the context out, and returns the
        /// response of a fresh AuthenticateAsync.
        /// </summary>
        private async Task<AuthenticationResponse> HandleResponseAsync(Func<Task<AuthenticationResponse>> func, LoginMode loginMode, LoginData loginData, CancellationToken token)
        {
            var authenticationContext = _authenticationContextFactory.CreateContext(loginMode);

            try
            {
                var authenticationResponse = await func().WithFastCancellation(token);
                if (authenticationResponse.state == AccountStatus.ACTIVE)
                {
                    Log.Info("Save account data to context");
                    authenticationContext.Save(authenticationResponse.accounts[0]);
                }

                return authenticationResponse;
            }
            catch (global::ApiCommunication.Exceptions.ApiResponseException e)
            {
                if (e.ErrorCode.In(805, 806))
                {
                    Log.Warn("Auth error", e);
                }
                else if (e.ErrorCode == 999)
                {
                    throw new DarkDeprecationException("Killswitch", e);
                }
                else if (IsHandleableTokenError(e))
                {
                    Log.Warn("Invalid or expired auth/refresh token");
                }
                else
                {
                    throw;
                }
            }

            // Reached only from the handled catch branches, because the try block returns. Logging
            // out first means the repeated login starts from a logged-out context.
            await authenticationContext.LogoutAsync();
            var result = await AuthenticateAsync(loginMode, loginData, token);
            return result.AuthenticationResponse;
        }

        /// <summary>
        /// Returns true only for status 401 whose description exactly matches one of three
        /// token-error strings, using an ordinal, case-sensitive comparison. A null description
        /// matches none of them and yields false.
        /// </summary>
        private static bool IsHandleableTokenError(global::ApiCommunication.Exceptions.ApiResponseException exception)
        {
            if (exception.ErrorCode != 401)
            {
                return false;
            }

            var errorDescription = exception.ErrorDescription;
            if ("AUTHENTICATION_EXPIRED_AUTH_TOKEN".Equals(errorDescription, StringComparison.Ordinal))
            {
                Log.Warn("Auth token expired");
                return true;
            }

            if ("AUTHENTICATION_EXPIRED_REFRESH_TOKEN".Equals(errorDescription, StringComparison.Ordinal))
            {
                Log.Warn("Refresh token expired");
                return true;
            }

            if ("AUTHENTICATION_INVALID_REFRESH_TOKEN".Equals(errorDescription, StringComparison.Ordinal))
            {
                Log.Error("Invalid refresh token");
                return true;
            }

            return false;
        }
    }
}
