/*
 * Exit code strings read from a login page result, plus two the client raises itself; each is
 * matched by exact text.
 */
namespace OneConnect.Exceptions
{
    internal class ExitCodes
    {
        public const string AuthenticationSuccess = "AUTHENTICATION_SUCCESS";
        public const string UserCanceled = "USER_CANCELED";
        public const string EmailConfirmationRequired = "EMAIL_CONFIRMATION_REQUIRED";
        public const string PasswordResetRequested = "PASSWORD_RESET_REQUESTED";

        /// <summary>
        /// Raised by Post for HTTP 502 or 503; Authenticate tolerates it during refresh.
        /// </summary>
        public const string ServiceUnavailable = "SERVICE_UNAVAILABLE";
        public const string AccountBanned = "ACCOUNT_BANNED";
    }
}
