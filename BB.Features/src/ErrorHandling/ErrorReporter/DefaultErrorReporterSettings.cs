/*
 * Default settings that request device log sending for no error code.
 */
using System;

namespace BB.Features.ErrorHandling.ErrorReporter
{
    public class DefaultErrorReporterSettings : IErrorReporterSettings
    {
        public int[] ErrorsWithLogSending => Array.Empty<int>();
    }
}
