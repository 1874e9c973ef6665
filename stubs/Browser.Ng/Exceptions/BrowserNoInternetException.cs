// Replaces the Browser.Ng library's no-connection exception (stand-in written from the game's callers).
using System;

namespace Browser.Ng.Exceptions
{
    public class BrowserNoInternetException : Exception
    {
        public BrowserNoInternetException(string message) : base(message)
        {
        }
    }
}
