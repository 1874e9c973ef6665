/*
 * Constants shared by the login code for authentication error codes and server error descriptions.
 */
namespace BB.App.Login
{
    internal static class AuthenticationErrors
    {
        /// <summary>
        /// 401 matches the HTTP Unauthorized status; the other codes are kept as they stand.
        /// </summary>
        public const int Unauthorized = 401;
        public const int AuthIdConflict = 805;
        public const int AuthTokenFlush = 806;
        public const int AuthMergeFlush = 807;
        public const int DarkDeprecationResponse = 999;

        /// <summary>
        /// These strings are error descriptions that the login code compares as plain text, so
        /// their spelling must stay as it is.
        /// </summary>
        public const string AuthTokenExpiredDescription = "AUTHENTICATION_EXPIRED_AUTH_TOKEN";
        public const string RefreshTokenExpiredDescription = "AUTHENTICATION_EXPIRED_REFRESH_TOKEN";
        public const string RefreshTokenInvalidDescription = "AUTHENTICATION_INVALID_REFRESH_TOKEN";
    }
}
