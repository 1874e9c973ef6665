/*
 * Raised for a failed dialog navigation; ExecuteBrowserAction maps the browser library's
 * no-internet exception to this type, keeping only its message.
 */
using System;

namespace OneConnect.Exceptions
{
    public class OneConnectNoInternetException : OneConnectException
    {
        public OneConnectNoInternetException()
        {
        }

        public OneConnectNoInternetException(string message) : base(message)
        {
        }

        public OneConnectNoInternetException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
