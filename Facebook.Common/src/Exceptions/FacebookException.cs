/*
 * Base exception for this library's errors; the Exception constructor reuses the inner exception's
 * message and keeps it as InnerException.
 */
namespace Facebook.Common.Exceptions
{
    using System;

    public class FacebookException : Exception
    {
        public FacebookException()
        {
        }

        public FacebookException(string message)
            : base(message)
        {
        }

        public FacebookException(Exception ex)
            : base(ex.Message, ex)
        {
        }
    }
}
