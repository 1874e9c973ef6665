/*
 * Turns an exception's ToString text into a shorter trace with three regular expressions run in a
 * fixed order. They remove location suffixes from stack frame lines, and whole frames from the
 * runtime compiler and exception services.
 */
using System;
using System.Text.RegularExpressions;

namespace BB.Utils
{
    public static class ExceptionUtils
    {
        private const RegexOptions Options = RegexOptions.CultureInvariant | RegexOptions.Multiline;

        /// <summary>
        /// Multiline makes ^ and $ match at each line start and end, so each frame line is cleaned
        /// on its own.
        /// </summary>
        private static readonly Regex FileLineInfoPattern = new Regex(@"\s(?:(?:<0x\w+(?: \+ 0x\w+)?>)|(?:\[0x\w+\]))|(?:\s\d*)? in (?:<\w+(?:#\w+)?>:\d+\s|[:\\/\w\.]+:\d+\s*)$", Options);
        private static readonly Regex MicrosoftFileLineInfoPattern = new Regex(@" \+ 0x\w+$", Options);
        /// <summary>
        /// Matches the whole frame line together with its trailing line break, so no blank lines
        /// remain.
        /// </summary>
        private static readonly Regex AsyncPattern = new Regex(@"^(?:  |   )at System\.Runtime\.(?:Compiler|Exception)Services\.[\S ]+(?: \(\))?[\n\r]*", Options);

        public static string GetExceptionDetails(Exception exception)
        {
            var details = exception.ToString();
            details = CleanExceptionStackTrace(details);
            return details;
        }

        public static string CleanExceptionStackTrace(string stackTrace)
        {
            var trace = stackTrace;
            trace = FileLineInfoPattern.Replace(trace, string.Empty);
            trace = MicrosoftFileLineInfoPattern.Replace(trace, string.Empty);
            trace = AsyncPattern.Replace(trace, string.Empty);
            return trace;
        }
    }
}
