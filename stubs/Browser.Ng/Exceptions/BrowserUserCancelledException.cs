// Replaces the Browser.Ng library's user-cancel exception (stand-in written from the game's callers).
using System;

namespace Browser.Ng.Exceptions
{
    public class BrowserUserCancelledException : Exception
    {
        public BrowserUserCancelledException(string message) : base(message)
        {
        }
    }
}
