/*
 * Immutable input to an authentication call: OAuth type, optional user id, token, optional refresh
 * token and the LoginData describing where the login began. Construction goes only through the
 * Create factories, which always leave RefreshToken null. A refresh token can only be added by
 * WithRefreshToken, which returns a new object. LoginData is shared by reference, not copied.
 */
namespace BB.Features.Communication.Authentication.Model
{
    public class AuthenticationData
    {
        public readonly OAuthType AuthType;
        public readonly string UserId;
        public readonly string AuthToken;
        public readonly string RefreshToken;
        public readonly LoginData LoginData;

        private AuthenticationData(
            OAuthType authType,
            string userId,
            string authToken,
            string refreshToken,
            LoginData loginData)
        {
            AuthType = authType;
            UserId = userId;
            AuthToken = authToken;
            RefreshToken = refreshToken;
            LoginData = loginData;
        }

        public static AuthenticationData Create(
            OAuthType authType,
            string userId,
            string authToken,
            LoginData loginData)
        {
            return new AuthenticationData(authType, userId, authToken, null, loginData);
        }

        /// <summary>
        /// Same as the four-argument Create with UserId left null.
        /// </summary>
        public static AuthenticationData Create(
            OAuthType authType,
            string authToken,
            LoginData loginData)
        {
            return Create(authType, null, authToken, loginData);
        }

        /// <summary>
        /// Returns a copy with every other field kept and only the refresh token replaced. The
        /// original is unchanged.
        /// </summary>
        public AuthenticationData WithRefreshToken(string refreshToken)
        {
            return new AuthenticationData(AuthType, UserId, AuthToken, refreshToken, LoginData);
        }
    }
}
