/*
 * Thrown by the retry decorator once every timed-out attempt is used up.
 */
namespace IXTALOR.Authorization {
    public class AuthorizationRetriesFailedException : AuthorizationFailedException {
        public AuthorizationRetriesFailedException(string message) : base(message) { }
    }
}
