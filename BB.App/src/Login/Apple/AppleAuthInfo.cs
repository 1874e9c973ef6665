/*
 * Holds the authorization code that a successful Apple sign-in dialog returns.
 */
namespace BB.App.Login.Apple
{
    public class AppleAuthInfo
    {
        public readonly string AuthorizationCode;

        public AppleAuthInfo(string authorizationCode)
        {
            AuthorizationCode = authorizationCode;
        }
    }    
}
