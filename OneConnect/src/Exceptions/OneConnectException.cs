/*
 * Base exception of this library; the no-internet, exit-code and unknown-error exceptions derive
 * from it, so one catch covers them.
 */
using System;

namespace OneConnect.Exceptions
{
    public class OneConnectException : Exception
    {
        public OneConnectException()
        {
        }

        public OneConnectException(string message) : base(message)
        {
        }

        public OneConnectException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
