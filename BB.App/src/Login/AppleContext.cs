/*
 * Produces Apple sign-in credentials for the authentication flow. LoginAsync first tries a silent
 * path: when the last recorded login was Apple with a non-empty user id and a refresh token is
 * stored, it returns success built from those values without showing any UI. Otherwise it
 * deactivates the game, runs the Apple sign-in command and turns the returned authorization code
 * into authentication data. Cancel and failure come back as results rather than exceptions.
 * LogoutAsync clears the stored refresh token, which closes the silent path for the next login.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Login.Apple;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Settings;
using BB.MonosyneExt;
using Core;

namespace BB.App.Login
{
    class AppleContext : IAuthenticationContext
    {
        private readonly Monosyne.Game _game;
        private readonly ApplicationSettings _applicationSettings;
        private readonly IAppleRefreshTokenStorage _appleRefreshTokenStorage;
        private readonly IAppleSignInCommand _appleSignInCommand;

        public AppleContext(
            Monosyne.Game game,
            ApplicationSettings applicationSettings,
            IAppleRefreshTokenStorage appleRefreshTokenStorage,
            IAppleSignInCommand appleSignInCommand
            )
        {
            _game = game;
            _applicationSettings = applicationSettings;
            _appleRefreshTokenStorage = appleRefreshTokenStorage;
            _appleSignInCommand = appleSignInCommand;
        }
        
        public async Task<AuthenticationContextResult> LoginAsync(LoginData loginData, CancellationToken cancellationToken)
        {
            string lastUserId = _applicationSettings.LastUserId.Value;
            // A stored token is reused only when the last login mode is still Apple and there is a
            // user id to pair it with.
            if (_applicationSettings.LastLoginType.Value == LoginMode.Apple && !string.IsNullOrEmpty(lastUserId))
            {
                string refreshToken = _appleRefreshTokenStorage.RefreshToken;
                if (!string.IsNullOrEmpty(refreshToken))
                {
                    return AuthenticationContextResult.Success(AuthenticationData
                        .Create(OAuthType.Apple, lastUserId, null, loginData)
                        .WithRefreshToken(refreshToken));
                }
            }
            
            try
            {
                // The game is deactivated while the sign-in UI is shown, and the finally block
                // reactivates it on every exit path: success, cancel and exception.
                _game.SetActive(false);
                OperationResult<AppleAuthInfo> appleAuthInfoResult = await _appleSignInCommand.ExecuteAsync(cancellationToken);
                if (appleAuthInfoResult.IsCompleted)
                {
                    AppleAuthInfo appleAuthInfo = appleAuthInfoResult.Result;
                    AuthenticationData data = AuthenticationData
                        .Create(OAuthType.Apple, appleAuthInfo.AuthorizationCode, loginData);

                    return AuthenticationContextResult.Success(data);
                }
                
                // A sign-in result that did not complete counts as a cancel, not a failure.
                return AuthenticationContextResult.Canceled();
            }
            catch (System.Exception e)
            {
                return AuthenticationContextResult.Failed(e);
            }
            finally
            {
                _game.SetActive(true);
            }
        }
        
        /// <summary>
        /// Does nothing, so account data from a login is not kept by this context.
        /// </summary>
        public void Save(AccountDto accountDto)
        {
        }

        /// <summary>
        /// After the token is cleared, the next LoginAsync cannot take the silent path and goes
        /// through the sign-in command.
        /// </summary>
        public Task LogoutAsync()
        {
            _appleRefreshTokenStorage.RefreshToken = null;

            return Task.CompletedTask;
        }
    }
}
