/*
 * Message-only application exception for missing state machines or states.
 */
using Core;

namespace BB.MonosyneExt.Utils
{
    public class InvalidStateException : AppException
    {
        public InvalidStateException(string message) : base(message)
        {
        }
    }
}
