/*
 * Carries the outcome of an AuthScopeController back to its caller: a close-session reason, plus
 * either the login data of a successful run or an error code and message. The constructor used
 * sets IsCompletedWithError, so callers check that flag before reading ErrorCode and Message.
 */
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.Session;

namespace BB.App
{
    internal class AuthScopeControllerResult : ControllerResultBase
    {
        public readonly CloseSessionReason Result;
        public readonly bool IsCompletedWithError;
        public readonly int ErrorCode;
        public readonly string Message;
        public readonly LoginData LoginData;

        /// <summary>
        /// Success path: ErrorCode stays 0 and Message stays null, so only Result and LoginData
        /// carry meaning.
        /// </summary>
        public AuthScopeControllerResult(AuthScopeController controller, CloseSessionReason result, LoginData loginData) : base(controller)
        {
            Result = result;
            IsCompletedWithError = false;
            LoginData = loginData;
        }

        /// <summary>
        /// Error path: there is no login to report, so LoginData is set to LoginData.Irrelevant
        /// rather than left null.
        /// </summary>
        public AuthScopeControllerResult(AuthScopeController controller, CloseSessionReason completeResult, int errorCode, string message) : base(controller)
        {
            Result = completeResult;
            IsCompletedWithError = true;
            ErrorCode = errorCode;
            Message = message;
            LoginData = LoginData.Irrelevant;
        }
    }
}
