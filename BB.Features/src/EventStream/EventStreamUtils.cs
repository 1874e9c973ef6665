/*
 * Provides string helpers for event-stream text. One passes messages to CutAndAddDotsIfNeeded with
 * a limit of 20000, and the other backslash-escapes double quotes; both return null or empty input
 * unchanged.
 */
using BB.MonosyneExt;

namespace BB.Features.EventStream
{
    public static class EventStreamUtils
    {
        private const int MaxMessageSize = 20000;

        public static string CheckMessageSize(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return value.CutAndAddDotsIfNeeded(MaxMessageSize);
            }
            return value;
        }

        public static string AddExtraEscapeToQuotes(this string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // For example, a"b becomes a\"b; existing backslashes are left alone, so an
                // already escaped quote gains a second backslash.
                return value.Replace("\"", "\\\"");
            }
            return value;
        }
    }
}
