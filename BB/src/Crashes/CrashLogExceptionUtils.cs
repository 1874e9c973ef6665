/*
 * Prepares exception text for crash logs that have a 30000-character limit. An oversized exception
 * is sometimes swapped for its base exception with an explanatory prefix. Any log string is cut to
 * its last 30000 characters.
 */
using System;
using System.Linq;

namespace BB.Crashes
{
    public class CrashLogExceptionUtils
    {
        private const int LogLengthLimit = 30000;
        
        public static (string DescriptionPrefix, Exception Exception) GetCrashLogData(Exception e)
        {
            // The replacement happens only when the text is too long and the time-based check
            // passes; otherwise the prefix is empty and the original exception is returned.
            return IsLargeStacktraceException(e) && ShouldLogCutException()
                    ? (" Rundom cut of a long exception. BaseException: ", e.GetBaseException())
                    : (string.Empty, e);
        }

        public static string GetTruncatedLog(string description)
        {
            // Keeps the tail of the text. For example, a 45000-character string starts at 15000
            // and keeps 30000 characters, while a 1000-character string starts at 0 and is kept
            // whole.
            var startPosition = Math.Max(description.Length - LogLengthLimit, 0);
            return description.Substring(startPosition);
        }

        private static bool IsLargeStacktraceException(Exception e)
        {
            return e.ToString().Length > LogLengthLimit;
        }

        private static bool ShouldLogCutException()
        {
            // Millisecond values whose last digit is 0 to 4 return true, so roughly half of the
            // calls choose the cut path.
            return DateTime.UtcNow.Millisecond % 10 < 5;
        }
    }
}
