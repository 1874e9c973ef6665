/*
 * Unknown is -1, so default(NotificationsStatus) is Disabled (0), not Unknown.
 */
namespace BB.Notifications
{
    public enum NotificationsStatus
    {
        Unknown = -1,
        Disabled,
        Enabled,
        NotDetermined = Unknown,
        Allowed = Enabled,
        Denied = Disabled
    }
}
