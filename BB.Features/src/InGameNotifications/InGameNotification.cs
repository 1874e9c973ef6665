/*
 * Immutable data for one in-game notification: its text, icon description and display time in
 * milliseconds, which the view factory passes to the view's SetData.
 */
using BB.Features.InGameNotifications;

namespace BB.Features.InGameNotifications
{
    public class InGameNotification
    {
        public readonly string Message;

        public readonly InGameNotificationIconInfo IconInfo;

        public readonly int DurationMs;

        public InGameNotification(string message, InGameNotificationIconInfo iconInfo, int durationMs)
        {
            Message = message;
            IconInfo = iconInfo;
            DurationMs = durationMs;
        }
    }
}
