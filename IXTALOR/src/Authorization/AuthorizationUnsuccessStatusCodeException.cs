/*
 * Signals a non-success HTTP status other than 401 from the auth endpoint.
 */
namespace IXTALOR.Authorization {
    public class AuthorizationUnsuccessStatusCodeException : AuthorizationFailedException {
        public AuthorizationUnsuccessStatusCodeException(string message) : base(message) { }
    }
}
