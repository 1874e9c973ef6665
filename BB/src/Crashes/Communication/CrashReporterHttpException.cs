/*
 * Crash-report HTTP failure that also records how long the request ran before failing.
 */
using System;

namespace BB.Crashes.Communication
{
    public class CrashReporterHttpException : CrashReportingException
    {
        public CrashReporterHttpException(string message, TimeSpan requestDuration, Exception innerException) : base(message, innerException)
        {
            RequestDuration = requestDuration;
        }

        public TimeSpan RequestDuration { get; }
    }
}
