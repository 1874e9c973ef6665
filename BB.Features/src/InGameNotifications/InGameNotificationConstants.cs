/*
 * Default notification display time: 3000 ms, three seconds.
 */
namespace BB.Features.InGameNotifications
{
    public class InGameNotificationConstants
    {
        public const int DefaultDurationMs = 3000;
    }
}
