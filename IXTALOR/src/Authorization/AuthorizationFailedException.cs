/*
 * Exception for a failed session request to the auth endpoint; it derives from
 * CommunicationException and can wrap the underlying cause.
 */
using System;

namespace IXTALOR.Authorization {
    public class AuthorizationFailedException : CommunicationException {
        public AuthorizationFailedException(string message) : base(message) { }
        public AuthorizationFailedException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
