/*
 * FacebookFacade converts this into an unauthorized-call error when a relogin is cancelled.
 */
namespace Facebook.Common.Exceptions
{
    public class FacebookUserCancelledException : FacebookException
    {
        public FacebookUserCancelledException(string message)
            : base(message)
        {
        }
    }
}
