/*
 * Exception type with a message-only constructor and a message-plus-inner-cause constructor, both
 * passed straight to Exception.
 */
using System;

namespace Telrania.Serialization
{
    public class DtoFormatterException : Exception
    {
        public DtoFormatterException(string message) : base(message)
        {
        }

        public DtoFormatterException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
