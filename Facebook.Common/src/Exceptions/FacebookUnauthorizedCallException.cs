/*
 * Unauthorized-call error that FacebookFacade answers by logging out, or by signing in again and
 * retrying once.
 */
namespace Facebook.Common.Exceptions
{
    public class FacebookUnauthorizedCallException : FacebookException
    {
        public FacebookUnauthorizedCallException()
        {
        }

        public FacebookUnauthorizedCallException(string message)
            : base(message)
        {
        }
    }
}
