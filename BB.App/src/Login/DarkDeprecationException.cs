/*
 * An application exception type, thrown by the authentication flow for error code 999 as a
 * "Killswitch" error.
 */
using Core;
using System;

namespace BB.App.Login
{
    public class DarkDeprecationException : AppException
    {
        public DarkDeprecationException(string message) : base(message)
        {
        }

        public DarkDeprecationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
