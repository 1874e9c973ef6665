/*
 * Exception type that carries only a message and an inner exception, with no behaviour of its own.
 */
using System;

namespace BB.Crashes
{
    public class CrashReportingException : Exception
    {
        public CrashReportingException(string message, Exception innerException)
                : base(message, innerException)
        {
        }
    }
}
