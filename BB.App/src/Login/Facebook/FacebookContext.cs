/*
 * Facebook authentication context for the login flow. LoginAsync first tries to reuse a stored
 * limited-login session. It succeeds without contacting the social network when four conditions
 * hold: the limited check passes, the last login type was LimitedFacebook, a last user id exists
 * and a limited refresh token is stored. Otherwise it authenticates through ISocialNetwork and
 * maps the result to success, canceled or failed. Save stores the refresh token of limited
 * accounts, and LogoutAsync clears it before logging out.
 */
using System.Threading;
using System.Threading.Tasks;

using DynamicConfig;

using BB.Features.Settings;
using BB.Features.User.Inventory;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;

using BB.SocialNetwork;

namespace BB.App.Login.Facebook
{
	internal class FacebookContext : IAuthenticationContext
	{
        private readonly ApplicationSettings _applicationSettings;
        private readonly IFacebookLimitedChecker _facebookLimitedChecker;
        private readonly IFacebookRefreshTokenStorage _facebookRefreshTokenStorage;
        private readonly ISocialNetwork _socialNetwork;

        public FacebookContext
        (
            ApplicationSettings applicationSettings,
            IFacebookLimitedChecker facebookLimitedChecker,
            IFacebookRefreshTokenStorage facebookRefreshTokenStorage,
            ISocialNetwork socialNetwork
        )
        {
            _applicationSettings = applicationSettings;
            _facebookLimitedChecker = facebookLimitedChecker;
            _facebookRefreshTokenStorage = facebookRefreshTokenStorage;
            _socialNetwork = socialNetwork;
        }

        public async Task<AuthenticationContextResult> LoginAsync(LoginData loginData, CancellationToken cancellationToken)
		{
            if (_facebookLimitedChecker.CheckLimited())
            {
                string storedUserId = _applicationSettings.LastUserId.Value;
                if (_applicationSettings.LastLoginType.Value == LoginMode.LimitedFacebook && !string.IsNullOrEmpty(storedUserId))
                {
                    string refreshToken = _facebookRefreshTokenStorage.LimitedRefreshToken;
                    if (!string.IsNullOrEmpty(refreshToken))
                    {
                        // The reused session is built from the stored user id and the stored
                        // refresh token.
                        AuthenticationData data =
                            AuthenticationData.Create(OAuthType.FacebookLimited, storedUserId, null, loginData).WithRefreshToken(refreshToken);
                        return AuthenticationContextResult.Success(data);
                    }
                }
            }

            try
            {
                SocialNetworkUserInfo user = await _socialNetwork.AuthenticateAsync();
                // Cancellation is checked only after authentication returns, so a cancelled login
                // still waits for the social network and then reports Canceled.
                if (cancellationToken.IsCancellationRequested)
                    return AuthenticationContextResult.Canceled();

                AuthenticationData data =
                    AuthenticationData.Create(user.IsLimitedAccess ? OAuthType.FacebookLimited : OAuthType.Facebook, user.AccessToken, loginData);
                return AuthenticationContextResult.Success(data);
            }
            catch (SocialNetworkException e)
            {
                // A social network cancel becomes Canceled, and other SocialNetworkException
                // errors become Failed; exceptions of any other type propagate.
                if (e.ErrorType == SocialErrorType.Canceled)
                    return AuthenticationContextResult.Canceled();
                
                return AuthenticationContextResult.Failed(e);
            }
        }

        public void Save(AccountDto accountDto)
        {
            // Only limited accounts overwrite the stored token; for others the existing value
            // stays.
            if (accountDto.oAuth.type == OAuthType.FacebookLimited)
                _facebookRefreshTokenStorage.LimitedRefreshToken = accountDto.oAuth.refreshToken;
        }

        public Task LogoutAsync()
        {
            // The token is cleared before the social network logout starts, so it is gone even if
            // that logout fails.
            _facebookRefreshTokenStorage.LimitedRefreshToken = null;
            return _socialNetwork.LogoutAsync();
        }
    }
}
