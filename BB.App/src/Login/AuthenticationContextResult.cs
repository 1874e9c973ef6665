/*
 * Outcome of an authentication context's login, where the Exception property decides the state. No
 * exception means success with AuthenticationData. An OperationCanceledException means canceled.
 * Any other exception means failed.
 */
using System;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Model;

namespace BB.App.Login
{
    public class AuthenticationContextResult
    {
        public AuthenticationContextResult(AuthenticationData authenticationData)
        {
            AuthenticationData = authenticationData;
        }

        public AuthenticationContextResult(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
        
        public bool IsSuccessful => Exception == null;

        public bool IsCanceled => Exception is OperationCanceledException;

        /// <summary>
        /// Canceled and failed are exclusive: a canceled result holds an exception but does not
        /// count as failed.
        /// </summary>
        public bool IsFailed => Exception != null && !IsCanceled;
        
        /// <summary>
        /// Null for canceled and failed results, since only the data constructor sets it.
        /// </summary>
        public AuthenticationData AuthenticationData { get; }

        public static AuthenticationContextResult Success(AuthenticationData data)
        {
            return new AuthenticationContextResult(data);
        }

        public static AuthenticationContextResult Canceled()
        {
            return new AuthenticationContextResult(new OperationCanceledException());
        }

        public static AuthenticationContextResult Failed(Exception e)
        {
            return new AuthenticationContextResult(e);
        }
    }
}
