/*
 * Thrown by FacebookFacade when a sign-in returns a user whose Id differs from the cached one.
 */
namespace Facebook.Common.Exceptions
{
    public class FacebookUserChangedException : FacebookUnauthorizedCallException
    {
        public FacebookUserChangedException(string message)
            : base(message)
        {
        }
    }
}
