/*
 * Authenticates through the social network and wraps the outcome as a Facebook OAuth result for
 * the authentication flow. LoginAsync returns success with the access token. It returns canceled
 * when the token was signaled or the user backed out, and failed for any other
 * SocialNetworkException. Logout is delegated to the social network, and Save stores nothing.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.SocialNetwork;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.Login
{
    internal class FacebookContext : IAuthenticationContext
    {
        private readonly ISocialNetwork _socialNetwork;

        public FacebookContext(ISocialNetwork socialNetwork)
        {
            _socialNetwork = socialNetwork;
        }

        public async Task<AuthenticationContextResult> LoginAsync(LoginData loginData, CancellationToken cancellationToken)
        {
            try
            {
                var result = await _socialNetwork.AuthenticateAsync();

                // AuthenticateAsync takes no token, so cancellation is only checked after it
                // returns. A cancel during authentication still waits for that call to finish.
                if (cancellationToken.IsCancellationRequested)
                {
                    return AuthenticationContextResult.Canceled();
                }

                return AuthenticationContextResult.Success(AuthenticationData.Create(OAuthType.Facebook, result.AccessToken, loginData));
            }
            catch (SocialNetworkException ex)
            {
                if (ex.ErrorType == SocialErrorType.UserCancelled)
				{
					return AuthenticationContextResult.Canceled();
				}

                // Exceptions other than SocialNetworkException are not caught and propagate to the
                // caller.
                return AuthenticationContextResult.Failed(ex);
            }
        }

        public void Save(AccountDto accountDto)
        {
        }

        public async Task LogoutAsync()
        {
            await _socialNetwork.LogoutAsync();
        }
    }
}
