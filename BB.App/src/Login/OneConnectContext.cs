/*
 * Signs in through the IOneConnect service and maps its outcome to an AuthenticationContextResult.
 * A successful login yields the token wrapped as OneConnect authentication data. User cancellation
 * and a password-reset exit code become Canceled results. No internet becomes a thrown
 * NoResponseException. Other OneConnect errors become Failed results carrying a
 * SocialNetworkException. Logout calls the service's Logout and completes at once.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.SocialNetwork;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using OneConnect;
using OneConnect.Exceptions;
using System.Threading;
using System.Threading.Tasks;
using XLog;

namespace BB.App.Login
{
    internal class OneConnectContext : IAuthenticationContext
    {
        /// <summary>
        /// Exit code that marks the user leaving to reset a password; it is treated as a cancel,
        /// not an error.
        /// </summary>
        private const string PasswordResetRequested = "PASSWORD_RESET_REQUESTED";

        private readonly IOneConnect _oneConnect;

        public OneConnectContext(IOneConnect oneConnect)
        {
            _oneConnect = oneConnect;
        }

        public async Task<AuthenticationContextResult> LoginAsync(LoginData loginData, CancellationToken cancellationToken)
        {
            try
            {
                OneConnectId oneConnectId = await _oneConnect.Authenticate();
                // The token is only checked after Authenticate returns; a cancellation requested
                // meanwhile discards the result.
                return cancellationToken.IsCancellationRequested
                    ? AuthenticationContextResult.Canceled()
                    : AuthenticationContextResult.Success(AuthenticationData.Create(OAuthType.OneConnect, oneConnectId.Token, loginData));
            }
            catch (OneConnectUserCanceledException)
            {
                return AuthenticationContextResult.Canceled();
            }
            catch (OneConnectException exception)
            {
                switch (exception)
                {
                    case OneConnectNoInternetException _:
                        // Thrown rather than returned, so the caller handles a lost connection
                        // through its network error path.
                        throw new NoResponseException(exception.Message, exception);

                    case OneConnectExitCodeException exitCodeException:
                        // Any other exit code is reported as a Failed result with the NewUser
                        // error type.
                        if (exitCodeException.Code == PasswordResetRequested) return AuthenticationContextResult.Canceled();

                        return AuthenticationContextResult.Failed(new SocialNetworkException(exception.Message, exception, SocialErrorType.NewUser));

                    default:
                        return AuthenticationContextResult.Failed(new SocialNetworkException(exception.Message, exception, SocialErrorType.Unknown));
                }
            }
        }

        public void Save(AccountDto accountDto)
        {
            // Facebook, OneConnect are saving their accounts by their self so no need to do it here.
        }

        public Task LogoutAsync()
        {
            // Logout is synchronous here, so an already completed task is returned.
            _oneConnect.Logout();
            return TaskUtils.CompletedTask;
        }
    }
}
