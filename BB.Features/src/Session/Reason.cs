/*
 * Describes why a session is closing: the close kind, a message, login data and an optional error.
 * Every constructor call starts as successful with error code 0. The factories cover the login,
 * logout, relogin and reconnect kinds. Logout, relogin and reconnect use LoginData.Irrelevant.
 */
using BB.Features.Communication.Authentication;

namespace BB.Features.Session
{
    public class Reason
    {
        public readonly CloseSessionReason CloseSessionReason;
        public readonly string ReasonMessage;
        public readonly string ErrorMessage;
        public readonly LoginData LoginData;

        /// <summary>
        /// IsSuccessful starts true even when errorMessage is given; only WithErrorCode makes it
        /// false.
        /// </summary>
        public Reason(CloseSessionReason closeSessionReason, string reasonMessage, LoginData loginData, string errorMessage = null)
        {
            CloseSessionReason = closeSessionReason;
            ReasonMessage = reasonMessage;
            LoginData = loginData;
            ErrorMessage = errorMessage;
            IsSuccessful = true;
        }

        public bool IsSuccessful { get; private set; }
        public int ErrorCode { get; private set; }

        public static Reason SocialLoginRequested(string message, LoginData loginData)
        {
            return new Reason(CloseSessionReason.SocialLogin, message, loginData);
        }

        public static Reason OneConnectLoginRequested(string message, LoginData loginData)
        {
            return new Reason(CloseSessionReason.OneConnectLogin, message, loginData);
        }

        public static Reason AppleLoginRequested(string message, LoginData loginData)
        {
            return new Reason(CloseSessionReason.AppleLogin, message, loginData);
        }

        public static Reason LogoutRequested(string reasonMessage)
        {
            return new Reason(
                CloseSessionReason.Logout,
                reasonMessage, 
                LoginData.Irrelevant);
        }

        public static Reason ReloginRequested(string reasonMessage)
        {
            return new Reason(
                CloseSessionReason.Relogin,
                reasonMessage, 
                LoginData.Irrelevant);
        }

        public static Reason ReconnectRequested(string reasonMessage)
        {
            return new Reason(
                CloseSessionReason.Reconnect, 
                reasonMessage,
                LoginData.Irrelevant);
        }

        /// <summary>
        /// Changes this instance and returns it, so it can be chained onto a factory. For example,
        /// LogoutRequested("x").WithErrorCode(401) gives the same object with ErrorCode 401 and
        /// IsSuccessful false.
        /// </summary>
        public Reason WithErrorCode(int errorCode)
        {
            ErrorCode = errorCode;
            IsSuccessful = false;
            return this;
        }
    }
}
