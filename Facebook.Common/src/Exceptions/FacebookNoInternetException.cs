/*
 * Connectivity variant of FacebookException; its string argument, named statusCode, becomes the
 * message, and the other form wraps an inner error.
 */
namespace Facebook.Common.Exceptions
{
    using System;

    public class FacebookNoInternetException : FacebookException
    {
        public FacebookNoInternetException(string statusCode)
            : base(statusCode)
        {
        }

        public FacebookNoInternetException(Exception ex)
            : base(ex)
        {
        }
    }
}
